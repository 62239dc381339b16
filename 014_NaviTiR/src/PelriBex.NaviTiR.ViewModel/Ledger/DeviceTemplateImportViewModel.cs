/*
 * Lists devices whose templates can be viewed or loaded, with paging done in memory. Data arrives
 * when DeviceVOs is set: each DeviceVO becomes a numbered LedgerDeviceVO row, and assigning
 * DeviceDatas triggers GridViewPage. GridViewPage recomputes the page count, clamps CurrentPage,
 * copies the current slice into DevicePageDatas and refreshes the check-all and delete state. The
 * paging commands change CurrentPage or the page size and then call GridViewPage again, and
 * currentPage, tmpPageSize and maxPageNumber are the state they share. DeviceDatas must be set
 * before any paging command or GridViewPage runs, since they read its Count unconditionally.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Controller.Ledger;
using PelriBex.NaviTiR.ViewModel.Device.Model;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    public class DeviceTemplateImportViewModel : BaseViewModel, IDeviceTemplateLoadViewModel
    {
        #region 引用

        IDeviceTemplateListNotice view;
        DeviceTemplateImportController controller;

        #endregion

        #region 变量

        /// <summary>
        /// The raw list from the controller; the grid binds to the LedgerDeviceVO rows built from
        /// it.
        /// </summary>
        private List<DeviceVO> deviceVOs;

        /// <summary>
        /// Filled by LoadCommand with the sizes 10, 20, 30, 40 and 50.
        /// </summary>
        private List<int> pageSizeList;
        private int currentPage = 1;
        /// <summary>
        /// The page size is 10 until the user picks another one through PageSizeSelectCommand.
        /// </summary>
        private int tmpPageSize = 10;
        /// <summary>
        /// Display text made of the page count plus a localized suffix.
        /// </summary>
        private string totalPage;

        private ObservableCollection<LedgerDeviceVO> deviceDatas;
        private ObservableCollection<LedgerDeviceVO> devicePageDatas;
        private LedgerDeviceVO selectDevice;
        private Visibility iconEmptyVisibility;

        private bool isCheckAll;
        private bool deleteEnable;
        /// <summary>
        /// Stays 0 until GridViewPage runs with rows, and the paging commands treat 0 as meaning
        /// there are no pages.
        /// </summary>
        private int maxPageNumber;

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public DeviceTemplateImportViewModel(IDeviceTemplateListNotice view, DeviceTemplateImportController controller)
        {
            this.view = view;
            this.controller = controller;
            this.controller.BindView(this);
        }

        #endregion

        #region 对外属性

        public List<DeviceVO> DeviceVOs
        {
            get
            {
                return this.deviceVOs;
            }
            // The setter raises no change for DeviceVOs itself and rebuilds the rows straight
            // away; a null list throws in LoadDeviceList's foreach.
            set
            {
                this.deviceVOs = value;
                LoadDeviceList(value);
            }
        }

        public List<int> PageSizeList
        {
            get
            {
                return this.pageSizeList;
            }
            set
            {
                this.pageSizeList = value;
                this.OnPropertyChanged("PageSizeList");
            }
        }

        public string TotalPage
        {
            get { return totalPage; }
            set
            {
                totalPage = value;
                this.OnPropertyChanged("TotalPage");
            }
        }

        public int CurrentPage
        {
            get { return currentPage; }
            set
            {
                currentPage = value;
                this.OnPropertyChanged("CurrentPage");
            }
        }

        public ObservableCollection<LedgerDeviceVO> DeviceDatas
        {
            get
            {
                return deviceDatas;
            }
            // Paging is recomputed before the DeviceDatas change is raised, so DevicePageDatas is
            // already current when the change arrives.
            set
            {
                deviceDatas = value;
                GridViewPage();
                this.OnPropertyChanged("DeviceDatas");
            }
        }
        public ObservableCollection<LedgerDeviceVO> DevicePageDatas
        {
            get
            {
                return devicePageDatas;
            }
            set
            {
                devicePageDatas = value;
                this.OnPropertyChanged("DevicePageDatas");
            }
        }
        public LedgerDeviceVO SelectDevice
        {
            get { return selectDevice; }
            set
            {
                selectDevice = value;
                this.OnPropertyChanged("SelectDevice");
            }
        }
        public Visibility IconEmptyVisibility
        {
            get { return iconEmptyVisibility; }
            set
            {
                iconEmptyVisibility = value;
                this.OnPropertyChanged("IconEmptyVisibility");
            }
        }
        public bool IsCheckAll
        {
            get { return isCheckAll; }
            set
            {
                isCheckAll = value;
                this.OnPropertyChanged("IsCheckAll");
            }
        }
        public bool DeleteEnable
        {
            get { return deleteEnable; }
            set
            {
                deleteEnable = value;
                this.OnPropertyChanged("DeleteEnable");
            }
        }

        #endregion

        #region 事件

        /// <summary>
        /// 加载
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    this.pageSizeList = new List<int>();
                    // Runs for i = 1 to 5, which gives page sizes 10 to 50.
                    for (int i = 1; i < 6; i++)
                    {
                        this.pageSizeList.Add(i * 10);
                    }
                    this.PageSizeList = this.pageSizeList;
                    // The controller is expected to fill DeviceVOs here, because GridViewPage then
                    // reads DeviceDatas.Count.
                    controller.LoadData();
                    this.GridViewPage();
                });
            }
        }

        /// <summary>
        /// 查看模板
        /// </summary>
        public ICommand ViewTemplateCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // The command parameter is converted with ToString and passed as the template
                    // identifier, so a null parameter throws.
                    this.controller.ViewTemplate(obj.ToString());
                });
            }
        }
        /// <summary>
        /// 加载模板
        /// </summary>
        public ICommand LoadTemplateCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    this.controller.LoadTemplate(obj.ToString());
                });
            }
        }

        /// <summary>
        /// 查看详情
        /// </summary>
        public ICommand DetailCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Uses the selected row's PointID, so running this with no selected row
                    // throws.
                    this.controller.ViewTemplate(this.SelectDevice.PointID);
                });
            }
        }

        /// <summary>
        /// 修改显示页码
        /// </summary>
        public ICommand PageSizeSelectCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // The chosen size is parsed from the parameter's text, and text that is not a
                    // number throws a FormatException.
                    this.tmpPageSize = int.Parse(obj.ToString());
                    // When no page count has been computed yet, the label still reports one page.
                    if (this.maxPageNumber == 0)
                    {
                        this.maxPageNumber = 1;
                    }
                    this.TotalPage = string.Format("{0}" + LanguageUtil.GetLanguageStr("ResPage"), this.maxPageNumber);
                    this.IconEmptyVisibility = (DeviceDatas.Count == 0) ? Visibility.Visible : Visibility.Collapsed;

                    // Recomputes the page count and slice with the new size; a CurrentPage now
                    // beyond the last page is clamped there.
                    GridViewPage();
                });
            }
        }

        /// <summary>
        /// 首页
        /// </summary>
        public ICommand ToFirstPageCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Does nothing when there are no pages or the first page is already shown.
                    if (this.maxPageNumber > 0 && this.CurrentPage != 1)
                    {
                        this.CurrentPage = 1;
                        this.GridViewPage();
                    }
                });
            }
        }

        /// <summary>
        /// 末页
        /// </summary>
        public ICommand ToLastPageCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    if (this.maxPageNumber > 0 && this.CurrentPage < this.maxPageNumber)
                    {
                        this.CurrentPage = maxPageNumber;
                        GridViewPage();
                    }
                });
            }
        }

        /// <summary>
        /// 上页
        /// </summary>
        public ICommand ToPrePageCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // The guard keeps CurrentPage at 1 or higher.
                    if (this.CurrentPage > 1 && maxPageNumber > 0)
                    {
                        this.CurrentPage -= 1;
                        GridViewPage();
                    }
                });
            }
        }

        /// <summary>
        /// 下页
        /// </summary>
        public ICommand ToNextPageCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    if (CurrentPage < maxPageNumber && maxPageNumber > 0)
                    {
                        this.CurrentPage += 1;
                        this.GridViewPage();
                    }
                });
            }
        }

        /// <summary>
        /// 当前页
        /// </summary>
        public ICommand ToCurentPageCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Checks a page number the user typed. Worked case with 4 pages: a typed 7
                    // becomes 4, a typed 0 or a negative number becomes 1, and a typed 3 is shown
                    // as is. With no pages, CurrentPage is forced to 1 and nothing is rendered.
                    int tmpCurrentPage = this.CurrentPage;

                    if (maxPageNumber > 0)
                    {
                        if (tmpCurrentPage > 0 && tmpCurrentPage <= maxPageNumber)
                        {
                            this.GridViewPage();
                        }
                        else
                        {
                            tmpCurrentPage = tmpCurrentPage > maxPageNumber ? maxPageNumber : 1;
                            this.CurrentPage = tmpCurrentPage;
                            this.GridViewPage();
                        }
                    }
                    else
                    {
                        tmpCurrentPage = 1;
                    }
                    this.CurrentPage = tmpCurrentPage;
                });
            }
        }

        public void GridViewPage()
        {
            // With no rows the count and slice are left as they were, and only the empty icon
            // changes.
            if (DeviceDatas.Count > 0)
            {
                // Ceiling division. Worked case: 23 rows at 10 per page gives 2 full pages plus 1
                // for the remainder, so 3 pages.
                maxPageNumber = DeviceDatas.Count / tmpPageSize + ((DeviceDatas.Count % tmpPageSize == 0) ? 0 : 1);
                TotalPage = string.Format("{0}" + LanguageUtil.GetLanguageStr("ResPage"), maxPageNumber);
                if (CurrentPage == 0 && maxPageNumber >= 0)
                {
                    CurrentPage = 1;
                }
                else if (CurrentPage > maxPageNumber)
                {
                    CurrentPage = maxPageNumber;
                }
                // Worked case: page 3 at size 10 gives the range 20 to 30, cut to 23 rows, so rows
                // 20 to 22 are shown.
                int startNumber = (CurrentPage - 1) * tmpPageSize;
                int endNumber = CurrentPage * tmpPageSize;
                if (endNumber > DeviceDatas.Count)
                {
                    endNumber = DeviceDatas.Count;
                }
                List<LedgerDeviceVO> tmps = new List<LedgerDeviceVO>();
                for (int i = startNumber; i < endNumber && i < DeviceDatas.Count; i++)
                {
                    tmps.Add(DeviceDatas[i]);
                }
                // If the slice comes out empty, CurrentPage is set to 0, which GridViewPage turns
                // back into 1 the next time it runs.
                if (tmps.Count <= 0)
                {
                    CurrentPage = 0;
                }
                this.DevicePageDatas = new ObservableCollection<LedgerDeviceVO>(tmps);
                IconEmptyVisibility = Visibility.Hidden;

            }
            else
            {
                // DevicePageDatas is left unchanged here; only the empty icon becomes visible.
                IconEmptyVisibility = Visibility.Visible;
            }
            // Runs in both branches, so the check-all and delete state always follows the full row
            // list, not just the current page.
            RefreshViewStatus();
        }

        /// <summary>
        /// Rows are numbered from 1 in input order and start unselected.
        /// </summary>
        private void LoadDeviceList(List<DeviceVO> deviceVOs)
        {
            ObservableCollection<LedgerDeviceVO> tmpDeviceDatas = new ObservableCollection<LedgerDeviceVO>();
            int i = 0;
            foreach (DeviceVO deviceVO in deviceVOs)
            {
                i++;
                LedgerDeviceVO ledgerDeviceVO = new LedgerDeviceVO();
                ledgerDeviceVO.IsSelect = false;
                ledgerDeviceVO.Number = i;
                ledgerDeviceVO.PointName = deviceVO.PointName;
                ledgerDeviceVO.LocationName = deviceVO.LocationName;
                ledgerDeviceVO.DeviceName = deviceVO.DeviceName;
                ledgerDeviceVO.CreateTime = deviceVO.CreateTime;
                ledgerDeviceVO.UpdateTime = deviceVO.UpdateTime;
                ledgerDeviceVO.TemplateStatus = deviceVO.TemplateStatus;
                ledgerDeviceVO.PointID = deviceVO.PointID;
                tmpDeviceDatas.Add(ledgerDeviceVO);
            }
            // Assigning through the property, not the field, triggers GridViewPage and the change
            // notification.
            DeviceDatas = tmpDeviceDatas;
        }

        #endregion

        #region 方法

        public bool ShowEditTemplateForm(PointTemplateController controller)
        {
            return this.view.ShowEditTemplateForm(controller);
        }

        public void ShowMessage(string message)
        {
            this.view.ShowInformation(message);
        }

        private void RefreshViewStatus()
        {
            // An empty list leaves IsCheckAll false, because All on no rows would otherwise return
            // true.
            if (DeviceDatas.Count > 0 && DeviceDatas.All(p => p.IsSelect))
            {
                this.IsCheckAll = true;
            }
            else
            {
                this.IsCheckAll = false;
            }

            // Deleting is enabled once any row in any page is selected.
            if (DeviceDatas.Any(p => p.IsSelect))
            {
                this.DeleteEnable = true;
            }
            else
            {
                this.DeleteEnable = false;
            }
        }

        public bool AskYesORNo(string message)
        {
            // Returns true only for OK; every other result counts as a no.
            return this.view.ShowQuestion(message, MessageBoxButtonType.OKCancel) == PelriBex.NaviTiR.Base.MessageBoxResult.OK;
        }

        public void Success()
        {
            // Closes the window with a result of true.
            this.view.CloseWindow(true);
        }

        #endregion
    }
}
