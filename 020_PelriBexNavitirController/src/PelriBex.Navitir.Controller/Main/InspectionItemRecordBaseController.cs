/*
 * Base for controllers behind a task item record window: a subclass supplies data loading and the
 * detail controller, while this class keeps the bound view and writes the view's grouped part
 * records to an Excel file. Call BindView before ExportPartData, because the export reads site,
 * bay, equipment, test point and record groups from the view.
 */
using System.Collections.Generic;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.ViewModel.Main;
using PelriBex.Navitir.Controller.VO.Main;
using NORVAVAN.PdmIR.Application.Report.DTO;
using NORVAVAN.PdmIR.Application.Service.Report;

namespace PelriBex.Navitir.Controller.Main
{
    /// <summary>
    /// 巡检项记录基础控制器
    /// </summary>
    public abstract class InspectionItemRecordBaseController
    {
        protected ITaskItemRecordViewModel view;

        /// <summary>
        /// 加载数据
        /// </summary>
        public abstract void LoadData();

        /// <summary>
        /// 创建任务项明细控制器
        /// </summary>
        /// <returns></returns>
        public abstract DataItemDetailController CreateDataItemDetailController();

        /// <summary>
        /// 绑定任务项记录窗口
        /// </summary>
        /// <param name="view">任务项记录窗口</param>
        public void BindView(ITaskItemRecordViewModel view)
        {
            this.view = view;
            if (this.view != null)
            {
                // The read-only flag is copied only when the view is bound, so changing IsReadOnly
                // later does not reach a view that is already bound.
                this.view.IsReadOnly = IsReadOnly;
            }
        }

        /// <summary>
        /// 是否只读
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// 导出部件数据
        /// </summary>
        public void ExportPartData()
        {
            // The resource string's {0} placeholder is replaced by the four view fields joined
            // with underscores, which gives the suggested file name.
            var fileNameStr = LanguageUtil.GetLanguageStr("ResInspectRecord").Replace("{0}", view.SiteName + "_" + view.Bay + "_" + view.Equipment + "_" + view.TestPoint);

            string exportPath                                      = view.ShowSaveFileDialog(fileNameStr);
            // A null or empty path means the save dialog was cancelled, so nothing is exported.
            if (string.IsNullOrEmpty(exportPath)) return;

            var                      listTaskItemExport = new List<TestPointDataDTO>();
            // The first DTO holds localized column titles, so the sheet starts with a header row,
            // and that row's TaskName is empty.
            listTaskItemExport.Add(new TestPointDataDTO
            {
                Index = LanguageUtil.GetLanguageStr("ResIndex"), TaskDate = LanguageUtil.GetLanguageStr("ResInspectDatetime"),
                TargetName = LanguageUtil.GetLanguageStr("ResInspectTarget"), SystemDefectType = LanguageUtil.GetLanguageStr("ResSystemDiagnosis"), UserDefectType = LanguageUtil.GetLanguageStr("ResUserDiagnosis"),
                MaxTemperature = LanguageUtil.GetLanguageStr("ResMaxTemp"), MinTemperature = LanguageUtil.GetLanguageStr("ResMinTem"), TaskName = ""
            });
            // Groups are flattened in order, with each record becoming one row after the header. A
            // null group list produces a file with only the header row.
            view.TaskPartRecordGroup?.ForEach(a => a.ForEach(b => listTaskItemExport.Add(new TestPointDataDTO
            {
                Index = b.Index, TaskDate          = b.TaskDate, TargetName = b.TargetName, SystemDefectType = b.SystemDefectType,
                UserDefectType = b.UserDefectType, MaxTemperature = b.MaxTemperature, MinTemperature = b.MinTemperature, TaskName = b.TaskName
            })));
            var ret = new ExportExcelReportService().Export(listTaskItemExport, exportPath);
            if (ret.IsSuccess)
                view.ExportSucceed();
            else
                view.ExportFailed(ret.Message);
        }
    }
}
