/*
 * Defines what TargetController reads from and pushes to the target trend view: data and header
 * fields, tooltip values, export results, a save dialog, the record form and chart image saving.
 * targetList and DefectResult are write-only, so the controller can set them but cannot read them
 * back.
 */
using PelriBex.Navitir.Controller.VO.Main;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Main
{
    public interface ITargetTrendViewModel
    {

        List<TargetVO> targetList { set; }
        string SiteName { set; get; }
        string Bay { get; set; }
        string Equipment { get; set; }
        string TestPoint { get; set; }
        string SumCount { get; set; }
        string DefectResult { set; }

        string TipDate { get; set; }
        string TipWeather { get; set; }
        string TipWindSpeed { get; set; }
        string TipTemperature { get; set; }
        string TipHumidity { get; set; }
        string TipDistance { get; set; }
        bool TipShoudShow { set; get; }

        void ExportSucceed();

        void ExportFailed(string message);


        bool IsReadOnly { set; }

        //获取用户选择的输出文件的扩展名
        string Filter { get; }
        //获取用户选择的输出的完整文件名
        string FileName { get; }

        //显示另存为文件对话框
        string ShowSaveFileDialog(string fileName, string title,string filter);

        /// <summary>
        /// The implementing view passes this controller on to the record form it opens.
        /// </summary>
        void OpenTaskItemRecordForm(Navitir.Controller.Main.InspectionItemRecordBaseController controller);


        void SaveImage(string fileName);

        //显示消息框
        void ShowMessage(string message);
    }
}
