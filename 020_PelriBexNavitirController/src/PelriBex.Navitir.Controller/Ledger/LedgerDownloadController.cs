/*
 * Downloads the ledgers for a fixed list of selected sites one at a time and reports each site's
 * result in its own row of a bound view. The constructor takes the site list, and BindView must
 * come before LoadData, Down or Cancel, since each uses the view without a null check. LoadData
 * fills the rows that Down later addresses by position. A shared downloading flag lets Cancel stop
 * the loop between sites, and when the loop ends a ledger update event is published.
 */
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using System.Collections.Generic;
using System.Drawing;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Utils;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class LedgerDownloadController
    {
        private ILedgerDownLoadViewModel view;

        /// <summary>
        /// Source of both the rows built in LoadData and the download order in Down; row indexes in
        /// the view follow positions in this list.
        /// </summary>
        private List<LedgerInfoDTO> selectCheckSites;

        /// <summary>
        /// True only while Down is looping; Cancel prompts the user only when it is set, and
        /// clearing it makes Down stop before its next site.
        /// </summary>
        private bool downloading = false;

        public LedgerDownloadController(List<LedgerInfoDTO> selectCheckSites)
        {
            this.selectCheckSites = selectCheckSites;
        }

        public void BindView(ILedgerDownLoadViewModel view)
        {
            this.view = view;
        }

        public void LoadData()
        {
            var list = new List<LedgerDownLoadVO>();
            // A null list leaves the view with an empty row list instead of failing.
            selectCheckSites?.ForEach(a =>
            {
                list.Add(new LedgerDownLoadVO
                {
                    ID=a.ID,
                    Name=a.Name
                });
            });
            view.LedgerDownLoadVOs = list;
        }

        public void Down()
        {
            if (!NetUtil.CheckConnection())
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNetworkUnavailable"));
                return;
            }
            if (selectCheckSites == null)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNeedSelectionSite"));
                return;
            }
            downloading = true;
            foreach (var a in selectCheckSites)
            {
                // Checked before each site, so a cancel takes effect after the site in progress
                // finishes, not during its download.
                if (!downloading)
                {
                    break;
                }
                var idIndex = selectCheckSites.IndexOf(a);
                view.SetColumnText(idIndex, LanguageUtil.GetLanguageStr("ResDownloading"));
                var service = new DownloadLedgerService();
                var result = service.Download(new LedgerID(a.ID));
                if (result.IsSuccess)
                {
                    view.SetColumnText(idIndex, LanguageUtil.GetLanguageStr("ResDownloadSuccess"));
                    view.SetColumnColor(idIndex, Color.Green);
                }
                else
                {
                    view.SetColumnText(idIndex, LanguageUtil.GetLanguageStr("ResDownloadError"));
                    view.SetColumnTipText(idIndex, result.Message);
                    view.SetColumnColor(idIndex, Color.Red);
                }
            }
            // Published whether the loop finished, stopped early or had failures, so listeners
            // refresh after any attempt.
            PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Update));
            downloading = false;
        }

        public void Cancel()
        {
            if (this.downloading)
            {
                if (this.view.AskOKORCancel(LanguageUtil.GetLanguageStr("ResAskStopDownloadLedger")))
                {
                    this.downloading = false;
                }
            }
        }
    }
}
