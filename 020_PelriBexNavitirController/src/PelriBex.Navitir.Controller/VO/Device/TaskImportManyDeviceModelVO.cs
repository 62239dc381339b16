/*
 * Extends TaskImportModelVO with one device's model, serial number and connection type, plus a
 * success flag and message for that device.
 */
namespace PelriBex.Navitir.Controller.VO.Device
{
    public class TaskImportManyDeviceModelVO : TaskImportModelVO
    {
        public string DeviceModel { get; set; }
        public string DeviceSerinumber { get; set; }
        public DeviceConnectType ConnectType { get; set; }
        public bool IsSuccess { get; set; }
        public string ResultMessage { get; set; }
    }
}
