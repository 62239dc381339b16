/*
 * View model for a dialog that lets the user pick inspection points from a device's ledger to
 * import into the local ledger, within the cap CheckInspectPointCountService.MAXINSPECTPOINTCOUNT.
 * The constructor takes the device and local ledgers from an InspectionPointInfoDTO, and BindView
 * must supply the view before any command runs. LoadCommand builds a tree holding only the new
 * points; choosing a tree node rebuilds the right-hand list, and searching narrows it. Grid clicks
 * and select-all keep selectPointsList, which outlives node switches, in step with row checkboxes.
 * ImportCommand copies the selection into the list that GetSelectInspectPointIDList returns after
 * the dialog closes.
 */
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.Utils;
using PelriBex.NaviTiR.ViewModel.Device.Notice;
using NaviTiR.ViewModel.Device.Model;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.NaviTiR.ViewModel.Overview.Model;
using PelriBex.LanguageUtils;

namespace PelriBex.NaviTiR.ViewModel.Device
{
    public class SelectLedgerDeviceViewModel : BaseViewModel
    {
        /// <summary>
        /// 视图接口
        /// </summary>
        private IDeviceSelectPointNotice viewNotice;

        /// <summary>
        /// 检测点id集合
        /// </summary>
        private List<string> selectInspectPointIDs = new List<string>();

        /// <summary>
        /// 检查点下拉信息
        /// </summary>
        private InspectionPointInfoDTO inspectionPointInfoDTO;
        /// <summary>
        /// 设备台账数据
        /// </summary>
        private LedgerDTO deviceLedgerDTO;

        /// <summary>
        /// 本地台账数据
        /// </summary>
        private LedgerDTO localLedgerDTO;

        /// <summary>
        /// 左侧树 选中的节点
        /// </summary>

        private TreeNodeTag selectedTreeNodeTag;

        /// <summary>
        /// 根据左侧树 筛选右侧的检查点列表
        /// </summary>
        private List<SelectLedgerDeviceModel> ledgerDeviceModelList = new List<SelectLedgerDeviceModel>();

        /// <summary>
        /// 树
        /// </summary>
        private List<TreeNodeModel> treeNodes;

        /// <summary>
        /// 检索内容
        /// </summary>
        private string searchContent;

        /// <summary>
        ///  已选择设备 添加的检查点
        /// </summary>
        private List<string> selectPointsList = new List<string>();

        /// <summary>
        /// 检测点提示信息
        /// </summary>
        private string inspectPointTipContent;


        /// <summary>
        /// The rows currently shown: the subset of ledgerDeviceModelList that passed the search
        /// filter. ImportCommand and select-all work on these rows only.
        /// </summary>
        private List<SelectLedgerDeviceModel> ledgerDeviceModels;

        /// <summary>
        /// 可以添加的检查点大于0 启用确定 
        /// </summary>
        private bool selectEnable;

        /// <summary>
        /// 列表为空默认ICON
        /// </summary>
        private Visibility iconEmptyVisibility;

        /// <summary>
        /// 是否全选
        /// </summary>
        private bool isChecked;


        /// <summary>
        /// Only reads from the DTO here; nothing is loaded until LoadCommand runs.
        /// </summary>
        public SelectLedgerDeviceViewModel(InspectionPointInfoDTO inspectionPointInfoDTO)
        {
            this.inspectionPointInfoDTO = inspectionPointInfoDTO;
            deviceLedgerDTO = inspectionPointInfoDTO.DeviceLedger;
            localLedgerDTO = inspectionPointInfoDTO.LocalLedger;

        }

        /// <summary>
        /// Must be called before LoadCommand or any other command, since they all report through
        /// viewNotice.
        /// </summary>
        public void BindView(IDeviceSelectPointNotice viewNotice)
        {
            this.viewNotice = viewNotice;
        }

        /// <summary>
        /// 获得左侧树选中的节点 用于历史交付关联节点
        /// </summary>
        public TreeNodeTag SelectedTreeNodeTag
        {
            get { return selectedTreeNodeTag; }
        }

