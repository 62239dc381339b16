using System.Collections.Generic;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Report.Entity;

namespace NORVAVAN.PdmIR.Domain.Report.Repository
{
    /// <summary>
    /// 报告数据仓储对象
    /// </summary>
    public interface IReportDataRepository
    {
        /// <summary>
        /// 获取测点巡检数据集合
        /// </summary>
        List<InspectionData> GetInspectionData(PointID pointID, QueryTime queryTime);
    }
}
