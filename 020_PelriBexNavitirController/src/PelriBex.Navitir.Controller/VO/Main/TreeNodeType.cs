/*
 * Tree node kinds with implicit values Bay 0, Device 1 and Site 2; the descriptions hold the
 * display names.
 */
using System.ComponentModel;

namespace PelriBex.Navitir.Controller.VO.Main
{
    public enum TreeNodeType
    {
        [Description("间隔")]
        Bay,  //间隔
        [Description("设备")]
        Device, //设备 
        [Description("站点")]
        Site //站点
    }
}
