/*
 * Holds the shared logic behind the inspection-target data view, for one ledger and inspection
 * point. Subclasses load data, fill targetList and supply the abstract actions. The view bound
 * through BindView serves as both the input and the output. Its date fields build the query range,
 * and its dialogs choose export paths. Exports flatten targetList into spreadsheet rows through
 * GetExportData, then hand them to ExportExcelReportService.
 */
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.NaviTiR.ViewModel.Overview;
using PelriBex.NaviTiR.ViewModel.Overview.Model;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Report;
using NORVAVAN.PdmIR.Application.Localization;
using NORVAVAN.PdmIR.Application.Report.DTO;
using NORVAVAN.PdmIR.Application.Service.Report;
using System.Collections.Generic;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PelriBex.Navitir.TypeConverter;
using PelriBex.Navitir.Types;

namespace PelriBex.NaviTiR.Overview
{
    public abstract class InspectTargetBaseController
    {
        protected InspectDataViewModel view;
        protected LedgerDTO ledgerDTO;
        protected InspectionPointDTO pointDTO;

        /// <summary>
        /// Read by GetExportData and not assigned in this class, so it must be filled before any
        /// data export or the foreach fails on null.
        /// </summary>
        protected List<TargetVO> targetList;

        public InspectTargetBaseController(LedgerDTO ledgerDTO, InspectionPointDTO pointDTO)
        {
            this.ledgerDTO=ledgerDTO;
            this.pointDTO=pointDTO;
        }

        /// <summary>
        /// Every member except the constructor reads view, so this must be called before the query,
        /// export or abstract actions are used.
        /// </summary>
        public void BindView(InspectDataViewModel view)
        {
            this.view=view;
        }

        public abstract void LoadData();
        public abstract void ExportExcel();
        public abstract void Delete(InspectDataModel model);
        public abstract PointTemplateController CreatePointTemplateController();
        public abstract ReportManagerController CreateReportManagerController();
        public abstract DataItemDetailController CreateLedgerDailyDataItemEditController(string id);
        public abstract void Edit(string id);

        public QueryTime QueryDateTime
        {
            get 
            { 
                // When the date filter is off, or a date is empty or unparsable, that bound stays
                // at the widest value, so the query is unrestricted on that side.
                DateTime beginDate = DateTime.MinValue, endDate = DateTime.MaxValue;
                if (view.IsEnableDateTime)
                {
                    if (!string.IsNullOrEmpty(view.BeginDate) && DateTime.TryParse(view.BeginDate, out var d))
                    {
                        beginDate = d;
                    }
                    if (!string.IsNullOrEmpty(view.EndDate) && DateTime.TryParse(view.EndDate, out var d1))
                    {
                        // Moves the end bound to midnight of the following day, so the whole end
                        // day is included: any time on a given day becomes 00:00 of the next day.
                        endDate = Convert.ToDateTime(d1.AddDays(1).ToString("yyyy-MM-dd"));
                    }
                }

                return new QueryTime(beginDate, endDate);
            }
        }

        public void ExportChart()
        {
            string defaultFileName = LanguageUtil.GetLanguageStr("ResTrendGraph") + "_" + view.BayName + "_" + view.DeviceName;
            string title = LanguageUtil.GetLanguageStr("ResExportTrendGraph");
            // An empty result means the dialog was cancelled, and nothing is written.
            string reFileName = view.ShowSaveFileDialog(defaultFileName, title, view.Filter);
            if (!string.IsNullOrEmpty(reFileName))
            {
                view.SaveImage(reFileName);
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResTargetImageExport"));
                Process.Start(reFileName);
            }

        }

        public void ExportTargetData()
        {
            string defaultFileName = LanguageUtil.GetLanguageStr("ResTestData") + "_" + view.BayName + "_" + view.DeviceName;
            string title = LanguageUtil.GetLanguageStr("ResExportData");
            string reFileName = view.ShowSaveFileDialog(defaultFileName, title, "*.xlsx|*.xlsx");
            if (!string.IsNullOrEmpty(reFileName))
            {
                // Refuses to overwrite a file open elsewhere and reports its name through the {0}
                // placeholder instead.
                if (!FileUtil.IsFileOpened(reFileName))
                {
                    var result=GetExportData();
                    var excelResult = new ExportExcelReportService().
                        Export(result,reFileName);
                    if (excelResult.IsSuccess)
                    {
                        view.ShowMessage(LanguageUtil.GetLanguageStr("ResExportSucess"));
                        Process.Start(reFileName);
                    }
                    else
                    {
                        view.ShowMessage(excelResult.Message);
                    }               
                }
                else
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResExistFile").Replace("{0}",Path.GetFileName(reFileName)));
                }
            }
        }

