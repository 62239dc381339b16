/*
 * Exports local ledgers to devices, running one sync per ledger and device combination. Each sync
 * goes through the SynLedgerToDeviceService singleton. Syn waits for each sync by polling the base
 * completion flag rather than awaiting the service call. The batch ends with SynComplateAll and
 * publishes no LedgerEvent.
 */
using System;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.LanguageUtils;
using DeviceDTO = NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO;

namespace PelriBex.Navitir.Controller.Device
{
    public class SynLedgerToDeviceController : SynDeviceLedgerBaseController
    {
        private SynLedgerToDeviceService synLedgerToDeviceService;

        public SynLedgerToDeviceController(List<LedgerInfoDTO> ledgerInfoDTOs, List<DeviceDTO> deviceDTOs)
        {
            synLedgerToDeviceService = SynLedgerToDeviceService.GetInstance();
            synLedgerVOList = new List<SynDeviceLedgerVO>();
            // Builds the cross product in ledger-major order. For example, 2 ledgers and 3 devices
            // give 6 entries, with the first ledger's three devices first.
            ledgerInfoDTOs.ForEach(ledger =>
            {
                deviceDTOs.ForEach(deviceDTO =>
                {
                    synLedgerVOList.Add(new SynDeviceLedgerVO
                    {
                        ID = ledger.ID,
                        Name = ledger.Name,
                        DeviceSerialNumber = deviceDTO.SerialNumber,
                        DeviceModel = deviceDTO.Model
                    });
                });
            });
        }

        public override void Load()
        {
            view.Title = LanguageUtil.GetLanguageStr("ResExportLedger");
            view.BtnText = LanguageUtil.GetLanguageStr("ResExport");
            view.IsShowDeviceInfo = true;

            view.SynLedgerVOList = synLedgerVOList;
        }

        public override async void Syn()
        {
            foreach (SynDeviceLedgerVO ledgerSite in synLedgerVOList)
            {
                // The service call is not awaited; WaitLedgerComplate polls until OnComplate or
                // OnFailed sets the flag before the loop starts the next pair.
                synLedgerToDeviceService.Syn(new Navitir.Types.LedgerID(ledgerSite.ID), new Navitir.Types.DeviceID(ledgerSite.DeviceSerialNumber), this);
                await WaitLedgerComplate();
            }
        }
        
        /// <summary>
        /// Replaces the base version, keeping the reset and the view notification but skipping the
        /// LedgerEvent Import publish.
        /// </summary>
        public override void SynLedgerComplate()
        {
            if (complateLedgerList.Count == synLedgerVOList.Count)
            {
                complateLedgerList = new List<Navitir.Types.LedgerID>();
                view.SynComplateAll();
            }
        }
    }
}
