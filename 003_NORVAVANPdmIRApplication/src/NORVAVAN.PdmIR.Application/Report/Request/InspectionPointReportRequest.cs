/*
 * Bundles the inputs for an inspection point report: template name, save path, equipment and
 * inspection point IDs, and the query time range.
 */
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.Report.Request
{
    public class InspectionPointReportRequest
    {
        /// <summary>
        /// Assigns each argument to its property unchanged, with no checks; all properties stay
        /// publicly settable, and the time range is exposed under the lowercase name queryTime.
        /// </summary>
        public InspectionPointReportRequest(string templateName, string saveFilePath, string ledgerID,string inspectionPointID,QueryTime queryTime)
        {
            this.TemplateName = templateName;
            this.SaveFilePath = saveFilePath;
            this.LedgerID = ledgerID;
            this.InspectionPointID = inspectionPointID;
            this.queryTime = queryTime;
        }

        /// <summary>
        /// 模板名称
        /// </summary>
        public string TemplateName { get; set; }

        /// <summary>
        /// 保存路径
        /// </summary>
        public string SaveFilePath { get; set; }

        /// <summary>
        /// 设备标识
        /// </summary>
        public string LedgerID { get; set; }
        /// <summary>
        /// 检测点标识
        /// </summary>
        public string InspectionPointID { get; set; }

        /// <summary>
        /// 查询范围时间
        /// </summary>
        public QueryTime queryTime { get; set; }
        
    }
}
