/*
 * Drives one device's ledger view. The constructor subscribes to connection-status events, and the
 * ledger reloads when an event lists the view's serial number; Relase drops that subscription.
 * LoadData fetches the ledger for a fixed empty-GUID ledger ID and this device, caches it, and
 * publishes it as a tree. LoadInspectPoint turns the cached ledger's points under the selected
 * tree node into rows, and Filter narrows and renumbers those rows. SysLedger checks point counts
 * against a limit, then opens either a whole-ledger sync or, after the user confirms and picks
 * points, a point-level sync.
 */
using PelriBex.NaviTiR.ViewModel.Device;
using PelriBex.NaviTiR.ViewModel.Device.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.Controller.Utils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Device.Service;
using PelriBex.EventBus;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.VO.Main;
using NORVAVAN.PdmIR.Application.Device;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Ledger;

namespace PelriBex.NaviTiR.Controller.Device
{
    /// <summary>
    /// 设备管理库Controller
    /// </summary>
    public class DeviceLedgerController
    {
        /// <summary>
        /// 设备管理库视图对象
        /// </summary>
        private DeviceLedgerViewModel view;

        /// <summary>
        /// 设备管理库查询服务
        /// </summary>
        private QueryDeviceLedgerService queryDeviceLedgerService = new QueryDeviceLedgerService();

        /// <summary>
        /// Checks whether the device ledger fits under the local point-count limit; its result
        /// decides between a full sync and a partial sync in SysLedger.
        /// </summary>
        private CheckInspectPointCountService checkInspectPointCountService = new CheckInspectPointCountService();

        /// <summary>
        /// Unfiltered rows built by LoadInspectPoint; Filter reads them on every search, so they
        /// stay the source for each new search term.
        /// </summary>
        private List<LedgerDeviceVO> ledgerDeviceVOList;

        /// <summary>
        /// 巡检库服务返回的Data
        /// </summary>
        private InspectionPointInfoDTO inspectionPointInfoDTO;

        /// <summary>
        /// Built once from Guid.Empty in the constructor, and every GetLedger call uses it.
        /// </summary>
        private LedgerID ledgerID;

        /// <summary>
        /// Last ledger returned by LoadData; LoadInspectPoint, SysLedger, the sync helpers and
        /// CreateDevicePointTemplateController all read it, so LoadData must have succeeded before
        /// they run.
        /// </summary>
        private LedgerDTO ledgerDTO;

        /// <summary>
        /// Kept from SysLedger so GetInspectionPointDTOList can read the user's picked point IDs
        /// after the picker closes.
        /// </summary>
        private SelectLedgerDeviceViewModel selectLedgerDeviceViewModel;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="view">视图对象</param>
        public DeviceLedgerController(DeviceLedgerViewModel view)
        {
            this.view = view;
            // The handler stays registered until Relase is called.
            PelriBex.EventBus.EventBus.Current.Subscribe<ConnectStatusChangeDeviceEvent>(LoadChangedDeviceEventHandler);
            this.ledgerID = new LedgerID(Guid.Empty.ToString("N"));    //为了兼容规检的所有Ledger的ID都已Empty.ToString("N")
        }

        public void Relase()
        {
            PelriBex.EventBus.EventBus.Current.Unsubscribe<ConnectStatusChangeDeviceEvent>(LoadChangedDeviceEventHandler);
        }

        private void LoadChangedDeviceEventHandler(ConnectStatusChangeDeviceEvent e)
        {
            // Reloads only when the changed-device list contains this view's serial number, using
            // ordinal string comparison.
            if (e.DeviceList.Exists(a => string.Equals(a.SerialNumber, this.view.SerialNumber)))
            {
                this.LoadData();
            }
        }

        /// <summary>
        /// 装载数据方法
        /// </summary>
        public void LoadData()
        {
            AppServiceResult<LedgerDTO> result = this.queryDeviceLedgerService.GetLedger(this.ledgerID, new DeviceID(this.view.SerialNumber));

            // On failure the sync command is disabled, and the cached ledger and tree keep their
            // previous values.
            if (result.IsSuccess)
            {
                this.ledgerDTO = result.Data;
                // A successful result with null Data leaves the tree untouched.
                if (this.ledgerDTO != null)
                {
                    List<LedgerTreeVO> ledgerTreeVOs = new List<LedgerTreeVO>();

                    // The tree has at most one root, the converted ledger; a null conversion
                    // publishes an empty list.
                    LedgerTreeVO ledgerTreeVO = LedgerHelper.ToLedgerTreeVO(this.ledgerDTO);
                    if (ledgerTreeVO != null)
                    {
                        ledgerTreeVOs.Add(ledgerTreeVO);
                    }

                    view.LegerTreeList = ledgerTreeVOs;          //作业库树形结构
                }
            }
            else
            {
                view.IsEnableSyn = false;

            }
        }

