/*
 * Identifies a device by serial number and model.
 */
namespace PelriBex.Navitir.Controller.VO.Device
{
    public class DeviceVO
    {
        public string SerialNumber { get; set; }
        public string Model { get; set; }
    }
}