        /// <summary>
        /// Writes the chart as .Jpeg and the data as .xlsx under one base name into the chosen
        /// folder. Unlike ExportTargetData, it does not check whether the files are open. The chart
        /// is saved even if the Excel export then fails. On success it opens the folder instead of
        /// a file.
        /// </summary>
        public void ExportChartAndData()
        {
            var desktopFolder=Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            var title = LanguageUtil.GetLanguageStr("ResExportDirectory");
           
            var reFolderName=view.ShowFolderBrowserDialog(desktopFolder,title);
            if(!string.IsNullOrEmpty(reFolderName))
            {
                var file=LanguageUtil.GetLanguageStr("ResTestData") + "_" + view.BayName + "_" + view.DeviceName;
                var fileChart=Path.Combine(reFolderName,file+".Jpeg");
                view.SaveImage(fileChart);

                var fileNameData=Path.Combine(reFolderName,file+".xlsx");
                var result=GetExportData();
                var excelResult = new ExportExcelReportService().Export(result,fileNameData);
                if(excelResult.IsSuccess)
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResExportSucess"));
                    Process.Start(reFolderName);
                }
                else
                {
                    view.ShowMessage(excelResult.Message);
                }
            }
        }

        /// <summary>
        /// Row 0 is a header of localized column titles. Each target then adds its details, sorted
        /// by ShotDate. Index is taken from result.Count before each add, so the header is 0, the
        /// first detail is "1" and numbering continues across targets.
        /// </summary>
        List<TargetDataDTO> GetExportData()
        {
            var result=new List<TargetDataDTO>();
            result.Add(
                new TargetDataDTO()
                {
                    Index=LanguageUtil.GetLanguageStr("ResIndex"),
                    ShotDate=LanguageUtil.GetLanguageStr("ResInspectDatetime") ,
                    Name=LanguageUtil.GetLanguageStr("ResInspectTarget"),
                    SystemDefect=LanguageUtil.GetLanguageStr("ResSystemDiagnosis"),
                    UserDefect=LanguageUtil.GetLanguageStr("ResUserDiagnosis"),
                    MaxTemperature=LanguageUtil.GetLanguageStr("ResMaxTemp"),
                    MinTemperature=LanguageUtil.GetLanguageStr("ResMinTem")
                }
            );

            var list=targetList;
            foreach(var item in list)
            {
                // DateTime.Parse throws on any ShotDate it cannot read, which aborts the whole
                // export.
                item.targetDetailVOs.OrderBy(a=>DateTime.Parse(a.ShotDate)).ToList().ForEach(b=>
                {
                    var dto= new TargetDataDTO()
                    {
                        Index=result.Count.ToString(),
                        ShotDate=b.ShotDate,
                        Name=b.Name,
                        SystemDefect=b.SystemDefectText,
                        UserDefect=b.UserDefectText,
                        MaxTemperature= LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(b.Max).ToString("F1"),
                        MinTemperature= LocalizationManager.GetInstance().CurrentTemperatureConverter.KelvinToLocal(b.Min).ToString("F1")
                    };

                    // When no defect text is stored, the row falls back to a description derived
                    // from the defect type code, separately for the system and user columns.
                    if(string.IsNullOrEmpty(b.SystemDefectText))
                    {
                        dto.SystemDefect=DefectTypeConvert.GetDefectDescribe(b.SystemDefectType);
                    }

                    if(string.IsNullOrEmpty(b.UserDefectText))
                    {
                        dto.UserDefect=DefectTypeConvert.GetDefectDescribe(b.UserDefectType);
                    }

                    result.Add(dto);
                });
            }

            return result;
        }
    }
}
