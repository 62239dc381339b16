/*
 * Drives a list of ledgers stored in the cloud. LoadData checks the network, and when the cloud
 * status is online it fetches the list, sorts it newest first and then by name, and keeps it in
 * ledgerList. Filter, delete, detail and download all work from that cached list and the view's
 * selection rather than fetching again. Deletes call the cloud service once per ledger, drop each
 * successful one from the cache and then re-filter so the view matches. Detail and download pass
 * matching cached entries to other controllers and open their forms.
 */
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Cloud;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class LedgerCloudController
    {
        private ILedgerCloudViewModel view;

        /// <summary>
        /// Cached cloud ledgers: replaced by LoadData and shrunk by DeleteLedger.
        /// </summary>
        List<LedgerInfoDTO> ledgerList = new List<LedgerInfoDTO>();

        public LedgerCloudController(ILedgerCloudViewModel view)
        {
            this.view = view;
        }
        public void LoadData()
        {
            if (!NetUtil.CheckConnection())
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNetworkUnavailable"));
                return;
            }
            // The cache is reset first, so an offline status or a failed query shows an empty
            // list.
            ledgerList = new List<LedgerInfoDTO>();
            if (CloudStatusService.IsOnline)
            {
                var result = new QueryCloudLedgerService().QueryLedgerInfoList();
                if (result.IsSuccess)
                {
                    ledgerList = result.Data.OrderByDescending(p => p.ModifiedDate).ThenBy(a => a.Name).ToList();
                }
                else
                {
                    view.ShowMessage(result.Message);
                }
            }
            view.LedgerVOs = ToLedgerVO(ledgerList);
            // LoginStatus is updated even when nothing was fetched.
            view.LoginStatus = CloudStatusService.IsOnline;
        }

        /// <summary>
        /// Copies the ID, name, modified date and both point counts of each ledger, keeping the
        /// input order.
        /// </summary>
        private List<LedgerVO> ToLedgerVO(List<LedgerInfoDTO> ledgers)
        {
            var ledgerVOs = new List<LedgerVO>();
            ledgers.ForEach(a =>
            {
                ledgerVOs.Add(new LedgerVO() { ID = a.ID, Name = a.Name, Date = a.ModifiedDate, InspectPointCount = a.InspectPointCount, TemplateInspectPointCount = a.TemplateInspectPointCount });
            });
            return ledgerVOs;
        }

        public void Filter()
        {
            List<LedgerInfoDTO> ledgerList = new List<LedgerInfoDTO>();
            if (!string.IsNullOrEmpty(view.SearchText))
            {
                // The local list shadows the field; this.ledgerList is the cache. The emptiness
                // test uses the untrimmed text, so a search of only spaces trims to "", which
                // every name contains. Contains is case-sensitive.
                ledgerList = this.ledgerList.FindAll(a => a.Name.Contains(view.SearchText.Trim())).OrderByDescending(p => p.ModifiedDate).ThenBy(a => a.Name).ToList();
            }
            else
            {
                // An empty search shows the cache as is, already sorted by LoadData.
                ledgerList = this.ledgerList;
            }
            view.LedgerVOs = ToLedgerVO(ledgerList);
        }

        public void DelLedger()
        {
            if (!Checked())
            {
                return;
            }
            if (view.SelectLedgerVO == null)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNeedSelectSite"));
                return;
            }
            if (!view.AskOKORCancel(LanguageUtil.GetLanguageStr("ResAskDeleteTheCloudLedger").Replace("{0}", view.SelectLedgerVO.Name)))
            {
                return;
            }
            // The view is re-filtered only on success, because a failure has already shown its own
            // message.
            if (DeleteLedger(view.SelectLedgerVO.ID))
            {
                Filter();
            }
        }

        public void DelLedgers()
        {
            if (!Checked())
            {
                return;
            }

            if (!view.AskOKORCancel(LanguageUtil.GetLanguageStr("ResAskDeleteCloudLedger")))
            {
                return;
            }

            // Each checked ledger is deleted on its own. A failure shows a message and the loop
            // moves on, and Filter runs once at the end.
            foreach (var ledger in view.CheckedLedgerVOs)
            {
                this.DeleteLedger(ledger.ID);
            }

            Filter();
        }
        /// <summary>
        /// 检查网络连接是否正常
        /// </summary>
        private bool Checked()
        {
            if (!NetUtil.CheckConnection())
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNetworkUnavailable"));
                return false;
            }

            return true;
        }

        private bool DeleteLedger(string ID)
        {
            var result = new DeleteCloudLedgerService().Delete(new LedgerID(ID));
            if (result.IsSuccess)
            {
                // A successful delete also removes the ledger from the cache, so later filters no
                // longer show it.
                this.ledgerList.Remove(ledgerList.Find(a => a.ID == ID));
               
                return true;
            }
            else
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeleteCloudLedgerError").Replace("{0}",result.Message));
                return false;
            }
        }

        public void Detail()
        {
            // The full cached entry is looked up by the selected row's ID.
            LedgerDetailCloudViewController controller = new LedgerDetailCloudViewController(ledgerList.Find(a => string.Equals(a.ID, view.SelectLedgerVO.ID)));          
            view.ShowAddLedgerForm(controller);
        }

        public void Download()
        {
            // Keeps the cached entries whose ID appears among the checked rows, in cache order;
            // each checked row is cast to LedgerVO.
            LedgerDownloadController controller = new LedgerDownloadController(ledgerList.FindAll(a => view.CheckedLedgerVOs.Find(b => ((LedgerVO)b).ID == a.ID) != null));
            view.ShowLedgerDownLoadForm(controller);
        }

        public void Download2()
        {
            // Uses the same selection as Download, but with a different controller and form.
            DownloadLedgerController controller = new DownloadLedgerController(ledgerList.FindAll(a => view.CheckedLedgerVOs.Find(b => ((LedgerVO)b).ID == a.ID) != null));
            view.OpenSynLedgerResultForm(controller);
        }
    }
}
