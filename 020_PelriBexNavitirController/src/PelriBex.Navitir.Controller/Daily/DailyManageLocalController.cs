/*
 * Lists the locally stored daily records grouped by ledger and lets the user delete, filter,
 * upload or open them. LoadData asks the local query service for one DTO per ledger, caches that
 * list, and maps each entry to a DailyLedgerVO for the view. Delete, Search and
 * CreateDailyMainController work on those cached lists, so LoadData must run before they are
 * called. Register and Relase add and remove a LedgerEvent subscription that reloads the list
 * after ledger imports or updates. Both upload paths first require the cloud service to be online,
 * offering a login if it is not.
 */
using System.Collections.Generic;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Controller.Daily;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Cloud;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;

namespace PelriBex.Navitir.Controller.Daily
{
    public class DailyManageLocalController : DailyManageBaseController
    {
        /// <summary>
        /// Display rows built by the last LoadData; Search filters this list without changing it.
        /// </summary>
        private List<DailyLedgerVO> listDailyLedger;
        private QueryLocalLedgerDailyService queryLocalLedgerDialyService;
        /// <summary>
        /// DTOs from the last LoadData, kept so later calls can look up a ledger's record totals
        /// and full view by its ID.
        /// </summary>
        private List<LedgerDailyViewDTO> ledgerDailyViewDTOList;

        public DailyManageLocalController()
        {
            queryLocalLedgerDialyService = new QueryLocalLedgerDailyService();
        }

        /// <summary>
        /// Must be paired with Relase, since the event bus keeps the handler delegate and keeps
        /// calling this controller until it is unsubscribed.
        /// </summary>
        public void Register()
        {
            // 订阅事件
            PelriBex.EventBus.EventBus.Current.Subscribe<LedgerEvent>(DeviceDetectEventHandler);
        }

        public void Relase()
        {
            PelriBex.EventBus.EventBus.Current.Unsubscribe<LedgerEvent>(DeviceDetectEventHandler);
        }

        /// <summary>
        /// Reloads only for Import and Update ledger events; any other LedgerEventType leaves the
        /// list as it is.
        /// </summary>
        private void DeviceDetectEventHandler(LedgerEvent e)
        {
            if (e.EventType == LedgerEventType.Import
                || e.EventType == LedgerEventType.Update)
            {
                LoadData();
            }
        }

        /// <summary>
        /// Replaces both cached lists on each call, copying the ledger ID and name plus the
        /// attention, defect, normal and inspect-point counts into each row.
        /// </summary>
        public override void LoadData()
        {
            ledgerDailyViewDTOList = queryLocalLedgerDialyService.QueryList();
            listDailyLedger = new List<DailyLedgerVO>();
            ledgerDailyViewDTOList.ForEach(ledgerDialyViewDTO =>
            {
                DailyLedgerVO dailyLedgerVO = new DailyLedgerVO();
                dailyLedgerVO.SiteUUID = ledgerDialyViewDTO.Ledger.ID;
                dailyLedgerVO.SiteName = ledgerDialyViewDTO.Ledger.Name;
                dailyLedgerVO.AttentionCount = ledgerDialyViewDTO.AttentitionCount;
                dailyLedgerVO.CriticalDefectCount = ledgerDialyViewDTO.CriticalDefectCount;
                dailyLedgerVO.EmergencyDefectCount = ledgerDialyViewDTO.EmergencyDefectCount;
                dailyLedgerVO.GeneralDefectCount = ledgerDialyViewDTO.GeneralDefectCount;
                dailyLedgerVO.NormalCount = ledgerDialyViewDTO.NormalCount;
                dailyLedgerVO.InspectPointCount = ledgerDialyViewDTO.InspectPointCount;
                dailyLedgerVO.TemplateInspectPointCount = ledgerDialyViewDTO.TemplateInspectPointCount;
                listDailyLedger.Add(dailyLedgerVO);
            });
            view.DailyLedgerList = listDailyLedger;
        }


