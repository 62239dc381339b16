/*
 * Three start states with implicit values 0, 1 and 2, the first being the default.
 */
namespace PelriBex.Navitir.Controller.VO.Service
{
    public enum StartStatus
    {
        未启动,
        成功启动,
        启动失败
    }
}
