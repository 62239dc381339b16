/*
 * Contract for a task item record view: header fields, the record group shown, the selected part
 * record, export result callbacks and a save dialog that takes only a file name.
 */
using PelriBex.Navitir.Controller.VO.IR;
using PelriBex.Navitir.Controller.VO.Main;

namespace PelriBex.Navitir.Controller.ViewModel.Main
{
    public interface ITaskItemRecordViewModel
    {
        TaskPartRecordVO SelectTaskPartRecordVO { get; }
        string SiteName { set; get; }
        //间隔
        string Bay { get; set; }
        //设备
        string Equipment { get; set; }
        //测温点
        string TestPoint { get; set; }

        //检测项目
        TaskPartRecordGroupListVO TaskPartRecordGroup { get; set; }

        void ExportSucceed();

        void ExportFailed(string message);

        bool IsReadOnly { set; }

        //显示另存为文件对话框
        string ShowSaveFileDialog(string fileName);
    }
}
