/*
 * Drives uploading a fixed list of daily ledger entries. The constructor stores the list, BindView
 * attaches a view, and LoadData hands the list to that view. Upload then sends each entry to the
 * upload service by its site UUID, reports success or failure for each row to the view, and
 * finally publishes a cloud-load daily event. Upload needs a bound view, because it calls the view
 * for every entry.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Controller.ViewModel.Daily;
using NORVAVAN.PdmIR.Application.Daily.Service;
using NORVAVAN.PdmIR.Application;
using PelriBex.EventBus;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Controller.Daily
{
    public class DailyUploadController
    {
        /// <summary>
        /// Set by BindView. LoadData skips its work while this is null, but Upload uses it
        /// unconditionally.
        /// </summary>
        private IDailyUploadViewModel view;
        private List<DailyLedgerVO> voList;
        private readonly UploadLedgerDailyService uploadLedgerDailyService = new UploadLedgerDailyService();

        public DailyUploadController(List<DailyLedgerVO> list)
        {
            voList = list;
        }

        public void BindView(IDailyUploadViewModel view)
        {
            this.view = view;
        }

        public void LoadData()
        {
            if (view != null)
            {
                view.UploadList = voList;
            }
        }

        public void Upload()
        {
            foreach (DailyLedgerVO dailyLedgerVO in voList)
            {
                // The row position tells the view which row to mark. For example, the third entry
                // reports Index 2.
                int index = voList.IndexOf(dailyLedgerVO);
                UploadShowVO uploadShowVO = new UploadShowVO();
                uploadShowVO.Index = index;
                AppServiceResult res = uploadLedgerDailyService.Upload(new LedgerID(dailyLedgerVO.SiteUUID));
                if (res.IsSuccess)
                {
                    view.OnSuccess(uploadShowVO);
                }
                else
                {
                    // Only a failure carries the service's message; a success row has just its
                    // index.
                    uploadShowVO.Message = res.Message;
                    view.OnFailed(uploadShowVO);
                }
            }
            // Published once after the loop, whatever the per-row results, even when the list is
            // empty.
            PelriBex.EventBus.EventBus.Current.Publish(new DailyEvent(DailyEventType.CloudLoad));
        }
    }
}
