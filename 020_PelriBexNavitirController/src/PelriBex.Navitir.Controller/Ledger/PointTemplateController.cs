/*
 * Base for point-template detail screens, holding the shared logic for opening an IR file and
 * redrawing target markers. Most operations are empty virtual hooks that subclasses override.
 * After BindView, OpenFile checks that the file exists and that the adapter can open a copy. It
 * then clears the markers, binds the adapter to the IR view controller, replaces the view's IR
 * model and adds one rectangle marker per target with a non-zero area. SetFile wraps OpenFile and
 * also sets isChange, and BindIRView attaches the IR display to the same adapter controller.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.IR;
using PelriBex.Navitir.Controller.ViewModel.IR;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.IR;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.IR.File.Adapter;
using System.IO;

namespace PelriBex.Navitir.Controller.Ledger
{
    public abstract class PointTemplateController
    {
        public IIRViewController adapterController = new IRFileControllerImpl();

        protected IPointDetailViewModel view;

        /// <summary>
        /// Resolved from the current dependency container when the instance is created, and handed
        /// to adapterController on each successful open.
        /// </summary>
        protected readonly IIRFileAdapter irFileAdapter = PelriBex.Dependency.DependencyContainerExtensions.Resolve<IIRFileAdapter>(PelriBex.Dependency.DependencyContainer.Current);

        /// <summary>
        /// Only SetFile sets this here.
        /// </summary>
        protected bool isChange;

        protected string saveFilePath;

        public abstract void LoadData();

        public void BindView(IPointDetailViewModel view)
        {
            this.view = view;
        }

        public void BindIRView(IIRViewControlViewModel view)
        {
            adapterController.AttachView(view);
        }

        public virtual void AddTarget()
        {
        }

        public virtual void DeleteTarget()
        {
        }

        public virtual void DeleteAllTarget()
        {
        }

        public virtual void EditTarget()
        {
        }

        public virtual void CopyTarget()
        {
        }

        public virtual void PasteTarget(int x, int y)
        {
        }

        public virtual void DeletePoint()
        {
        }

        public virtual void Save()
        {
        }

        /// <summary>
        /// By default, closing is never cancelled.
        /// </summary>
        public virtual bool CancelClose()
        {
            return false;
        }

        /// <summary>
        /// Unlike OpenFile, a successful open through SetFile marks the template as changed.
        /// </summary>
        public virtual bool SetFile(string filePath)
        {
            if (OpenFile(filePath))
            {
                isChange = true;
                return true;
            }
            return false;
        }

        public virtual bool OpenFile(string filePath)
        {
            // A missing file returns false with no message, while an existing file the adapter
            // can't open shows a format message first.
            if (System.IO.File.Exists(filePath))
            {
                if (irFileAdapter.OpenCopy(filePath))
                {
                    // Markers are rebuilt from the view's target list rather than kept from the
                    // adapter.
                    irFileAdapter.ClearMarker();
                    adapterController.BindAdapter(irFileAdapter);
                    view.IRFileMode = adapterController.GetViewModel();
                    // When TargetList is null, the file still opens with no markers.
                    if (view.TargetList != null)
                    {
                        foreach (PointTargetVO target in view.TargetList)
                        {
                            // A target of 0 by 40 or 40 by 0 has no area, so no marker is drawn
                            // for it.
                            if (target.AreaSize.Width == 0 || target.AreaSize.Height == 0)
                            {
                                continue;
                            }
                            MarkerRectangle marker = new MarkerRectangle(target.Name, target.EmissivityValue, target.AreaSize);
                            // UpdateMarker is called only for markers the controller accepted.
                            if (adapterController.AddRectangleMarker(marker))
                            {
                                adapterController.UpdateMarker(marker);
                            }
                        }
                    }
                    // Set only after a successful open; a failed open leaves it as it was.
                    view.IsOpened = true;
                    return true;
                }
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResSelectCorrectFileFormat"));
            }
            return false;
        }

        public virtual void SetSelectTarget(string name)
        {
        }

        /// <summary>
        /// Returns the controller's result for the requested IR display mode.
        /// </summary>
        public virtual bool SetViewModel(IRMode mode)
        {
            return adapterController.SetViewMode(mode);
        }

        public virtual void Close()
        {
        }

        public virtual void ShowDeviceListForm()
        {
        }

        public virtual void ShowEditDeviceForm()
        {
        }

        public virtual void ShowSelectTemplateForm()
        {
        }

        public virtual void Export()
        {
        }

        public virtual void AccurateTemplate()
        {
        }
    }
}
