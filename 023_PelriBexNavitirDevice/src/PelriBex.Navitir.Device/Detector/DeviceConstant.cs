/*
 * Holds the manufacturer string passed to the MTP drive detector.
 */
namespace PelriBex.Navitir.Device.Detector
{
    internal class DeviceConstant
    {
        public static readonly string MANUFACTURER = "Fotric";
    }
}
