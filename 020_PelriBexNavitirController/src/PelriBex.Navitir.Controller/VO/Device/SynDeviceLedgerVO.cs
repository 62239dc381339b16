/*
 * Pairs a ledger's ID and name with a device's serial number and model.
 */
namespace PelriBex.Navitir.Controller.VO.Device
{
    public class SynDeviceLedgerVO
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string DeviceSerialNumber { get; set; }
        public string DeviceModel { get; set; }
    }
}
