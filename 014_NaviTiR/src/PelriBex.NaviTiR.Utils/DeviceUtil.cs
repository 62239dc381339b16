/*
 * Maps device models and connection kinds to icon images packed into the application under the
 * Image folder, creating a new BitmapImage on every call. Each overload that takes a view-layer
 * enum (DeviceViewType, DeviceConnectType) converts it to the matching application-layer enum
 * (DeviceType, ConnectType) by numeric value and then delegates to the switch-based overload. The
 * two enums in each pair therefore have to keep the same underlying numbers for the right icon to
 * be chosen.
 */
using PelriBex.Navitir.Controller.VO.Device;
using NORVAVAN.PdmIR.Application.Device.ValObject;
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace PelriBex.NaviTiR.Utils
{
    public static class DeviceUtil
    {
        /// <summary>
        /// 波音：DeviceFalcon 庞巴迪：DeviceMoth
        /// </summary>
        /// <param name="deviceType"></param>
        /// <returns></returns>
        public static System.Windows.Media.ImageSource GetDeviceIcon(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.Falcon:
                    return new BitmapImage(new Uri(@"pack://application:,,,/Image/DeviceFalcon.png"));

                case DeviceType.Moth:
                    return new BitmapImage(new Uri(@"pack://application:,,,/Image/DeviceMoth.png"));

                // Any device type other than Falcon or Moth gets the Falcon icon, the same image
                // as Falcon itself.
                default:
                    return new BitmapImage(new Uri(@"pack://application:,,,/Image/DeviceFalcon.png"));
            }
        }


        /// <summary>
        /// 波音：DeviceFalcon 庞巴迪：DeviceMoth
        /// </summary>
        /// <param name="deviceType"></param>
        /// <returns></returns>
        public static System.Windows.Media.ImageSource GetDeviceIcon(DeviceViewType deviceType)
        {

            // For an int-backed enum, GetHashCode returns the underlying integer, so the cast
            // pairs members by number, not by name; a DeviceViewType with value 1 becomes whatever
            // DeviceType has value 1.
            DeviceType localType = (DeviceType)deviceType.GetHashCode();
            return GetDeviceIcon(localType);
        }


        /// <summary>
        /// USB: IconUsb.png TF卡: IconSDCard.png WiFi: IconWiFi@32.png WiFi+USB:IconWiFiUsb@42.png
        /// </summary>
        /// <param name="connectType"></param>
        /// <returns></returns>
        public static System.Windows.Media.ImageSource GetConnectTypeIcon(ConnectType connectType)
        {
            switch (connectType)
            {
                case ConnectType.MTP_USB:
                    return new BitmapImage(new Uri(@"pack://application:,,,/Image/IconUsb.png"));
                case ConnectType.SDCard:
                    return new BitmapImage(new Uri(@"pack://application:,,,/Image/IconSDCard.png"));
                case ConnectType.WiFi:
                    return new BitmapImage(new Uri(@"pack://application:,,,/Image/IconWiFi@32.png"));
                case ConnectType.WiFi_USB:
                    return new BitmapImage(new Uri(@"pack://application:,,,/Image/IconWiFiUsb@42.png"));
                // Unlike GetDeviceIcon, an unlisted connection type does not reuse one of the
                // listed icons; it falls back to the generic application icon.
                default:
                    return new BitmapImage(new Uri(@"pack://application:,,,/Image/IconNavitir.png"));
            }
        }


        /// <summary>
        /// USB: IconUsb.png TF卡: IconSDCard.png  WiFi: IconWiFi@32.png WiFi+USB:IconWiFiUsb@42.png
        /// </summary>
        /// <param name="connectType"></param>
        /// <returns></returns>
        public static System.Windows.Media.ImageSource GetConnectTypeIcon(DeviceConnectType connectType)
        {
            // Same numeric conversion as the DeviceViewType overload, so DeviceConnectType members
            // must line up by value with ConnectType members.
            ConnectType localType = (ConnectType)connectType.GetHashCode();
            return GetConnectTypeIcon(localType);

        }


    }
}
