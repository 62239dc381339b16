/*
 * Reports whether importing onto one device succeeded, identified by model, serial number and
 * name, with a message.
 */
namespace PelriBex.Navitir.Controller.VO.Device
{
    public class DeviceImportResultVO
    {
        public string DeviceModel { get; set; }
        public string DeviceSerinumber { get; set; }
        public string Name { get; set; }
        public bool IsSuccess { get; set; }
        public string ResultMessage { get; set; }
    }
}
