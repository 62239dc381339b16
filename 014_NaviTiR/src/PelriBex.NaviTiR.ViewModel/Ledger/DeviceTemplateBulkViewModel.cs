/*
 * Extends DeviceTemplateViewModel for batch creation of modules. The constructor passes the view,
 * controller and IR view to the base class, then binds itself and the IR view to the
 * PointTemplateController. It also hides the device area, shows the bulk area only for a
 * DeviceTemplateBulkLocalController, and sets a localized title. Two commands ask the controller
 * to open a device-list form or a template-selection form, and the matching Show methods pass the
 * controllers they receive on to the view. The progress methods drive a progress bar during a
 * batch save: ProgressBegin resets the value and shows the bar, ProgressUpdate moves it, and
 * ProgressEnd collapses it.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.ViewModel.IR;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.NaviTiR.Base;
using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.NaviTiR.Controller.Ledger;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    public class DeviceTemplateBulkViewModel : DeviceTemplateViewModel, IDeviceDetailBulkViewModel, IDeviceTemplateLocalViewModel, IPointDetailViewModel, IPointDetailBulkViewModel
    {
        #region 引用

        /// <summary>
        /// Kept so the Show methods can forward to the view and the commands can reach the
        /// controller.
        /// </summary>
        IDeviceTemplateViewModel view;
        PointTemplateController controller;

        #endregion

        #region 变量

        private List<LedgerTestPointVO> testPointList;
        private string viewDevice;
        private Visibility loadTemplateVisible = Visibility.Collapsed;
       
        #endregion

        #region 对外属性

        /// <summary>
        /// The setter raises no change notification, so bindings do not see a replaced list.
        /// </summary>
        public List<LedgerTestPointVO> TestPointList
        {
            get
            {
                return testPointList;
            }
            set
            {
                testPointList = value;
            }
        }
        public string ViewDevice
        {
            get
            {
                return this.viewDevice;
            }
            set
            {
                this.viewDevice = value;
                this.OnPropertyChanged("ViewDevice");
            }
        }
        public Visibility LoadTemplateVisible
        {
            get { return loadTemplateVisible; }
            set
            {
                loadTemplateVisible = value;
                this.OnPropertyChanged("LoadTemplateVisible");
            }
        }

        /// <summary>
        /// A write-only switch: true shows the load-template control, and false collapses it so it
        /// takes no layout space.
        /// </summary>
        public bool LoadTemplate
        {
            set
            {
                if (value)
                {
                    this.LoadTemplateVisible = Visibility.Visible;
                }
                else
                {
                    this.LoadTemplateVisible = Visibility.Collapsed;
                }
            }
        }
        #endregion

        #region 构造

        /// <summary>
        /// 构造
        /// </summary>
        public DeviceTemplateBulkViewModel(IDeviceTemplateViewModel view, PointTemplateController controller, IIRViewControlViewModel iIRView)
            : base(view, controller, iIRView)
        {
            this.view = view;
            this.controller = controller;
            // Binds this instance and the IR view to the controller, after the base constructor
            // has already received both of them.
            this.controller.BindView(this);
            this.controller.BindIRView(iIRView);
            this.DeviceVisible = Visibility.Hidden;
            // The bulk area is visible only when the controller is a
            // DeviceTemplateBulkLocalController; for other controllers it is Hidden.
            this.BulkVisible = controller is DeviceTemplateBulkLocalController ? Visibility.Visible : Visibility.Hidden;
            this.TitleName = LanguageUtil.GetLanguageStr("ResBatchCreateMoodules");
        }

        #endregion

        #region 命令

        public ICommand ViewDeviceCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    this.controller.ShowDeviceListForm();
                    
                });
            }
        }
        public ICommand LoadTemplateCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    
                    this.controller.ShowSelectTemplateForm();

                });
            }
        }

        #endregion

        #region 批量保存进度

        private int progressValue;
        private Visibility progressVisible = Visibility.Collapsed;

        public int ProgressValue
        {
            get { return progressValue; }
            set { progressValue = value; OnPropertyChanged("ProgressValue"); }
        }

        public Visibility ProgressVisible
        {
            get { return progressVisible; }
            set { progressVisible = value; OnPropertyChanged("ProgressVisible"); }
        }

        /// <summary>
        /// The value is reset to 0 before the bar is shown, so the previous run's value is not
        /// displayed.
        /// </summary>
        public void ProgressBegin()
        {
            this.ProgressValue = 0;
            this.ProgressVisible = Visibility.Visible;
        }

        public void ProgressEnd()
        {
            // Hides the bar but keeps the last value until the next ProgressBegin.
            this.ProgressVisible = Visibility.Collapsed;
        }

        public void ProgressUpdate(int value)
        {
            this.ProgressValue = value;
        }

        #endregion

        public void ShowDeviceListForm(DeviceTemplateListController controller)
        {
            this.view.ShowDeviceTemplateListForm(controller);
        }

        /// <summary>
        /// Returns the view's result unchanged.
        /// </summary>
        public bool ShowSelectTemplateForm(DeviceTemplateImportController controller)
        {
            return this.view.ShowSelectTemplateForm(controller);
        }
    }
}
