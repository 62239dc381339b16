/*
 * Lists ledgers for daily download and downloads each in turn. The constructor takes the ledgers,
 * and LoadData turns them into rows of ID, name and zero-based row index. Download then reports
 * success or failure per ledger to the bound view by that same position, and finally publishes a
 * single ledger Update event.
 */
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.VO.Daily;
using PelriBex.Navitir.Controller.ViewModel.Daily;
using PelriBex.Navitir.Types;
using PelriBex.EventBus;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Daily.Service;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.Daily
{
    public class DailyDownloadController
    {
        IDailyDownloadViewModel view;
        /// <summary>
        /// Source ledgers; their order fixes the row index reported back to the view.
        /// </summary>
        List<LedgerDailyViewDTO> downloadList;

        public DailyDownloadController(List<LedgerDailyViewDTO> downloadList)
        {
            this.downloadList = downloadList;
        }

        public void BindView(IDailyDownloadViewModel view)
        {
            this.view = view;
        }

        public void LoadData()
        {
            if (view != null)
            {
                List<DownloadDailyVO> downloadList = new List<DownloadDailyVO>();
                int i = 0;
                foreach (var item in this.downloadList)
                {
                    DownloadDailyVO downloadDailyVO = new DownloadDailyVO();
                    downloadDailyVO.ID = item.Ledger.ID;
                    downloadDailyVO.LedgerName = item.Ledger.Name;
                    // Row indexes start at 0 and follow list order, matching the index that
                    // Download reports.
                    downloadDailyVO.RowIndex = i++;
                    downloadList.Add(downloadDailyVO);
                }
                view.DownloadList = downloadList;
            }
        }

        public void Download()
        {
            foreach (var ledger in downloadList)
            {
                // IndexOf gives the position of the ledger in the list, which is the same value
                // LoadData assigned as RowIndex.
                int index = downloadList.IndexOf(ledger);
                DownloadShowVO downloadShowVO = new DownloadShowVO();
                downloadShowVO.Index = index;
                // A ledger with no daily records is reported as successful without calling the
                // download service.
                if (ledger.TotalCount == 0)
                {
                    view.OnSuccess(downloadShowVO);
                }
                else
                {
                    AppServiceResult appServiceResult = new DownloadLedgerDailyService().Download(new LedgerID(ledger.Ledger.ID));
                    if (appServiceResult.IsSuccess)
                    {
                        if (view != null)
                        {
                            view.OnSuccess(downloadShowVO);
                        }
                    }
                    else
                    {
                        if (view != null)
                        {
                            // The service's failure message is passed to the view together with
                            // the row index.
                            downloadShowVO.Message = appServiceResult.Message;
                            view.OnFailed(downloadShowVO);
                        }
                    }
                }
            }
            // Published once after the loop, whatever the individual results were.
            Event.LedgerEvent import = new LedgerEvent(LedgerEventType.Update);
            PelriBex.EventBus.EventBus.Current.Publish<LedgerEvent>(import);
        }

    }
}