        /// <summary>
        /// 台账树
        /// </summary>
        public List<LedgerTreeVO> LegerTreeList
        {
            set
            {
                // The tree is built, expanded from level 0 and published on the UI thread, and
                // only then is the view asked to select the root node.
                Execute.OnUIThread(() =>
                {
                    List<TreeNodeModel> treeNodes = LedgerTreeViewUtil.GetTreeNodeModelList(value);
                    LedgerTreeViewUtil.ExpandedTree(treeNodes, 0);
                    TreeNodes = treeNodes;
                    viewNotice.SelectTreeRoot();
                }, false);
            }
        }

        /// <summary>
        /// 树
        /// </summary>

        public List<TreeNodeModel> TreeNodes
        {
            get { return treeNodes; }
            set
            {
                treeNodes = value;
                OnPropertyChanged("TreeNodes");
            }
        }

        /// <summary>
        /// 搜索条件
        /// </summary>
        public string SearchContent
        {
            get
            {
                // Null becomes empty so that Filter's string.Contains calls match every row
                // instead of being handed null.
                if (string.IsNullOrEmpty(searchContent))
                {
                    return string.Empty;
                }
                return searchContent;
            }
            set
            {
                searchContent = value;
                OnPropertyChanged("SearchContent");
            }
        }


        /// <summary>
        /// 提示 可以选择检查点的文字
        /// </summary>
        public string InspectPointTipContent
        {
            get
            {
                return inspectPointTipContent;
            }
            set
            {
                inspectPointTipContent = value;
                OnPropertyChanged("InspectPointTipContent");
            }
        }

        /// <summary>
        /// 右侧的检查点列表 (根据左侧树进行筛选)
        /// </summary>
        public List<SelectLedgerDeviceModel> LedgerDeviceModels
        {
            get
            {
                return ledgerDeviceModels;
            }
            set
            {
                ledgerDeviceModels = value;
                OnPropertyChanged("LedgerDeviceModels");
            }
        }


        /// <summary>
        /// 可以添加的检查点大于0 启用确定 
        /// </summary>
        public bool SelectEnable
        {
            get
            {
                return selectEnable;
            }
            set
            {
                selectEnable = value;
                OnPropertyChanged("SelectEnable");
            }
        }

        //列表为空默认ICON
        public Visibility IconEmptyVisibility
        {
            get { return iconEmptyVisibility; }
            set
            {
                iconEmptyVisibility = value;
                OnPropertyChanged("IconEmptyVisibility");
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        public bool IsSelectAll
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                OnPropertyChanged("IsSelectAll");
            }
        }

        #region command

        /// <summary>
        /// 窗口初始化
        /// </summary>
        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    // Copies only the header fields of the device ledger; the lists start empty
                    // and are filled with just the points that appear in NewInspectionPointList.
                    LedgerDTO ledgerDTOTreeData = new LedgerDTO()
                    {
                        ID = deviceLedgerDTO.ID,
                        CreateDate = deviceLedgerDTO.CreateDate,
                        Name = deviceLedgerDTO.Name,
                        ModifiedDate = deviceLedgerDTO.ModifiedDate,
                        LocationList = new List<LocationDTO>(),
                        DeviceList = new List<DeviceDTO>(),
                        InspectionPointList = new List<InspectionPointDTO>()
                    };

                    deviceLedgerDTO.InspectionPointList.ForEach(pointDTO =>
                    {
                        // The point object comes from NewInspectionPointList, while its location
                        // and device come from the device ledger; each location and device is
                        // added once by ID, so three points in one location produce one location
                        // entry.
                        if (inspectionPointInfoDTO.NewInspectionPointList.Exists(a => string.Equals(a.ID, pointDTO.ID)))
                        {
                            InspectionPointDTO point = inspectionPointInfoDTO.NewInspectionPointList.Find(a => string.Equals(a.ID, pointDTO.ID));
                            LocationDTO location = deviceLedgerDTO.LocationList.Find(b => string.Equals(b.ID, point.LocationID));
                            DeviceDTO device = deviceLedgerDTO.DeviceList.Find(b => string.Equals(b.ID, point.DeviceID));
                            if (!ledgerDTOTreeData.LocationList.Exists(a => string.Equals(a.ID, location.ID)))
                            {
                                ledgerDTOTreeData.LocationList.Add(location);
                            }

                            if (!ledgerDTOTreeData.DeviceList.Exists(a => string.Equals(a.ID, device.ID)))
                            {
                                ledgerDTOTreeData.DeviceList.Add(device);
                            }
                            ledgerDTOTreeData.InspectionPointList.Add(point);
                        }

                    });

