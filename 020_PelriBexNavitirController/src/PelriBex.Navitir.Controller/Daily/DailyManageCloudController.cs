/*
 * Lists daily summaries of the ledgers held on the cloud server. LoadData queries the cloud
 * service, keeps the full result in ledgerDailyViewDTOList, turns each entry into a DailyLedgerVO
 * and shows those that pass the site-name search. Once Register subscribes to DailyEvent, a
 * CloudLoad event reloads on a thread-pool thread. Delete, both download paths and the detail
 * controller look up checked or selected sites in that cached list, so they depend on a successful
 * LoadData before they run. Login and Refresh also reload.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Utils;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Controller.ViewModel.Daily;
using PelriBex.EventBus;
using PelriBex.Navitir.Controller.Event;
using NORVAVAN.PdmIR.Application.Cloud;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;

namespace PelriBex.Navitir.Controller.Daily
{
    /// <summary>
    /// 云服务器每日管理
    /// </summary>
    public class DailyManageCloudController
    {
        private IDailyManageCloudViewModel view;
        /// <summary>
        /// Full unfiltered result of the last successful query; the search filter only affects what
        /// is shown.
        /// </summary>
        private List<LedgerDailyViewDTO> ledgerDailyViewDTOList;

        public DailyManageCloudController(IDailyManageCloudViewModel view)
        {
            this.view = view;
        }

        public void Register()
        {
            PelriBex.EventBus.EventBus.Current.Subscribe<DailyEvent>(DailyEventHandler);
        }

        /// <summary>
        /// Unsubscribes the same handler that UnBindView does.
        /// </summary>
        public void Relase()
        {
            PelriBex.EventBus.EventBus.Current.Unsubscribe<DailyEvent>(DailyEventHandler);
        }

        private void DailyEventHandler(DailyEvent taskEvent)
        {
            if (taskEvent.EventType == DailyEventType.CloudLoad)
            {
                // The reload runs off the thread that raised the event, so LoadData touches the
                // view from a pool thread.
                ThreadPool.QueueUserWorkItem(s =>
                {
                    LoadData();
                });
            }
        }

        public void LoadData()
        {
            List<DailyLedgerVO> dailyLedgerVOList = new List<DailyLedgerVO>();
            AppServiceResult<List<LedgerDailyViewDTO>> queryServiceResult = new QueryCloudLedgerDailyService().QueryList();
            if (queryServiceResult.IsSuccess)
            {
                // The result is cached even when no view is bound; only the conversion to rows
                // needs the view.
                this.ledgerDailyViewDTOList = queryServiceResult.Data;
                if (view != null)
                {
                    foreach (LedgerDailyViewDTO ledgerDailyView in this.ledgerDailyViewDTOList)
                    {
                        DailyLedgerVO dailyLedgerVO = new DailyLedgerVO();
                        dailyLedgerVO.SiteName = ledgerDailyView.Ledger.Name;
                        dailyLedgerVO.SiteUUID = ledgerDailyView.Ledger.ID;
                        dailyLedgerVO.AttentionCount = ledgerDailyView.AttentitionCount;
                        dailyLedgerVO.CriticalDefectCount = ledgerDailyView.CriticalDefectCount;
                        dailyLedgerVO.EmergencyDefectCount = ledgerDailyView.EmergencyDefectCount;
                        dailyLedgerVO.GeneralDefectCount = ledgerDailyView.GeneralDefectCount;
                        dailyLedgerVO.NormalCount = ledgerDailyView.NormalCount;
                        dailyLedgerVO.InspectPointCount = ledgerDailyView.InspectPointCount;
                        dailyLedgerVO.TemplateInspectPointCount = ledgerDailyView.TemplateInspectPointCount;
                        if (this.Filter(dailyLedgerVO))
                        {
                            dailyLedgerVOList.Add(dailyLedgerVO);
                        }
                    }
                    this.view.DailyLedgerList = dailyLedgerVOList;
                }
            }
            else
            {
                this.view.ShowErrorMessage(queryServiceResult.Message);
                this.view.DailyLedgerList = new List<DailyLedgerVO>();
            }
            // Set after either branch, so it reflects the service status even when the query
            // failed, and it overrides the value Login sets.
            this.view.LoginState = CloudStatusService.IsOnline;
        }

        /// <summary>
        /// Case-insensitive substring match on the trimmed site name; a blank or whitespace-only
        /// search keeps every site. Example: " sub " matches "North SUB 1".
        /// </summary>
        private bool Filter(DailyLedgerVO dailyLedgerVO)
        {
            string queryText = this.view.SearchContext.Trim();
            if (string.IsNullOrEmpty(queryText))
            {
                return true;
            }
            return dailyLedgerVO.SiteName.Trim().ToLower().Contains(queryText.ToLower());
        }

        public void DelCheckedSite()
        {
            List<LedgerDailyViewDTO> ledgerDailyList = new List<LedgerDailyViewDTO>();
            foreach (DailyLedgerVO item in this.view.SelectCheckCloudSites)
            {
                LedgerDailyViewDTO ledgerDailyViewDTO = ledgerDailyViewDTOList.Find(a => string.Equals(a.Ledger.ID, item.SiteUUID));
                // Only sites that have daily records (TotalCount above zero) are deleted; if no
                // checked site has any, the user is told and nothing is asked.
                if (ledgerDailyViewDTO.TotalCount > 0)
                {
                    ledgerDailyList.Add(ledgerDailyViewDTO);
                }
            }
            if (ledgerDailyList.Count == 0)
            {
                this.view.ShowNotifyMessage(LanguageUtil.GetLanguageStr("ResLedgerDailyNotNeedDelete"));
                return;
            }
            else if (this.view.ShowConfirmDialog(LanguageUtil.GetLanguageStr("ResAskDeleteLedgerDailyData")))
            {
                DeleteCloudLedgerDailyService deleteService = new DeleteCloudLedgerDailyService();
                int successCount = 0;
                foreach (LedgerDailyViewDTO ledgerDaily in ledgerDailyList)
                {
                    AppServiceResult deleteResult = deleteService.Delete(new PelriBex.Navitir.Types.LedgerID(ledgerDaily.Ledger.ID));
                    if (!deleteResult.IsSuccess)
                    {
                        // Each failure is reported on its own, with the ledger name replacing {0}
                        // and the service message replacing {1}, and the loop goes on to the other
                        // sites.
                        this.view.ShowErrorMessage(LanguageUtil.GetLanguageStr("ResAskDeleteTheLedgerDailyData").Replace("{0}", ledgerDaily.Ledger.Name).Replace("{1}", deleteResult.Message));
                    }
                    else
                    {
                        successCount++;
                    }
                }
                // The list is reloaded only if at least one delete succeeded.
                if (successCount > 0)
                {
                    LoadData();
                }
            }
        }

        public void Download()
        {
            if (!NetUtil.CheckConnection())
            {
                if (this.view != null)
                {
                    this.view.ShowNotifyMessage(LanguageUtil.GetLanguageStr("ResNetworkUnavailable"));
                }
                return;
            }
            if (view != null)
            {
                // This local list holds just the checked sites, in check order, and is separate
                // from the cached field of the same name.
                List<LedgerDailyViewDTO> ledgerDailyViewDTOList = new List<LedgerDailyViewDTO>();
                foreach (var item in view.SelectCheckCloudSites)
                {
                    ledgerDailyViewDTOList.Add(this.ledgerDailyViewDTOList.Find(p => string.Equals(p.Ledger.ID, item.SiteUUID)));
                }
                this.view.ShowDownloadForm(new DailyDownloadController(ledgerDailyViewDTOList));
            }


        }
        /// <summary>
        /// 拉取单位以下数据
        /// </summary>
        public void Download2()
        {
            if (!NetUtil.CheckConnection())
            {
                if (this.view != null)
                {
                    this.view.ShowNotifyMessage(LanguageUtil.GetLanguageStr("ResNetworkUnavailable"));
                }
                return;
            }
            if (view != null)
            {
                // Builds the checked-site list the same way as Download, but hands it to a
                // DownloadDailyController shown through ShowSynDailyForm.
                List<LedgerDailyViewDTO> ledgerDailyViewDTOList = new List<LedgerDailyViewDTO>();
                foreach (var item in view.SelectCheckCloudSites)
                {
                    ledgerDailyViewDTOList.Add(this.ledgerDailyViewDTOList.Find(p => string.Equals(p.Ledger.ID, item.SiteUUID)));
                }
                this.view.ShowSynDailyForm(new DownloadDailyController(ledgerDailyViewDTOList));

            }
        }

        public void UnBindView()
        {
            PelriBex.EventBus.EventBus.Current.Unsubscribe<DailyEvent>(DailyEventHandler);
        }

        public void Login()
        {
            // The state and data change only when the login dialog reports success.
            if (this.view.ShowCloudLoginForm())
            {
                view.LoginState = true;
                LoadData();
            }
        }

        public void Refresh()
        {
            LoadData();
        }

        public DailyMainCloudController CreateCloudDailyDetailController()
        {
            string cloudLedgerID = this.view.SelectCloud.SiteUUID;
            // Matches the selected row's SiteUUID with the == operator; if no cached ledger has
            // that ID, the controller is built with null.
            return new DailyMainCloudController(this.ledgerDailyViewDTOList.FirstOrDefault(p => p.Ledger.ID == cloudLedgerID));
        }
    }
}
