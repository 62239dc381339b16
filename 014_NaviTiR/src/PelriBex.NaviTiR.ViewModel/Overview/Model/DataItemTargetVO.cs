/*
 * Holds the display data for one inspected part as plain auto-properties: its name, result text
 * and the brush for that text, maximum temperature as text, and the system and user defect levels.
 * Each level is kept both as text and as a DefectType. Unlike the other overview models, it raises
 * no change notifications, so a bound view does not refresh when these values are reassigned.
 */
using System.Windows.Media;

namespace PelriBex.NaviTiR.ViewModel.Overview.Model
{
    /// <summary>
    /// 點検部位情報クラス
    /// </summary>
    public class DataItemTargetVO
	{
        /// <summary>
        /// 点検部位名称
        /// </summary>
        public string Name
        {
            set;
            get;
        }

        /// <summary>
        /// 点検部位情報表示
        /// </summary>
        public string DefectResult
        {
            set;
            get;
        }

        /// <summary>
        /// 最高温度
        /// </summary>
        public string MaxTemperature
        {
            set;
            get;
        }

        /// <summary>
        /// システム レベル
        /// </summary>
        public string SysDefect
        {
            set;
            get;
        }

        /// <summary>
        /// ユーザー レベル
        /// </summary>
        public string UserDefect
        {
            set;
            get;
        }

        public string UserDefectText
        {
            get;
            set;
        }

        public SolidColorBrush DefectResultColor { get; set; }

        public Navitir.Types.DefectType SystemDefectType { get; set; }

        public Navitir.Types.DefectType UserDefectType { get; set; }

    }
}
