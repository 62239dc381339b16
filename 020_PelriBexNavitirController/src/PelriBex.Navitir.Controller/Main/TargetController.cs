/*
 * Base class for target trend controllers. A derived class supplies loading, tips, part export and
 * the record controller, while this class handles view binding, opening the record form and chart
 * export.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.ViewModel.Main;

namespace PelriBex.Navitir.Controller.Main
{
    /// <summary>
    /// 目标趋势
    /// </summary>
    public abstract class TargetController
    {
        /// <summary>
        /// 目标趋势主窗体
        /// </summary>
        protected ITargetTrendViewModel view;

        public abstract void LoadData();


        public abstract void ShowTipMessage(string targetName, int index);

        public abstract InspectionItemRecordBaseController CreateTaskItemRecordController();

        /// <summary>
        /// IsReadOnly is copied to the view only here, so it must be set before BindView for the
        /// view to receive it.
        /// </summary>
        public void BindView(ITargetTrendViewModel view)
        {
            this.view = view;

            if (this.view != null)
            {
                this.view.IsReadOnly = this.IsReadOnly;
            }
        }

        public void ShowTaskRecord()
        {
            InspectionItemRecordBaseController controller = CreateTaskItemRecordController();
            // Requires BindView to have been called first; the derived class's controller goes
            // straight to the view's form.
            view.OpenTaskItemRecordForm(controller);
        }

        public bool IsReadOnly { set; get; }

        public void ExportChart()
        {
            string fileName = view.ShowSaveFileDialog(view.FileName, LanguageUtil.GetLanguageStr("ResExportTrendGraph"), view.Filter);
            // An empty file name means the dialog was cancelled; nothing is saved and no message
            // is shown.
            if (!string.IsNullOrEmpty(fileName))
            {
                view.SaveImage(fileName);
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResTargetImageExport"));
            }
        }

        public abstract void ExportPartData();
    }
}
