/*
 * Imports only the given points of one ledger from one device into local storage. The constructor
 * builds a single SynDeviceLedgerVO from the ledger and device DTOs, and Load hides device info.
 * Syn passes the point list to the point-aware overload of SynDeviceLedgerToLocalService.Syn, with
 * this controller as listener.
 */
using System;
using System.Collections.Generic;
using PelriBex.Navitir.Controller.VO.Device;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using DeviceDTO = NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO;

namespace PelriBex.Navitir.Controller.Device
{
    public class SynLedgerPointToLocalController : SynDeviceLedgerBaseController
    {
        /// <summary>
        /// Holds the caller's selection. It is a separate field from the base class's private
        /// pointIDList, which holds the points reported by OnTemplateBegin.
        /// </summary>
        private List<Navitir.Types.PointID> pointIDList;
        private SynDeviceLedgerToLocalService synDeviceLedgerToLocalService = new SynDeviceLedgerToLocalService();

        public SynLedgerPointToLocalController(LedgerInfoDTO ledger, List<Navitir.Types.PointID> pointIDList, DeviceDTO deviceDTO)
        {
            this.pointIDList = pointIDList;
            // Exactly one entry, so the base class signals the end of the batch after this
            // ledger's first completion or failure callback.
            synLedgerVOList = new List<SynDeviceLedgerVO>();
            synLedgerVOList.Add(new SynDeviceLedgerVO
            {
                ID = ledger.ID,
                Name = ledger.Name,
                DeviceSerialNumber = deviceDTO.SerialNumber,
                DeviceModel = deviceDTO.Model
            });
        }

        public override void Load()
        {
            view.Title = LanguageUtil.GetLanguageStr("ResImportFromDevice");
            view.BtnText = LanguageUtil.GetLanguageStr("ResSyn");
            view.IsShowDeviceInfo = false;
            view.SynLedgerVOList = synLedgerVOList;
        }


        public override async void Syn()
        {
            foreach (SynDeviceLedgerVO ledgerSite in synLedgerVOList)
            {
                await synDeviceLedgerToLocalService.Syn(new Navitir.Types.LedgerID(ledgerSite.ID), pointIDList, new Navitir.Types.DeviceID(ledgerSite.DeviceSerialNumber), this);
            }
        }
    }
}
