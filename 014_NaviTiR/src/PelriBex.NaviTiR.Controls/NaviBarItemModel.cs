/*
 * Plain holders that group the visual parts of one navigation bar item with a selected flag.
 * Nothing here reacts to changes, so callers must update the controls themselves.
 */
using System.Windows;
using System.Windows.Controls;
using PelriBex.Navitir.BaseUIV2.Controls;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.Utils;

namespace PelriBex.NaviTiR.Controls
{
    public class NaviBarItemModel
    {
        public Border Border { get; set; }
        public Border Border2 { get; set; }
        public Image Image { get; set; }
        public Label Label { get; set; }

        public bool IsSelect { get; set; }
    }

    /// <summary>
    /// Same grouping, with an OnlyImageButton in place of the Label.
    /// </summary>
    public class NaviBarItemModel2
    {
        public Border Border { get; set; }
        public Border Border2 { get; set; }
        public Image Image { get; set; }
        public OnlyImageButton ImageBtn { get; set; }
        public bool IsSelect { get; set; }
    }
}
