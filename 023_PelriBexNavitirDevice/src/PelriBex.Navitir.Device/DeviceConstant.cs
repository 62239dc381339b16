/*
 * Holds the device database file name as a static constant.
 */
namespace PelriBex.Navitir.Device
{
    public class DeviceConstant
    {
        public DeviceConstant()
        {

        }
        public static readonly string DATABASE_NAME = "Navitir.db";
    }
}
