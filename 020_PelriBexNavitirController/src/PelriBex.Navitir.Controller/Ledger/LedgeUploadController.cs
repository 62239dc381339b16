/*
 * Builds upload rows from a list of ledger DTOs for a bound view, then uploads each ledger in list
 * order through UploadLedgerService. For each ledger it writes status text, a colour and any
 * failure message into the view row at that ledger's index. BindView must run before LoadData,
 * UpLoad or Cancel, since each reads the view. The uploading flag is shared: UpLoad sets it while
 * looping and skips the remaining ledgers once it is cleared, and Cancel or the cancel-caption
 * branch clears it after the user confirms.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System.Collections.Generic;
using System.Drawing;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class LedgeUploadController
    {
        private ILedgerUpLoadViewModel view;

        /// <summary>
        /// Row numbers in the view are positions in this list, so its order decides which row each
        /// result lands in.
        /// </summary>
        private readonly List<LedgerInfoDTO> ledgerInfos;

        private bool uploading;

        public LedgeUploadController(List<LedgerInfoDTO> ledgerInfos)
        {
            this.ledgerInfos = ledgerInfos;
        }

        public void BindView(ILedgerUpLoadViewModel view)
        {
            this.view = view;
        }

        public void LoadData()
        {
            List<LedgerUpLoadVO> list = new List<LedgerUpLoadVO>();
            // A null list gives the view an empty row list instead of throwing.
            ledgerInfos?.ForEach(delegate (LedgerInfoDTO dto)
            {
                list.Add(new LedgerUpLoadVO
                {
                    ID = dto.ID,
                    Name = dto.Name
                });
            });
            view.LedgerUpLoadVOs = list;
        }

        public void UpLoad()
        {
            // The current button caption picks the action: the upload caption starts a run, and
            // the cancel caption asks whether to stop.
            if (view.BtnText == LanguageUtil.GetLanguageStr("ResUpload"))
            {
                uploading = true;
                view.BtnText = LanguageUtil.GetLanguageStr("ResUpload");
                view.BtnEnable = false;
                foreach (LedgerInfoDTO info in ledgerInfos)
                {
                    if (uploading)
                    {
                        // IndexOf returns the first match, so if the same DTO object appears
                        // twice, both passes write to the first row.
                        int row = ledgerInfos.IndexOf(info);
                        view.SetColumnText(row, LanguageUtil.GetLanguageStr("ResUploading"));
                        // A new service instance is created for every ledger.
                        UploadLedgerService uploadLedgerService = new UploadLedgerService();
                        AppServiceResult appServiceResult = uploadLedgerService.Upload(new LedgerID(info.ID));
                        if (appServiceResult.IsSuccess)
                        {
                            view.SetColumnText(row, LanguageUtil.GetLanguageStr("ResUploadSuccess"));
                            view.SetColumnColor(row, Color.Green);
                        }
                        else
                        {
                            view.SetColumnText(row, LanguageUtil.GetLanguageStr("ResUploadError"));
                            view.SetColumnColor(row, Color.Red);
                            // The service's failure message goes into the row tooltip, next to the
                            // red error text.
                            view.SetColumnTipText(row, appServiceResult.Message);
                        }
                    }
                }
                // The caption, the enabled state and the flag are restored after the loop, whether
                // each upload succeeded or failed.
                view.BtnText = LanguageUtil.GetLanguageStr("ResUpload");
                view.BtnEnable = true;
                uploading = false;
            }
            else if (view.BtnText == LanguageUtil.GetLanguageStr("ResCancelUpload") && view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskCancelUpload")))
            {
                uploading = false;
                view.BtnText = LanguageUtil.GetLanguageStr("ResUpload");
            }
        }

        /// <summary>
        /// Returns true only while an upload runs and the user answers no. A yes answer clears the
        /// flag so the loop skips the remaining ledgers, and it returns false. With no upload
        /// running it also returns false.
        /// </summary>
        public bool Cancel()
        {
            if (uploading)
            {
                if (view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskCancelUploading")))
                {
                    uploading = false;
                    return false;
                }
                return true;
            }
            return false;
        }
    }
}
