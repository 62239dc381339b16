using PelriBex.LanguageUtils;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.TypeConverter;
using System.Windows.Media;

namespace NaviTiR.ViewModel.Device.Model
{
    /// <summary>
    /// Plain properties with no change notification, so changing a value after it is bound does not
    /// update the view.
    /// </summary>
    public class DeviceInfoModel
    {
        /// <summary> 序列号 </summary>
        public string DeviceSerialNumber { get; set; }

        /// <summary> 型号 </summary>
        public string DeviceModel { get; set; }

        /// <summary> 连接方式 </summary>
        public string ConnectType { get; set; }

        /// <summary> 欢迎图片 </summary>
        public ImageSource ImageSource { get; set; }
    }
}