        /// <summary>
        /// List.Find returns null when no cached DTO matches siteUUID. A ledger whose TotalCount is
        /// zero gets an information message instead of a confirmation prompt.
        /// </summary>
        public override void Delete(string siteUUID)
        {
            LedgerDailyViewDTO ledgerDailyViewDTO = ledgerDailyViewDTOList.Find(a => string.Equals(a.Ledger.ID, siteUUID));
            if (ledgerDailyViewDTO.TotalCount == 0)
            {
                view.ShowInformation(LanguageUtil.GetLanguageStr("ResNotDailyData").Replace("{0}", ledgerDailyViewDTO.Ledger.Name));
                return;
            }
            if (view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskDeleteTheLedgerDailyData").Replace("{0}", ledgerDailyViewDTO.Ledger.Name)))
            {
                AppServiceResult appServiceResult = new DeleteLocalLedgerDailyService().Delete(new LedgerID(siteUUID));
                if (appServiceResult.IsSuccess)
                {
                    // The list is reloaded only when the delete succeeds; on failure the service
                    // message is shown and the rows stay as they were.
                    LoadData();
                }
                else
                {
                    view.ShowInformation(appServiceResult.Message);
                }
            }
        }

        /// <summary>
        /// Batch delete: the confirmation is shown only if at least one selected ledger has
        /// records. For example, with three selected ledgers whose totals are 0, 4 and 0, one
        /// qualifies and the prompt appears.
        /// </summary>
        public void Delete()
        {
            List<LedgerDailyViewDTO> ledgerWithDaily = new List<LedgerDailyViewDTO>();
            foreach (DailyLedgerVO item in view.SelectDailyLedgerList)
            {
                LedgerDailyViewDTO ledgerDailyViewDTO = ledgerDailyViewDTOList.Find(a => string.Equals(a.Ledger.ID, item.SiteUUID));
                if (ledgerDailyViewDTO.TotalCount > 0)
                {
                    ledgerWithDaily.Add(ledgerDailyViewDTO);
                }
            }
            if (ledgerWithDaily.Count == 0)
            {
                view.ShowInformation(LanguageUtil.GetLanguageStr("ResLedgerDailyNotNeedDelete"));
                return;
            }
            if (view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskDeleteLedgerDailyData")))
            {
                // The delete runs for every selected row, not only the ones gathered above, and
                // each service result is ignored.
                view.SelectDailyLedgerList.ForEach(a => { new DeleteLocalLedgerDailyService().Delete(new LedgerID(a.SiteUUID)); });
                LoadData();
                // Other listeners learn of the deletion through the published DailyEvent; the
                // single-ledger Delete does not publish it.
                PelriBex.EventBus.EventBus.Current.Publish(new DailyEvent(DailyEventType.Delete));
            }
        }

        /// <summary>
        /// string.Contains matches by ordinal comparison, so the filter is case-sensitive.
        /// </summary>
        public void Search()
        {
            view.DailyLedgerList = listDailyLedger.FindAll(a => a.SiteName.Contains(view.SearchContext));
        }

        public void Upload()
        {
            if (view != null)
            {
                // When offline, the upload stops if the user declines the prompt or the login form
                // returns false.
                if (!CloudStatusService.IsOnline)
                {
                    if (!view.ShowUnLoginNotify())
                    {
                        return;
                    }
                    else if (!view.ShowLoginForm())
                    {
                        return;
                    }
                }
                if (view.SelectDailyLedgerList == null || view.SelectDailyLedgerList.Count <= 0)
                {
                    return;
                }
                if (view.SelectDailyLedgerList.Count > 0)
                {
                    // Hands the selected display rows straight to the upload form's controller.
                    view.ShowUploadForm(new DailyUploadController(view.SelectDailyLedgerList));
                }
            }
        }


        public void Upload2()
        {
            if (view != null)
            {
                if (!CloudStatusService.IsOnline)
                {
                    if (!view.ShowUnLoginNotify())
                    {
                        return;
                    }
                    else if (!view.ShowLoginForm())
                    {
                        return;
                    }
                }
                if (view.SelectDailyLedgerList == null || view.SelectDailyLedgerList.Count <= 0)
                {
                    return;
                }
                if (view.SelectDailyLedgerList.Count > 0)
                {
                    List<LedgerDailyViewDTO> ledgerList = new List<LedgerDailyViewDTO>();
                    foreach (DailyLedgerVO item in view.SelectDailyLedgerList)
                    {
                        // Unlike Upload, each ledger's view is fetched again from the query
                        // service by ID instead of taken from the cached list.
                        LedgerDailyViewDTO ledgerDailyViewDTO = queryLocalLedgerDialyService.GetLedgerDailyView(new LedgerID(item.SiteUUID));
                        ledgerList.Add(ledgerDailyViewDTO);
                    }
                    view.ShowSynDailyForm(new UploadDailyController(ledgerList));
                }
            }
        }

        public DailyMainLocalController CreateDailyMainController()
        {
            // The lookup uses the view's current selection against the cached DTOs, so it yields
            // null if that ledger is absent from the last LoadData.
            LedgerDailyViewDTO ledgerDailyViewDTO = ledgerDailyViewDTOList.Find(a => string.Equals(a.Ledger.ID, view.SelectDaily.SiteUUID));
            DailyMainLocalController ctrl = new DailyMainLocalController(ledgerDailyViewDTO);
            return ctrl;
        }
    }
}
