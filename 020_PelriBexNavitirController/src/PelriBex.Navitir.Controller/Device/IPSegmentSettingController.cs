/*
 * Keeps a view's list of IP segments in step with a config service. Load merges local segments,
 * tagged with a localized remark, and customized segments into display objects for the view.
 * Network address changes trigger a reload, limited by a three-second quiet interval, until
 * Release unsubscribes. Delete, Edit and Add act only on customized segments and reload after
 * success.
 */
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace PelriBex.Navitir.Controller.Device {
    public class IPSegmentSettingController {
        private IIPSegmentSettingViewModel view;
        private WiFiDetectorConfigService wiFiDetectorConfigService;
        /// <summary>
        /// Filled by Load; Delete searches it, so Load must run before Delete.
        /// </summary>
        private List<IPSegmentDTO> customizeIPList;
        /// <summary>
        /// MinValue lets the first address-change event pass the interval check.
        /// </summary>
        private DateTime firstChangeTime = DateTime.MinValue;

        public IPSegmentSettingController(IIPSegmentSettingViewModel view) {
            this.view = view;
            this.wiFiDetectorConfigService = new WiFiDetectorConfigService();
            // The static event holds this instance's handler until Release removes it.
            NetworkChange.NetworkAddressChanged += new NetworkAddressChangedEventHandler(AddressChangedCallback);
        }

        public void Load() {
            List<IPSegmentVO> listIPSegmentVO = new List<IPSegmentVO>();
            var listLocalIPSegment = wiFiDetectorConfigService.QueryLocalIPSegmentList();
            customizeIPList = wiFiDetectorConfigService.QueryCustomizeIPSegmentList();
            // Local segments get the localized remark, which Edit checks to refuse editing them.
            listLocalIPSegment.ForEach(delegate (IPSegmentDTO a) {
                listIPSegmentVO.Add(new IPSegmentVO {
                    ID = a.ID,
                    IPSegment = a.StartIPAddress + "   --   " + a.EndIPAddress,
                    Remark = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceSegment")
                });
            });
            customizeIPList.ForEach(delegate (IPSegmentDTO a) {
                listIPSegmentVO.Add(new IPSegmentVO {
                    ID = a.ID,
                    IPSegment = a.StartIPAddress + "   --   " + a.EndIPAddress,
                });
            });
            view.IPSegmentList = listIPSegmentVO;
        }

        private void AddressChangedCallback(object sender, EventArgs e) {
            if (!CheckChangeEnable()) {
                return;
            }
            Load();
        }

        public void Release() {
            // A new delegate for the same target and method compares equal, so this removes the
            // handler added in the constructor.
            NetworkChange.NetworkAddressChanged -= new NetworkAddressChangedEventHandler(AddressChangedCallback);
        }

        private bool CheckChangeEnable() {
            // Events at 0s, 1s and 5s: the first reloads, the second is skipped and moves the time
            // to 1s, and the third, 4s later, reloads. Events under 3s apart keep resetting the
            // time and never reload.
            if ((DateTime.Now - firstChangeTime).TotalSeconds < 3) {
                firstChangeTime = DateTime.Now;
                return false;
            }
            firstChangeTime = DateTime.Now;
            return true;
        }

        public void Delete() {
            if (view.AskYesORNo(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeleteSure"))) {
                var deleteIPSegmentDTO = customizeIPList.Find(delegate (IPSegmentDTO a) {
                    return string.Equals(a.ID, view.SelectIPSegmentVO.ID);
                });
                if (wiFiDetectorConfigService.Delete(deleteIPSegmentDTO)) {
                    Load();
                }
            }
        }

        public void Edit() {
            if (string.Equals(view.SelectIPSegmentVO.Remark, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceSegment"))) {
                return;
            }
            // Reload only when the form reports success.
            if (view.ShowSettingIPAddForm(new IPSegmentSettingEditController(view.SelectIPSegmentVO.ID))) {
                Load();
            }
        }

        public void Add() {
            if (view.ShowSettingIPAddForm(new IPSegmentSettingAddController())) {
                Load();
            }
        }


    }
}
