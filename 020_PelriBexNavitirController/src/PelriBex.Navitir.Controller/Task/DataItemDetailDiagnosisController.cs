/*
 * Base for the diagnosis screen of a data item. It carries the same IR file handling as the detail
 * controller: a container-resolved adapter is opened on a file, bound to adapterController, and
 * its view model is pushed to the bound view. Unbinding closes the adapter controller, and
 * deleting the selected item does nothing unless a subclass overrides it. BindView must run before
 * OpenFile, which writes to view.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.IR;
using PelriBex.Navitir.Controller.ViewModel.IR;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.Navitir.Controller.VO.IR;
using PelriBex.Navitir.IR.File.Adapter;
using PelriBex.Dependency;

namespace PelriBex.Navitir.Controller.Task
{
    public abstract class DataItemDetailDiagnosisController
    {
        protected IDataItemDetailDiagnosisViewModel view;
        public abstract void LoadData();
        public void BindView(IDataItemDetailDiagnosisViewModel view) {
            this.view = view;
        }
        public virtual void UnBindView() {
            // Closes the IR adapter controller when the view is unbound. An override that does not
            // call the base method skips this close.
            this.adapterController.Close();
        }

        /// <summary>
        /// Has no effect by default. Subclasses that support deletion override it.
        /// </summary>
        public virtual void DeleteSelectedItem() { 

        }
        
        #region IR
        /// <summary>
        /// The adapter controller
        /// </summary>
        public IIRViewController adapterController = new IRFileControllerImpl();
        /// <summary>
        /// The IR file adapter
        /// </summary>
        protected readonly IIRFileAdapter irFileAdapter = DependencyContainer.Current.Resolve<PelriBex.Navitir.IR.File.Adapter.IIRFileAdapter>();

        /// <summary>
        /// Binds the IR view.
        /// </summary>
        /// <param name="view">The view.</param>
        public void BindIRView(IIRViewControlViewModel view)
        {
            this.adapterController.AttachView(view);
        }

        /// <summary>
        /// Sets the view model.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns></returns>
        public bool SetViewModel(IRMode mode)
        {
            return this.adapterController.SetViewMode(mode);
        }

        /// <summary>
        /// Opens the file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        public virtual void OpenFile(string filePath)
        {

            // A missing path is ignored silently, with no message shown.
            if (System.IO.File.Exists(filePath))
            {

                // If the open fails, only the format message is shown and nothing is bound.
                if (this.irFileAdapter.Open(filePath))
                {
                    this.adapterController.BindAdapter(this.irFileAdapter);
                    // This writes to view, so BindView must have been called before opening a
                    // file.
                    this.view.IRFileMode = this.adapterController.GetViewModel();
                }
                else
                {
                    view.ShowMessage(LanguageUtil.GetLanguageStr("ResSelectCorrectFileFormat"));
                }
            }
        }
        #endregion
    }
}