        /// <summary>
        /// 装载巡检点数据
        /// </summary>
        public void LoadInspectPointData()
        {
            // Rebuilding and filtering are queued together on the UI thread, where Filter then
            // assigns the view's row list.
            Execute.OnUIThread(() =>
            {
                LoadInspectPoint();
                Filter();
            });
        }

        /// <summary>
        /// 装载巡检点数据
        /// </summary>
        public void LoadInspectPoint()
        {
            // The list is reset first, so with no cached ledger the rows end up empty instead of
            // stale.
            this.ledgerDeviceVOList = new List<LedgerDeviceVO>();
            List<InspectionPointDTO> pointList = LedgerHelper.SearchInspectionPoint(this.ledgerDTO, view.SelectedTreeNodeTag);

            if (this.ledgerDTO != null)
            {
                // Walks the ledger's full point list and keeps only points that were also found
                // under the selected node, so row order follows the ledger and not the search
                // result.
                foreach (InspectionPointDTO inspectDTO in this.ledgerDTO.InspectionPointList)
                {
                    if (pointList.Exists(a => string.Equals(a.ID, inspectDTO.ID)))
                    {
                        DeviceDTO device = this.ledgerDTO.DeviceList.Find(a => string.Equals(a.ID, inspectDTO.DeviceID));
                        LocationDTO location = this.ledgerDTO.LocationList.Find(a => string.Equals(a.ID, inspectDTO.LocationID));
                        // Points whose location ID is not in the ledger's location list are
                        // skipped.
                        if (location != null)
                        {
                            // Number is the running row count, so the third kept point gets 3;
                            // Filter renumbers the rows later.
                            LedgerDeviceVO model = new LedgerDeviceVO()
                            {
                                Number = this.ledgerDeviceVOList.Count + 1,
                                IsSelect = false,
                                DeviceName = device.Name,
                                LocationName = location.Name,
                                PointName = inspectDTO.GetPointName(),
                                UpdateTime = inspectDTO.UpdateTime,
                                PointID = inspectDTO.ID,

                            };
                            // The template state is cast directly to TemplateStatus; a point
                            // without a template shows NoTemplate.
                            if (inspectDTO.Template != null)
                            {
                                model.TemplateStatus = (TemplateStatus)inspectDTO.Template.State;
                            }
                            else
                            {
                                model.TemplateStatus = TemplateStatus.NoTemplate;
                            }
                            this.ledgerDeviceVOList.Add(model);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// 过滤
        /// </summary>
        public void Filter()
        {
            List<LedgerDeviceVO> list = new List<LedgerDeviceVO>();
            if (this.ledgerDeviceVOList != null)
            {
                // Case-sensitive substring match on location, device or point name; an empty
                // search term keeps every row because Contains on an empty string is true.
                list = this.ledgerDeviceVOList.FindAll(a => a.LocationName.Contains(this.SearchContent) || a.DeviceName.Contains(this.SearchContent) || a.PointName.Contains(this.SearchContent));

                // Rows are renumbered 1..n in filtered order, so kept rows 2 and 5 become 1 and 2;
                // these are the same objects held in ledgerDeviceVOList, so their numbers change
                // there too.
                int index = 1;

                list.ForEach(a =>
                {
                    a.Number = index;
                    index++;
                });
            }

            view.LedgerDeviceVOs = list;

        }

        /// <summary>
        /// Turns null search text into an empty string, so Filter's Contains calls never receive
        /// null.
        /// </summary>
        private string SearchContent
        {
            get
            {
                if (string.IsNullOrEmpty(this.view.SearchContent))
                {
                    return string.Empty;
                }
                return this.view.SearchContent;
            }
        }

        public void SysLedger()
        {
            AppServiceResult<InspectionPointInfoDTO> result = this.checkInspectPointCountService.Check(new LedgerID(this.ledgerDTO.ID), new DeviceID(view.SerialNumber));
            if (result.IsSuccess)
            {
                SynLedger();
            }
            else
            {
                this.inspectionPointInfoDTO = result.Data;

                if (this.inspectionPointInfoDTO!=null)
                {
                    // Room left locally and device points not yet local: with a limit of 100, 70
                    // local points, and 50 device points of which 10 already exist, these are 30
                    // and 40.
                    int localCount = CheckInspectPointCountService.MAXINSPECTPOINTCOUNT - this.inspectionPointInfoDTO.LocalLedger.InspectionPointList.Count;
                    int deviceCount = this.inspectionPointInfoDTO.DeviceLedger.InspectionPointList.Count - this.inspectionPointInfoDTO.LocalExistInspectionPointList.Count;
                    // The {0} and {1} placeholders are filled with plain string Replace, not
                    // string.Format.
                    string warning = LanguageUtil.GetLanguageStr("ResImportWaring").Replace("{0}", localCount.ToString()).Replace("{1}", deviceCount.ToString());
                    // Declining the warning or cancelling the picker ends without any sync.
                    if (view.AskMessage(warning))
                    {
                        this.selectLedgerDeviceViewModel = new SelectLedgerDeviceViewModel(this.inspectionPointInfoDTO);
                        if (view.ShowSelectLedgerDeviceForm(this.selectLedgerDeviceViewModel))
                        {
                            SynSelectLedger();
                        }
                    }
                }
            }
        }

        private void SynLedger()
        {
            // The whole-ledger controller takes a list, which here holds the one ledger under the
            // localized device-store name.
            List<LedgerInfoDTO> list = new List<LedgerInfoDTO>();
            list.Add(new LedgerInfoDTO()
            {
                ID = this.ledgerDTO.ID,
                Name = LanguageUtil.GetLanguageStr("ResDeviceStore")
            });

            // Device details are looked up by the view's serial number at the time of the sync.
            NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO device = DetectDeviceService.GetInstance().GetDevice(new DeviceID(view.SerialNumber));
            SynLedgerToLocalController controller = new SynLedgerToLocalController(list,device);
            view.OpenSynDeviceLedgerForm(controller);
        }
        /// <summary>
        /// Syncs only the chosen points: the ledger info and the IDs from GetInspectionPointDTOList
        /// go to a point-level controller, shown through the same form as a full sync.
        /// </summary>
        private void SynSelectLedger()
        {

            LedgerInfoDTO LedgerInfoDTO = new LedgerInfoDTO();
            LedgerInfoDTO.ID = this.ledgerDTO.ID;
            LedgerInfoDTO.Name = LanguageUtil.GetLanguageStr("ResDeviceStore");
            NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO device = DetectDeviceService.GetInstance().GetDevice(new DeviceID(view.SerialNumber));

            List<InspectionPointDTO> list = GetInspectionPointDTOList();

            List<PointID> pointIDs = new List<PointID>();
            list.ForEach(a =>
            {
                pointIDs.Add(new PointID(a.ID));
            });
            SynLedgerPointToLocalController controller = new SynLedgerPointToLocalController(LedgerInfoDTO, pointIDs, device);
            view.OpenSynDeviceLedgerForm(controller);
        }
        /// <summary>
        /// Picked new points come first, in NewInspectionPointList order, followed by every point
        /// already present locally, picked or not; picking one of three new points with two local
        /// points yields three entries.
        /// </summary>
        private List<InspectionPointDTO> GetInspectionPointDTOList()
        {
            List<string> inspectionPointIDList = this.selectLedgerDeviceViewModel.GetSelectInspectPointIDList();
            List<InspectionPointDTO> inspectionPointDTOList = new List<InspectionPointDTO>();
            this.inspectionPointInfoDTO.NewInspectionPointList.ForEach(a =>
            {
                if (inspectionPointIDList.Exists(b => string.Equals(b, a.ID)))
                {
                    inspectionPointDTOList.Add(a);
                }
            });
            this.inspectionPointInfoDTO.LocalExistInspectionPointList.ForEach(a =>
            {
                inspectionPointDTOList.Add(a);
            });
            return inspectionPointDTOList;
        }

        /// <summary>
        /// Template controller for one point, bound to this device and the cached ledger's ID.
        /// </summary>
        public PointTemplateController CreateDevicePointTemplateController(string pointID)
        {
            return new DevicePointTemplateController(this.view.SerialNumber, this.ledgerDTO.ID, pointID);
        }
    }
}
