using System;
using System.Collections.Generic;
using PelriBex.Navitir.Controller.VO.Device;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Ledger.DTO;

namespace PelriBex.Navitir.Controller.Device
{
    public class SynLedgerPointToLocalController : SynDeviceLedgerBaseController
    {
        private List<Types.PointID> pointIDList;
        private SynDeviceLedgerToLocalService synDeviceLedgerToLocalService = new SynDeviceLedgerToLocalService();

        public SynLedgerPointToLocalController(LedgerInfoDTO ledger, List<Types.PointID> pointIDList, DeviceDTO deviceDTO)
        {
            this.pointIDList = pointIDList;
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
                await synDeviceLedgerToLocalService.Syn(new Types.LedgerID(ledgerSite.ID), pointIDList, new Types.DeviceID(ledgerSite.DeviceSerialNumber), this);
            }
        }
    }
}
