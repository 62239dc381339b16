/*
 * Bundles the inputs for a task report: template name, save path and task ID, each assigned as
 * given by the constructor and still settable afterwards.
 */
namespace NORVAVAN.PdmIR.Application.Report.Request
{
    public class TaskReportRequest
    {
        public TaskReportRequest(string templateName, string saveFilePath,string taskID)
        {
            this.TemplateName = templateName;
            this.SaveFilePath = saveFilePath;
            this.TaskID = taskID;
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
        /// 检测标识
        /// </summary>
        public string TaskID { get; set; }
    }
}
