/*
 * Holds an application's name together with its key and code.
 */
namespace PelriBex.Navitir.Controller.VO.Service
{
    public class AppSecretVO
    {
        public string AppName { get; set; }
        public string AppKey { get; set; }
        public string AppCode { get; set; }
    }
}
