/*
 * Drives a screen listing ledgers stored locally. It loads them from a local query service, maps
 * them to view objects on the view model, and acts on the selected or checked items: filter, add,
 * edit, delete, upload, export and QR-code generation. The cached ledgerList is the shared state.
 * LoadData replaces it, Filter and the Create...Controller methods read it, and DeleteSite removes
 * entries from it, so LoadData must run before the others. Register makes every LedgerEvent reload
 * the list on a background task, and Relase removes that subscription.
 */
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Cloud;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Application.Task.Service;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class LedgerLocalController
    {
        private ILedgerLocalViewModel view;

        /// <summary>
        /// Cache of the last loaded ledgers; view objects are matched back to it by ID, so it must
        /// stay in step with what the view shows.
        /// </summary>
        private List<LedgerInfoDTO> ledgerList;

        private QueryLocalLedgerService queryLocalLedgerService;

        private DeleteLocalLedgerService deleteLocalLedgerService;

        private QueryLocalTaskService queryLocalTaskService = new QueryLocalTaskService();

        /// <summary>
        /// Set by ExportQRCode for Sys to read, because the callback given to ShowSynForm receives
        /// only a TaskProcess.
        /// </summary>
        private string exportDirectory;

        public LedgerLocalController(ILedgerLocalViewModel view)
        {
            this.view = view;
            queryLocalLedgerService = new QueryLocalLedgerService();
            deleteLocalLedgerService = new DeleteLocalLedgerService();
        }

        public void Register()
        {
            // Call Relase with the same handler to stop reloads on ledger events.
            EventBusExtension.Subscribe<LedgerEvent>(PelriBex.EventBus.EventBus.Current, LedgerEventHandler);
        }

        public void Relase()
        {
            EventBusExtension.Unsubscribe<LedgerEvent>(PelriBex.EventBus.EventBus.Current, LedgerEventHandler);
        }

        private void LedgerEventHandler(LedgerEvent ledgerEvent)
        {
            // LoadData runs on a thread-pool task, so view.LedgerVOs is assigned off the caller's
            // thread.
            System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(LoadData);
            task.Start();
        }

        public void LoadData()
        {
            // Starting empty means a failed query leaves the view with no ledgers instead of stale
            // ones.
            ledgerList = new List<LedgerInfoDTO>();
            AppServiceResult<List<LedgerInfoDTO>> appServiceResult = queryLocalLedgerService.QueryLedgerInfo();
            if (appServiceResult.IsSuccess)
            {
                ledgerList = appServiceResult.Data;
            }
            view.LedgerVOs = ToLedgerVO(ledgerList);
        }

        private List<LedgerVO> ToLedgerVO(List<LedgerInfoDTO> ledgers)
        {
            List<LedgerVO> list = new List<LedgerVO>();
            ledgers.ForEach(delegate (LedgerInfoDTO dto)
            {
                list.Add(new LedgerVO
                {
                    ID = dto.ID,
                    Name = dto.Name,
                    Date = dto.ModifiedDate,
                    InspectPointCount = dto.InspectPointCount,
                    TemplateInspectPointCount = dto.TemplateInspectPointCount
                });
            });
            return list;
        }

        public void Add()
        {
            LedgerDetailAddController ledgerDetailAddController = new LedgerDetailAddController();
            SiteAddController paramEditController = new SiteAddController(ledgerDetailAddController);
            // The ledger form opens only if the site form returned true, because &&
            // short-circuits. Both forms share ledgerDetailAddController, and the list reloads
            // only when both succeed.
            if (view.ShowAddSiteForm(paramEditController) && view.ShowAddLedgerForm(ledgerDetailAddController))
            {
                LoadData();
            }
        }

        public void Edit()
        {
            // The DTO to edit is looked up in the cache by the selected view object's ID.
            LedgerInfoDTO ledgerDTO = ledgerList.Find((LedgerInfoDTO dto) => dto.ID == view.SelectLedgerVO.ID);
            LedgerDetailEditController ledgerDetailEditController = new LedgerDetailEditController(ledgerDTO);
            if (view.ShowAddLedgerForm(ledgerDetailEditController))
            {
                LoadData();
            }
        }

        public void Upload()
        {
            bool flag = true;
            if (!CloudStatusService.IsOnline)
            {
                // When offline, declining the prompt sets flag to false; accepting makes flag the
                // result of the login form.
                flag = ((!view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskLoginCloudService"))) ? false : view.ShowCloudLoginForm());
            }
            if (flag)
            {
                // Only cached ledgers whose ID appears among the checked view objects are passed
                // on.
                LedgeUploadController paramEditController = new LedgeUploadController(ledgerList.FindAll((LedgerInfoDTO info) => view.CheckedLedgerVOs.Find((LedgerVO vo) => vo.ID == info.ID) != null));
                view.ShowLedgerUploadForm(paramEditController);
            }
        }

        public void Upload2()
        {
            bool flag = true;
            if (!CloudStatusService.IsOnline)
            {
                flag = ((!view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskLoginCloudService"))) ? false : view.ShowCloudLoginForm());
            }
            if (flag)
            {
                // Uses the same login gate as Upload but opens the sync result form with an
                // UploadLedgerController.
                view.ShowSynLedgerResultForm(CreateSynLedgerToCloudResultController());
            }
        }

        public void Filter()
        {
            List<LedgerInfoDTO> list = new List<LedgerInfoDTO>();
            // Matching is a case-sensitive substring test on Name with trimmed text. A search of "
            // Bay" matches "Bay 3" but not "bay 3", and whitespace-only text trims to "", which
            // matches every name.
            if (!string.IsNullOrEmpty(view.SearchText))
            {
                list = ledgerList.FindAll((LedgerInfoDTO dto) => dto.Name.Contains(view.SearchText.Trim()));
            }
            else
            {
                list = ledgerList;
            }
            view.LedgerVOs = ToLedgerVO(list);
        }

        public void DeleteLedger()
        {
            // "{0}" in the localized prompt is replaced with the selected ledger's name.
            if (!view.AskOKORCancel(LanguageUtil.GetLanguageStr("ResAskDeleteTheLedger").Replace("{0}", view.SelectLedgerVO.Name)))
            {
                return;
            }
            if (DeleteSite(view.SelectLedgerVO.ID))
            {
                // Any registered handler reloads from the service in the background, while Filter
                // refreshes at once from the already-trimmed cache.
                PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Delete));
                Filter();
            }
        }

        public void Delete()
        {
            // The stronger warning is chosen when any checked ledger has local task data.
            if (HaveTaskData())
            {
                if (!view.AskOKORCancel(LanguageUtil.GetLanguageStr("ResAskDeleteLedgerTaskData")))
                {
                    return;
                }
            }
            else if (!view.AskOKORCancel(LanguageUtil.GetLanguageStr("ResAskDeleteLedger")))
            {
                return;
            }
            // Each checked ledger is deleted on its own. A failure shows its message but the loop
            // goes on, and the event is published either way.
            foreach (LedgerVO checkedLedgerVO in view.CheckedLedgerVOs)
            {
                DeleteSite(checkedLedgerVO.ID);
            }
            PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Delete));
            Filter();
        }

        private bool DeleteSite(string ledgerId)
        {
            // The cache entry is removed only after the service reports success, so a failed
            // delete keeps the ledger listed.
            LedgerInfoDTO dto = ledgerList.Find((LedgerInfoDTO l) => l.ID == ledgerId);
            AppServiceResult appServiceResult = deleteLocalLedgerService.Delete(new DeleteLedgerRequest(dto.ID));
            if (appServiceResult.IsSuccess)
            {
                ledgerList.Remove(dto);
                return true;
            }
            view.ShowMessage(appServiceResult.Message);
            return false;
        }

        private bool HaveTaskData()
        {
            // A failed task query counts as no task data, so the plainer confirmation is shown.
            AppServiceResult<List<NORVAVAN.PdmIR.Application.Task.DTO.TaskDTO>> appServiceResult = queryLocalTaskService.QueryTask();
            if (appServiceResult.IsSuccess)
            {
                foreach (LedgerVO ledgerVO in view.CheckedLedgerVOs)
                {
                    if (appServiceResult.Data.Any((NORVAVAN.PdmIR.Application.Task.DTO.TaskDTO dto) => dto.LedgerID == ledgerVO.ID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public void ExportQRCode(string exportDir)
        {
            // Writability is checked before any work; "{0}" in the message becomes the folder
            // path.
            if (DirectoryUtil.IsWritable(exportDir) == false)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNoWritePermission").Replace("{0}", exportDir));
                return;
            }
            TaskProcess taskProcess = new TaskProcess(new Progress<ProgressInfo>());
            exportDirectory = exportDir;
            // exportDirectory is assigned first because Sys, run through ShowSynForm with
            // taskProcess, reads it.
            view.ShowSynForm(Sys, taskProcess, LanguageUtil.GetLanguageStr("ResSynchronizing"));
            if (view.AskYesORNo(LanguageUtil.GetLanguageStr("ResExportQRCode")))
            {
                // Starting a process on a directory path opens that folder in the shell.
                Process.Start(exportDir);
            }
        }

        public LedgerExportController CreateLedgerExportController()
        {
            // Uses the same checked-ID filter as Upload, so only cached ledgers that are checked
            // are exported.
            List<LedgerInfoDTO> ledgerDTOs = ledgerList.FindAll((LedgerInfoDTO info) => view.CheckedLedgerVOs.Find((LedgerVO vo) => vo.ID == info.ID) != null);
            return new LedgerExportController(ledgerDTOs);
        }

        public DeviceManagerImportController CreateDeviceManagerImportController()
        {
            List<LedgerInfoDTO> ledgerList = this.ledgerList.FindAll((LedgerInfoDTO info) => view.CheckedLedgerVOs.Find((LedgerVO vo) => vo.ID == info.ID) != null);
            return new DeviceManagerImportController(ledgerList);
        }

        public UploadLedgerController CreateSynLedgerToCloudResultController()
        {
            List<LedgerInfoDTO> ledgerDTOs = ledgerList.FindAll((LedgerInfoDTO info) => view.CheckedLedgerVOs.Find((LedgerVO vo) => vo.ID == info.ID) != null);
            return new UploadLedgerController(ledgerDTOs);
        }

        /// <summary>
        /// Issues one QR-code request per checked ledger into exportDirectory, all reporting
        /// through the same TaskProcess.
        /// </summary>
        private void Sys(TaskProcess taskProcess)
        {
            foreach (LedgerVO checkedLedgerVO in view.CheckedLedgerVOs)
            {
                GenerateQRCodeService.GetInstance().Generate(new GenerateQRCodeRequest(checkedLedgerVO.ID, exportDirectory), taskProcess);
            }
        }
    }
}
