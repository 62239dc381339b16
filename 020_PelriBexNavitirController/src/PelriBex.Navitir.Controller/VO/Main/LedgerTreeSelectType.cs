/*
 * Tree filter: all nodes, only modeled ones, or only unmodeled ones, per the descriptions.
 */
using System.ComponentModel;

namespace PelriBex.Navitir.Controller.VO.Main
{
    public enum LedgerTreeSelectType
    {
        [Description("全部")]
        All=0,
        [Description("已建模")]
        HasTemplate=1,
        [Description("未建模")]
        UnTemplate=2
    }
}
