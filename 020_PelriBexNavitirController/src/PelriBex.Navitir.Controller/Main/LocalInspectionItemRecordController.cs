using PelriBex.Navitir.Controller.Report;

namespace PelriBex.Navitir.Controller.Main
{
    /// <summary>
    /// 本地 巡检项对象
    /// </summary>
    public abstract class LocalInspectionItemRecordController : InspectionItemRecordBaseController
    {
        /// <summary>
        /// 创建报表管理控制器
        /// </summary>
        /// <returns></returns>
        public abstract ReportManagerController CreateReportManagerController();
    }
}
