/*
 * Describes one measuring point's daily result: an int count for each status level, plus string
 * labels for where the point sits (location, device, part and phase).
 */
using Newtonsoft.Json;

namespace PelriBex.Navitir.WebApp.Overview.ViewModel
{
    public class DailyPointInfoModel
    {
        //台账测点ID
        public string PointID { get; set; }

        /// <summary>
        /// Each count is a plain int, and nothing here limits its range.
        /// </summary>
        public int Attention { get; set; }//关注数

        public int General { get; set; }//一般数

        public int Emergency { get; set; }//严重数

        public int Critical { get; set; }//危急数

        public int Normal { get; set; }//正常数

        public int Unknown { get; set; }//未知数

        public string Location { get; set; }//位置标识

        /// <summary>
        /// 设备
        /// </summary>
        public string Device { get; set; }

        public string Part { get; set; }

        public string Phase { get; set; }

    }
}
