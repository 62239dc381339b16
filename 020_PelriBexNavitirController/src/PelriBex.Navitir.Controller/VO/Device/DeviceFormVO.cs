/*
 * Pairs a form name with a device serial number, as stored by DeviceOpenFormManager.
 */
namespace PelriBex.Navitir.Controller.VO.Device
{
    public class DeviceFormVO
    {
        public string SerialNo
        {
            get;
            set;
        }
        public string FormName
        {
            get;
            set;
        }
    }
}
