/*
 * Lets the user pick ledgers stored locally and copy them to one device, identified by its serial
 * number. LoadData builds the full list, FilterData narrows it by the search text, and
 * UploadToDevice checks that the device is writable before running ImportLedgerData inside the
 * view's wait form. LoadData has to run before FilterData, which reads the list LoadData builds.
 */
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System.Collections.Generic;
using System.Threading;
using DeviceDTO = NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO;

namespace PelriBex.Navitir.Controller.Device {
    public class LedgerUploadController {
        private ILedgerUploadViewModel view;
        private DeviceDTO deviceDTO;
        private List<LedgerSiteUploadVO> listLedgerSite;
        private QueryLocalLedgerService queryLocalLedgerService;
        public LedgerUploadController(DeviceDTO deviceDTO) {
            this.deviceDTO = deviceDTO;
            this.queryLocalLedgerService = new QueryLocalLedgerService();
        }

        public void BindView(ILedgerUploadViewModel view) {
            this.view = view;
        }

        public void LoadData() {
            view.MenuTitle = deviceDTO.SerialNumber;
            listLedgerSite = new List<LedgerSiteUploadVO>();
            var result = queryLocalLedgerService.QueryLedgerInfo();
            // On a failed query or null Data the view still gets an empty list.
            if (result.IsSuccess) {
                result.Data?.ForEach(delegate (LedgerInfoDTO a) {
                    listLedgerSite.Add(new LedgerSiteUploadVO() {
                        ID = a.ID,
                        Name = a.Name
                    });
                });
            }
            view.LedgerSiteUploads = listLedgerSite;
        }

        public void FilterData() {
            var list = listLedgerSite.FindAll(delegate (LedgerSiteUploadVO a) {
                // Contains is a case-sensitive ordinal match, so the search text must match the
                // name's casing.
                return a.Name.Contains(view.SearchText);
            });
            view.LedgerSiteUploads = list;
        }

        public void UploadToDevice() {
            var service = new CheckDeviceService();
            if (!service.CheckDirectoryWritable(new PelriBex.Navitir.Types.DeviceID(deviceDTO.SerialNumber))) {
                view.ShowWarningMessage(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResNotPermissionToWriteDevice"));
                return;
            }
            view.ShowWaitForm(new System.Action(ImportLedgerData), PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResSyningLedger"));
        }

        private void ImportLedgerData() {
            if (view.LedgerSiteUploadChecked == null || view.LedgerSiteUploadChecked.Count <= 0) {
                return;
            }
            List<string> successIDList = new List<string>();
            List<string> failureIDList = new List<string>();
            int i = 0;
            foreach (var item in view.LedgerSiteUploadChecked) {
                // Each checked ledger gets up to three attempts. A failure adds its ID to the
                // failure list once. A success adds it to the success list, removes it from the
                // failure list and ends the loop by setting j to 0.
                int j = 3;
                var flag = true;
                while (j > 0) {
                    if (!UploadLedgerToDevice(item.ID)) {
                        if (!failureIDList.Exists(delegate (string a) {
                            return a == item.ID;
                        })) {
                            failureIDList.Add(item.ID);
                        }
                        j--;
                    } else {
                        successIDList.Add(item.ID);
                        failureIDList.RemoveAll(delegate (string a) {
                            return a == item.ID;
                        });
                        j = 0;
                    }
                }
                // The view is refreshed after every ledger with the cumulative lists, so earlier
                // results stay visible.
                view.RefreshSynStatus(successIDList, failureIDList);
                i++;
                // Waits 10 seconds between ledgers but not after the last one: with three checked
                // there are two pauses, about 20 seconds in all.
                if (view.LedgerSiteUploadChecked.Count > 1 && view.LedgerSiteUploadChecked.Count != i) {
                    Thread.Sleep(10000);
                }
            }

        }

        /// <summary>
        /// A ledger counts as uploaded only when the shared Syn service instance returns a
        /// successful result.
        /// </summary>
        private bool UploadLedgerToDevice(string siteID) {
            var service = SynLedgerToDeviceService.GetInstance();
            AppServiceResult r = service.Syn(new PelriBex.Navitir.Types.LedgerID(siteID), 
                new PelriBex.Navitir.Types.DeviceID(deviceDTO.SerialNumber));
            if (r.IsSuccess) {
                return true;
            }
            return false;
        }
    }
}