                    List<LedgerTreeVO> ledgerTreeList = new List<LedgerTreeVO>();
                    // The conversion can yield null, in which case the tree is given an empty
                    // list.
                    var localLedgerTree = LedgerHelper.ToLedgerTreeVO(ledgerDTOTreeData);
                    if (localLedgerTree != null)
                    {
                        ledgerTreeList.Add(localLedgerTree);
                    }
                    LegerTreeList = ledgerTreeList;


                    // Evaluated once at load, before anything is selected, so it reflects only the
                    // cap minus the points already local; for example, a cap of 50 with 48 local
                    // points gives 2 and enables the button.
                    if (CanAddCount > 0)
                    {
                        SelectEnable = true;
                    }
                    else
                    {
                        SelectEnable = false;
                    }
                });
            }

        }

        /// <summary>
        /// 左侧树选择后触发
        /// </summary>
        public ICommand SelectedItemChangedCommand
        {
            get
            {
                return new DelegateCommand(SelectedItemChanged);
            }

        }

        /// <summary>
        /// 筛选右侧检查点
        /// </summary>
        public void Filter()
        {
            // This empty list is replaced at once by the FindAll result.
            ledgerDeviceModels = new List<SelectLedgerDeviceModel>();

            // A row matches when the search text occurs in any of its three names; string.Contains
            // is ordinal and case-sensitive, and empty text keeps every row.
            ledgerDeviceModels = ledgerDeviceModelList.FindAll(a => a.LocationName.Contains(SearchContent) ||
                                    a.DeviceName.Contains(SearchContent) ||
                                    a.InspectPointName.Contains(SearchContent));
            // Rows are renumbered 1..n in filtered order, so Number is the display position and is
            // written onto the shared model objects.
            int index = 1;
            ledgerDeviceModels.ForEach(a => a.Number = index++);
            // Assigning through the property raises the change notification that the plain field
            // assignment above does not; the empty icon appears only when no row matches.
            LedgerDeviceModels = ledgerDeviceModels;
            IconEmptyVisibility = ledgerDeviceModels.Count > 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// 搜索后触发命令
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    Filter();
                });
            }

        }

        /// <summary>
        /// 导入
        /// </summary>
        public ICommand ImportCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {

                    // The local ledger is already at the cap and none of the chosen points exist
                    // locally, so nothing could be added: show the limit message with the cap in
                    // place of {0} and stop.
                    if (localLedgerDTO != null && localLedgerDTO.InspectionPointList.Count == CheckInspectPointCountService.MAXINSPECTPOINTCOUNT && inspectionPointInfoDTO.LocalExistInspectionPointList.Count == 0)
                    {
                        string languageStr = LanguageUtil.GetLanguageStr("ResMaxPointImportCount");

                        viewNotice.ShowInformation(languageStr.Replace("{0}", CheckInspectPointCountService.MAXINSPECTPOINTCOUNT.ToString()));
                        return;
                    }

                    // These checks are skipped only when the local ledger is at the cap and some
                    // points already exist locally; in that case the import goes straight through.
                    if (localLedgerDTO == null || localLedgerDTO.InspectionPointList.Count != CheckInspectPointCountService.MAXINSPECTPOINTCOUNT || inspectionPointInfoDTO.LocalExistInspectionPointList.Count == 0)
                    {
                        // With no selection and no locally existing points there is nothing to
                        // import, so the dialog stays open.
                        if (SelectCount == 0 && inspectionPointInfoDTO.LocalExistInspectionPointList.Count == 0)
                        {
                            viewNotice.ShowInformation(LanguageUtil.GetLanguageStr("ResNotSelectDevice"));
                            return;
                        }

                        //点击导入，没有选择检查点，询问是否需要继续导入
                        if (SelectCount == 0)
                        {

                            // OK falls through and imports an empty selection; Cancel leaves the
                            // dialog open.
                            if (viewNotice.ShowQuestion(LanguageUtil.GetLanguageStr("ResNotSelectDeviceImport"), MessageBoxButtonType.OKCancel) == PelriBex.NaviTiR.Base.MessageBoxResult.Cancel)
                            {
                                return;
                            }
                        }

                    }



                    // The result starts from selections made under every tree node, then adds any
                    // checked rows in the current list that are missing, so no ID appears twice.
                    selectInspectPointIDs = new List<string>(selectPointsList);
                    ledgerDeviceModels.ForEach(a =>
                    {
                        if (a.IsSelect && !selectInspectPointIDs.Contains(a.PointID))
                            selectInspectPointIDs.Add(a.PointID);

                    });

                    // The accepted result is set before closing; CancleCommand closes without it,
                    // leaving selectInspectPointIDs as it was.
                    viewNotice.SetDialogResult(true);
                    viewNotice.CloseWindow();

                });
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        public ICommand CancleCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    viewNotice.CloseWindow();
                });
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        public ICommand SelectAllCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {
                    //点击全选 如果选中则超过一定数量不进行选择
                    if (IsSelectAll)
                    {
                        // Only unchecked rows are selected, in list order, and each one uses up
                        // one unit of the remaining budget; with a budget of 3 and 5 unchecked
                        // rows, only the first 3 are checked.
                        int selectAllCount = CanAddCount;
                        for (int i = 0; i < LedgerDeviceModels.Count && selectAllCount > 0; i++)
                        {

                            if (!LedgerDeviceModels[i].IsSelect)
                            {
                                selectAllCount--;
                                LedgerDeviceModels[i].IsSelect = true;
                                selectPointsList.Add(LedgerDeviceModels[i].PointID);
                            }

                        }

                    }
                    else
                    {
                        // Unchecking clears only rows in the current filtered list; points picked
                        // under other tree nodes stay in selectPointsList.
                        LedgerDeviceModels.ForEach(a =>
                        {
                            if (a.IsSelect)
                            {
                                a.IsSelect = false;
                                selectPointsList.Remove(a.PointID);
                            }

                        });
                    }
                    // Refreshes the existing, selected and remaining counts shown to the user.
                    SetTipContent();


                });
            }

        }

        /// <summary>
        /// 选择/反选选中的检查点
        /// </summary>
        public ICommand GridClickCommand
        {
            get
            {
                return new DelegateCommand((obj) =>
                {

                    // The row's IsSelect already holds its new state when this runs, so true means
                    // the user just ticked it.
                    SelectLedgerDeviceModel selectModel = obj as SelectLedgerDeviceModel;
                    if (selectModel.IsSelect)
                    {
                        // For example, with a cap of 50, 45 local points and 5 selected, the sum
                        // 50 reaches the cap, so a sixth tick is refused and unchecked again.
                        if (localLedgerDTO.InspectionPointList.Count + selectPointsList.Count >= CheckInspectPointCountService.MAXINSPECTPOINTCOUNT)
                        {
                            string languageStr = LanguageUtil.GetLanguageStr("ResMaxPointSelectCount");
                            viewNotice.ShowInformation(languageStr.Replace("{0}", CheckInspectPointCountService.MAXINSPECTPOINTCOUNT.ToString()));
                            // The tick is undone on the matching row in the displayed list, found
                            // by PointID, and it is never added to selectPointsList.
                            LedgerDeviceModels.Find(a => string.Equals(a.PointID, selectModel.PointID)).IsSelect = false;
                        }
                        else
                            selectPointsList.Add(selectModel.PointID);
                    }
                    else
                    {
                        selectPointsList.Remove(selectModel.PointID);
                    }

                    SetTipContent();
                });

            }

        }
        #endregion


        private void SetTipContent()
        {
            // The localized template takes {0} for existing points, {1} for selected points and
            // {2} for remaining points.
            string content = LanguageUtil.GetLanguageStr("ResCanSelectPointCount");
            content = content.Replace("{0}", ExistCount.ToString()).
                Replace("{1}", SelectCount.ToString()).
                Replace("{2}", CanAddCount.ToString());
            InspectPointTipContent = content;

        }

        /// <summary>
        /// 已选中数
        /// </summary>
        private int SelectCount
        {
            get
            {
                return selectPointsList.Count;
            }
        }

        /// <summary>
        /// localLedgerDTO 中本来有的检查点
        /// </summary>
        private int ExistCount
        {
            get
            {
                return localLedgerDTO.InspectionPointList.Count;
            }

        }

        /// <summary>
        /// 可以继续添加的检查点数
        /// </summary>
        private int CanAddCount
        {
            get
            {
                // For example, a cap of 50 with 40 local points and 4 selected leaves 6.
                return CheckInspectPointCountService.MAXINSPECTPOINTCOUNT - ExistCount - SelectCount;
            }
        }


        /// <summary>
        /// Filled only by ImportCommand, so it stays empty if the dialog was cancelled before any
        /// import.
        /// </summary>
        public List<string> GetSelectInspectPointIDList()
        {
            return selectInspectPointIDs;
        }

        /// <summary>
        /// 台账树选择后触发
        /// </summary>
        /// <param name="obj"></param>
        private void SelectedItemChanged(Object obj)
        {
            // The select-all checkbox is cleared because it refers to the list that is about to be
            // rebuilt.
            this.IsSelectAll = false;
            TreeNodeModel treeNodeModel = obj as TreeNodeModel;
            if (treeNodeModel == null)
                return;

            // The node found for this NodeID provides the UUID and name of the LedgerTreeVO that
            // becomes the parent in the tag.
            TreeNodeModel sltedNode = LedgerTreeViewUtil.GetLedgerNode(treeNodeModel.NodeID, TreeNodes);

            LedgerTreeVO LedgerTreeVO = new LedgerTreeVO(sltedNode.UUID, sltedNode.Name);
            selectedTreeNodeTag = new TreeNodeTag()
            {
                TreeNode = treeNodeModel.Name,
                Type = LedgerTreeViewUtil.TreeNodeType(treeNodeModel.Type),
                ParentTreeNode = LedgerTreeVO.Name,
                LedgerTreeVO = LedgerTreeVO,
                LedgerTreeItemVO = new LedgerTreeItemVO(treeNodeModel.UUID, treeNodeModel.ID, treeNodeModel.Name, LedgerTreeViewUtil.GetTreeItemType(treeNodeModel.Type), LedgerTreeVO)
            };

            // The points under the chosen node are then matched while walking the whole device
            // ledger, ordered by location Index descending and then device Index descending, so
            // rows follow that order.
            List<InspectionPointDTO> inspectionPointDTOList = LedgerHelper.SearchInspectionPoint(deviceLedgerDTO, selectedTreeNodeTag);
            ledgerDeviceModelList = new List<SelectLedgerDeviceModel>();
            foreach (var pointDTO in deviceLedgerDTO.InspectionPointList.OrderByDescending(p => deviceLedgerDTO.LocationList.First(q => q.ID == p.LocationID).Index).ThenByDescending(p => deviceLedgerDTO.DeviceList.First(q => q.ID == p.DeviceID).Index))
            {
                if (inspectionPointDTOList.Exists(a => string.Equals(a.ID, pointDTO.ID)))
                {
                    // Only points that are also in NewInspectionPointList become rows, which
                    // matches the tree built by LoadCommand.
                    InspectionPointDTO point = inspectionPointInfoDTO.NewInspectionPointList.Find(a => string.Equals(a.ID, pointDTO.ID));
                    if (point != null)
                    {
                        LocationDTO location = deviceLedgerDTO.LocationList.Find(b => string.Equals(b.ID, point.LocationID));
                        DeviceDTO device = deviceLedgerDTO.DeviceList.Find(b => string.Equals(b.ID, point.DeviceID));
                        SelectLedgerDeviceModel model = new SelectLedgerDeviceModel()
                        {
                            Number = ledgerDeviceModelList.Count + 1,
                            PointID = point.ID,
                            LocationName = location.Name,
                            DeviceName = device.Name,
                            DeviceNo = device.DeviceNo,
                            InspectPointName = point.GetPointName(),
                        };

                        // A missing template maps to NoTemplate; otherwise the template's numeric
                        // State is cast directly to TemplateStatus.
                        if (pointDTO.Template == null)
                            model.TemplateStatus = TemplateStatus.NoTemplate;
                        else
                            model.TemplateStatus = (TemplateStatus)pointDTO.Template.State;


                        //左侧树切换节点 右侧数据源发出变化
                        //对发生变化的节点(根据PointID进行判断)把IsSelect设置为true或false 且添加或在右侧选择点之后再切换树 
                        if (selectPointsList.Exists(a => string.Equals(model.PointID, a)))
                        {
                            // Restores the tick from selectPointsList, so a point picked earlier
                            // shows as selected when its node is shown again.
                            model.IsSelect = true;
                        }
                        ledgerDeviceModelList.Add(model);
                    }
                }
            }

            // Applies the current search text to the new rows, which also renumbers them, and then
            // refreshes the tip counts.
            Filter();
            SetTipContent();
        }
    }
}
