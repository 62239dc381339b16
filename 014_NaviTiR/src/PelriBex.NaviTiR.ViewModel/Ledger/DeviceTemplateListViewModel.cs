/*
 * Keeps a full list of device template rows and shows one page of it at a time in a grid. Setting
 * DeviceVOs turns the device records into numbered rows and stores them in DeviceDatas, whose
 * setter calls GridViewPage to cut the current page into DevicePageDatas. The paging commands
 * change CurrentPage or the page size and then run GridViewPage again. The selection commands keep
 * IsSelect in step between the full set and the shown page, then call RefreshViewStatus to update
 * the select-all and delete flags. Dialogs and questions go through the notice view, and the
 * controller gets this view model in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.NaviTiR.ViewModel.Device.Model;
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.Navitir.Controller;
using PelriBex.NaviTiR.Base;
using System.Collections.ObjectModel;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using PelriBex.NaviTiR.Controller.Ledger;
using System.Windows;
using System.Windows.Input;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.Ledger;

namespace PelriBex.NaviTiR.ViewModel.Ledger
{
    public class DeviceTemplateListViewModel : BaseViewModel, IDeviceTemplateListViewModel
    {
        private IDeviceTemplateListNotice view;
        private DeviceTemplateListController controller;
        /// <summary>
        /// Last list given to DeviceVOs; the grid rows are built from it.
        /// </summary>
        private List<DeviceVO> _deviceVOs;

        private List<int> _pageSizeList;

        /// <summary>
        /// Display text: the page count followed by the localized "ResPage" string.
        /// </summary>
        private string _totalPage;

        /// <summary>
        /// Page number counted from 1; GridViewPage sets it to 0 when the computed page has no
        /// rows.
        /// </summary>
        private int _currentPage = 1;

        private ObservableCollection<LedgerDeviceVO> _deviceDatas;//用于存储数据

        /// <summary>
        /// The slice of DeviceDatas for CurrentPage; the grid binds to this, not to the full set.
        /// </summary>
        private ObservableCollection<LedgerDeviceVO> _devicePageDatas;

        private LedgerDeviceVO _selectDevice;

        //暂时的每页数量
        private int tmpPageSize = 10;
        /// <summary>
        /// True only when there is at least one row and every row in DeviceDatas is selected.
        /// </summary>
        private bool _isCheckAll;
        /// <summary>
        /// True when any row in DeviceDatas is selected, on any page.
        /// </summary>
        private bool _deleteEnable;

        //可翻页的最大页数
        private int maxPageNumber;
        //缺省图标
        private Visibility _iconEmptyVisibility;



        /// <summary>
        /// 设备模板列表视图
        /// </summary>
        /// <param name="controller">设备模板列表控制器</param>
        public DeviceTemplateListViewModel(IDeviceTemplateListNotice view, DeviceTemplateListController controller)
        {
            this.view = view;
            this.controller = controller;
            // Hands this view model to the controller so it can call back into it later.
            this.controller.BindView(this);
        }

        #region 运行时数据绑定

        /// <summary>
        /// 所有设备对象
        /// </summary>
        public List<DeviceVO> DeviceVOs
        {
            get { return _deviceVOs; }
            set
            {
                _deviceVOs = value;
                // Rebuilds every grid row from the new records, so the value must not be null.
                this.LoadDeviceList(value);
            }
        }

        /// <summary>
        ///页面下拉所选列表size
        /// </summary>
        public List<int> PageSizeList
        {
            get { return _pageSizeList; }
            set
            {
                _pageSizeList = value;
                OnPropertyChanged("PageSizeList");
            }
        }

        /// <summary>
        /// 总页数
        /// </summary>
        public string TotalPage
        {
            get { return _totalPage; }
            set { _totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        /// <summary>
        /// 当前页
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
            // Changing the page here does not repaginate; each command calls GridViewPage itself
            // after setting it.
            set { _currentPage = value; OnPropertyChanged("CurrentPage"); }
        }

        public ObservableCollection<LedgerDeviceVO> DeviceDatas
        {
            get { return _deviceDatas; }
            set
            {
                //全集
                _deviceDatas = value;
                // Paging runs before the change notice, so DevicePageDatas and TotalPage are
                // already updated when DeviceDatas is announced.
                GridViewPage();
                OnPropertyChanged("DeviceDatas");
            }
        }

        /// <summary>
        /// 显示在表格的
        /// </summary>
        public ObservableCollection<LedgerDeviceVO> DevicePageDatas
        {
            get { return _devicePageDatas; }
            set
            {
                _devicePageDatas = value;

                OnPropertyChanged("DevicePageDatas");
            }
        }

        /// <summary>
        /// 选择的设备
        /// </summary>
        public LedgerDeviceVO SelectDevice
        {
            get { return _selectDevice; }
            set { _selectDevice = value; OnPropertyChanged("SelectDevice"); }
        }

        /// <summary>
        /// 设置缺省图标的可视性
        /// </summary>
        public Visibility IconEmptyVisibility
        {
            get { return _iconEmptyVisibility; }
            set { _iconEmptyVisibility = value; OnPropertyChanged("IconEmptyVisibility"); }
        }

        /// <summary>
        /// 是否选中全部
        /// </summary>
        public bool IsCheckAll
        {
            get { return _isCheckAll; }
            set { _isCheckAll = value; OnPropertyChanged("IsCheckAll"); }
        }

        /// <summary>
        /// 删除是否可用
        /// </summary>
        public bool DeleteEnable
        {
            get { return _deleteEnable; }
            set { _deleteEnable = value; OnPropertyChanged("DeleteEnable"); }
        }




        #endregion

        #region 命令

        /// <summary>
        /// 加载命令
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                // Each read of the property builds a new command object.
                return new DelegateCommand((obj) =>
                {
                    _pageSizeList = new List<int>();
                    // Fills the page size choices 10, 20, 30, 40 and 50.
                    for (int i = 1; i < 6; i++)
                    {
                        _pageSizeList.Add(i * 10);
                    }
                    // Goes through the property only to raise the change notice; the field already
                    // holds this list.
                    this.PageSizeList = _pageSizeList;
                    controller.LoadData();
                    // GridViewPage reads DeviceDatas.Count, so DeviceDatas must have been set by
                    // this point.
                    GridViewPage();
                });
            }
        }

        /// <summary>
        /// datagrid头部全选按钮点击事件
        /// </summary>
        public ICommand CheckAllCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // The header checkbox passes its state; any non-bool parameter is ignored.
                    if (obj is bool)
                    {
                        bool isSelect = (bool)obj;
                        foreach (LedgerDeviceVO ledgerDeviceVO in this.DeviceDatas)
                        {
                            ledgerDeviceVO.IsSelect = isSelect;
                        }
                        // A null page collection is replaced by an empty one, so the loop just
                        // does nothing.
                        foreach (var device in _devicePageDatas ?? new ObservableCollection<LedgerDeviceVO>())
                        {
                            device.IsSelect = isSelect;
                        }
                        this.RefreshViewStatus();
                    }
                });
            }
        }

        /// <summary>
        /// 删除操作
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Sends the selected rows from the full set, not just the visible page, so
                    // selections on other pages are deleted too.
                    controller.Delete(DeviceDatas.Where(p => p.IsSelect).ToList());
                });
            }
        }

        /// <summary>
        /// 表格行点击事件
        /// </summary>
        public ICommand GridClickCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // The parameter is a PointID; First throws InvalidOperationException if either
                    // collection has no row with it.
                    var selectDevice = _deviceDatas.First(p => p.PointID == obj.ToString());
                    var pageDevice = _devicePageDatas.First(p => p.PointID == obj.ToString());
                    // The page row carries the checkbox the user just toggled, so its state is
                    // copied to the matching row in the full set.
                    selectDevice.IsSelect = pageDevice.IsSelect;
                    this.RefreshViewStatus();
                });
            }
        }

        /// <summary>
        /// 查看模板属性命令
        /// </summary>
        public ICommand ViewTemplateCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The parameter is the PointID of the row whose template is shown.
                    controller.ViewTemplate(obj.ToString());
                });
            }
        }

        /// <summary>
        /// 行双击打开模板详细属性窗体命令
        /// </summary>
        public ICommand DetailCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Uses the currently selected grid row, so a row must be selected before a
                    // double click reaches here.
                    this.controller.ViewTemplate(this.SelectDevice.PointID);
                });
            }
        }

        /// <summary>
        /// 每页大小改变
        /// </summary>
        public ICommand PageSizeSelectCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The chosen size arrives as text, e.g. "20", and must parse as an int.
                    this.tmpPageSize = int.Parse(obj.ToString());
                    if (maxPageNumber == 0)
                    {
                        maxPageNumber = 1;
                    }
                    // Shows the page count from the previous paging, at least 1; GridViewPage
                    // below recomputes it for the new size and writes TotalPage again.
                    TotalPage = string.Format("{0}" + LanguageUtil.GetLanguageStr("ResPage"), maxPageNumber);
                    // GridViewPage also sets this icon, to Visible or Hidden, so its value
                    // replaces the one set here.
                    IconEmptyVisibility = DeviceDatas.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
                    // Example: 35 rows on page 4 of size 10; switching to 20 gives 2 pages and
                    // CurrentPage is clamped to 2.
                    this.GridViewPage();
                });
            }
        }

        /// <summary>
        /// 到第一页的命令
        /// </summary>
        public ICommand ToFirstPageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // No pages means there is nothing to show, so the command does nothing.
                    if (maxPageNumber > 0)
                    {
                        if (CurrentPage != 1)
                        {
                            CurrentPage = 1;
                            this.GridViewPage();
                        }
                    }
                });
            }

        }

        /// <summary>
        /// 到最后一页的命令
        /// </summary>
        public ICommand ToLastPageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    if (maxPageNumber > 0)
                    {
                        // Only repaginates when not already on the last page.
                        if (CurrentPage < maxPageNumber)
                        {
                            CurrentPage = maxPageNumber;
                            GridViewPage();
                        }
                    }
                });
            }

        }

        /// <summary>
        /// 前一页
        /// </summary>
        public ICommand ToPrePageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Stops at page 1, so the page number never drops below 1 here.
                    if (CurrentPage > 1)
                    {
                        if (maxPageNumber > 0)
                        {
                            CurrentPage--;
                            this.GridViewPage();
                        }
                    }
                });
            }

        }

        /// <summary>
        /// 下一页
        /// </summary>
        public ICommand ToNextPageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Stops at maxPageNumber; with no pages that value is 0 and nothing moves.
                    if (CurrentPage < maxPageNumber)
                    {
                        if (maxPageNumber > 0)
                        {
                            CurrentPage++;
                            this.GridViewPage();
                        }
                    }
                });
            }

        }

        /// <summary>
        /// 到指定页
        /// </summary>
        public ICommand ToCurentPageCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // Checks the page number already in CurrentPage. Example with 4 pages: 7
                    // becomes 4, and 0 or -2 becomes 1.
                    int tmpPage = CurrentPage;
                    if (maxPageNumber > 0)
                    {
                        if (tmpPage > 0 && tmpPage <= maxPageNumber)
                        {
                            GridViewPage();
                        }
                        else
                        {
                            tmpPage = tmpPage > maxPageNumber ? maxPageNumber : 1;
                            CurrentPage = tmpPage;
                            GridViewPage();
                        }
                    }
                    else
                    {
                        // With no pages nothing is paged and the number is reset to 1.
                        tmpPage = 1;
                    }
                    // On the valid path this writes back the same value and only raises the change
                    // notice again.
                    CurrentPage = tmpPage;
                });
            }
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// 按页分表
        /// </summary>
        public void GridViewPage()
        {
            if (this.DeviceDatas.Count > 0)
            {
                // Rounds the division up. Example: 35 rows at 10 per page give 3 + 1 = 4 pages,
                // and 30 rows give exactly 3.
                maxPageNumber = DeviceDatas.Count / tmpPageSize + (DeviceDatas.Count % tmpPageSize == 0 ? 0 : 1);//计算该去最多可以分成几页
                TotalPage = string.Format("{0}" + LanguageUtil.GetLanguageStr("ResPage"), maxPageNumber);
                // Page 0, left by an earlier empty page, goes back to page 1.
                if (CurrentPage == 0 && maxPageNumber >= 0)
                {
                    CurrentPage = 1;
                }
                else if (CurrentPage > maxPageNumber)
                {
                    // Clamps after the rows shrink or the page size grows, so the page number
                    // stays valid.
                    CurrentPage = maxPageNumber;
                }
                // Example: page 4 at size 10 with 35 rows gives start 30 and end 40, which is cut
                // to 35, so rows 30 to 34 are shown.
                int startRecord = (CurrentPage - 1) * tmpPageSize;
                int endRecord = (CurrentPage) * tmpPageSize;
                if (endRecord > DeviceDatas.Count)
                {
                    endRecord = DeviceDatas.Count;
                }
                List<LedgerDeviceVO> lisDevice = new List<LedgerDeviceVO>();
                for (int i = startRecord; ((i < endRecord) && (i < DeviceDatas.Count)); i++)
                {
                    lisDevice.Add(DeviceDatas[i]);
                }
                // An empty slice marks the page as 0, which the next call turns back into 1.
                if (lisDevice.Count <= 0)
                {
                    CurrentPage = 0;
                }
                DevicePageDatas = new ObservableCollection<LedgerDeviceVO>(lisDevice);
                // Hidden keeps the icon's layout space, while PageSizeSelectCommand uses
                // Collapsed.
                IconEmptyVisibility = Visibility.Hidden;
            }
            else
            {
                // With no rows the total shows 0 pages and the grid gets an empty collection;
                // CurrentPage is left as it was.
                maxPageNumber = 0;
                TotalPage = string.Format("{0}" + LanguageUtil.GetLanguageStr("ResPage"), maxPageNumber);
                DevicePageDatas = new ObservableCollection<LedgerDeviceVO>();
                IconEmptyVisibility = Visibility.Visible;
            }
            // Runs after every paging so the select-all and delete flags match the full set.
            this.RefreshViewStatus();
        }

        /// <summary>
        /// Number is the position across all rows, starting at 1, not within a page; every row
        /// starts unselected.
        /// </summary>
        private void LoadDeviceList(List<DeviceVO> deviceVOs)
        {
            ObservableCollection<LedgerDeviceVO> deviceList = new ObservableCollection<LedgerDeviceVO>();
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
                deviceList.Add(ledgerDeviceVO);
            }
            // Assigning through the property triggers GridViewPage and the change notice.
            DeviceDatas = deviceList;
        }

        /// <summary>
        /// 显示编辑模板的窗体
        /// </summary>
        /// <returns>编辑模板后如果模板有改动就返回true，否则返回false</returns>
        public bool ShowEditTemplateForm(PointTemplateController controller)
        {
            // Returns the view's answer: true when the template was changed in the edit form,
            // false otherwise.
            return view.ShowEditTemplateForm(controller);
        }

        /// <summary>
        /// 弹出提示框
        /// </summary>
        public void ShowMessage(string message)
        {
            view.ShowInformation(message);
        }

        private void RefreshViewStatus()
        {
            //设置头部的全选
            if (DeviceDatas.Count > 0 && DeviceDatas.All(p => p.IsSelect))
            {
                this.IsCheckAll = true;
            }
            else
            {
                this.IsCheckAll = false;
            }
            //设置删除是否可用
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
            // Asks through the view's IBaseNotice interface with OK and Cancel; returns true only
            // for OK.
            return ((IBaseNotice)view).ShowQuestion(message, MessageBoxButtonType.OKCancel) == PelriBex.NaviTiR.Base.MessageBoxResult.OK;
        }

        #endregion
    }
}
