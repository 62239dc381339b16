/*
 * Syncs a list of ledgers from one device into local storage. Each constructor stores a view
 * title, defaulting to the localized ResSyncLedger text. It then builds one SynDeviceLedgerVO per
 * ledger through InitData, each carrying the same device serial and model. Syn awaits
 * SynDeviceLedgerToLocalService once per entry in order, with this controller as listener.
 */
using System;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.LanguageUtils;
using DeviceDTO = NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO;

namespace PelriBex.Navitir.Controller.Device
{
    public class SynLedgerToLocalController : SynDeviceLedgerBaseController
    {
        private SynDeviceLedgerToLocalService synDeviceLedgerToLocalService = new SynDeviceLedgerToLocalService();
        private string title;

        public SynLedgerToLocalController(List<LedgerInfoDTO> ledgerInfoDTOs, DeviceDTO deviceDTO)
        {
            title= LanguageUtil.GetLanguageStr("ResSyncLedger");
            InitData(ledgerInfoDTOs, deviceDTO);
        }

        public SynLedgerToLocalController(List<LedgerInfoDTO> ledgerInfoDTOs, DeviceDTO deviceDTO, string title)
        {
            this.title = title;
            InitData(ledgerInfoDTOs, deviceDTO);
        }

        /// <summary>
        /// Replaces synLedgerVOList on each call, which also changes the count the base class
        /// compares completions against.
        /// </summary>
        public void InitData(List<LedgerInfoDTO> ledgerInfoDTOs, DeviceDTO deviceDTO)
        {
            synLedgerVOList = new List<SynDeviceLedgerVO>();
            ledgerInfoDTOs.ForEach(ledger =>
            {
                synLedgerVOList.Add(new SynDeviceLedgerVO
                {
                    ID = ledger.ID,
                    Name = ledger.Name,
                    DeviceSerialNumber = deviceDTO.SerialNumber,
                    DeviceModel = deviceDTO.Model
                });
            });
        }

        public override void Load()
        {    
            view.Title = title;
            view.BtnText = LanguageUtil.GetLanguageStr("ResSyn");
            // Device info is hidden because every entry uses the single device given to the
            // constructor.
            view.IsShowDeviceInfo = false;
            view.SynLedgerVOList = synLedgerVOList;
        }

        public override async void Syn()
        {
            foreach (SynDeviceLedgerVO ledgerSite in synLedgerVOList)
            {
                await synDeviceLedgerToLocalService.Syn(new Navitir.Types.LedgerID(ledgerSite.ID), new Navitir.Types.DeviceID(ledgerSite.DeviceSerialNumber),
                    this);
            }
        }
    }
}
