/*
 * Pulls ledgers from devices into local storage for a caller-supplied list of ledger/device pairs,
 * and shows device info in the view. Syn awaits SynDeviceLedgerToLocalService once per entry, so
 * the pairs run one after another in list order.
 */
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Device.Service;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.LanguageUtils;

namespace PelriBex.Navitir.Controller.Device
{
    public class SynDeviceLedgerToLocalController : SynDeviceLedgerBaseController
    {
        private SynDeviceLedgerToLocalService synDeviceLedgerToLocalService = new SynDeviceLedgerToLocalService();

        public SynDeviceLedgerToLocalController(List<SynDeviceLedgerVO> synDeviceLedgerVOs)
        {
            // Kept by reference; the base class compares its count with the completed ledgers to
            // detect the end of the batch.
            synLedgerVOList = synDeviceLedgerVOs;
        }

        public override void Load()
        {
            view.Title = LanguageUtil.GetLanguageStr("ResSyncLedger");
            view.BtnText = LanguageUtil.GetLanguageStr("ResSyn");
            view.IsShowDeviceInfo = true;
            view.SynLedgerVOList = synLedgerVOList;
        }

        public override async void Syn()
        {
            foreach (SynDeviceLedgerVO ledgerSite in synLedgerVOList)
            {
                await synDeviceLedgerToLocalService.Syn(new Navitir.Types.LedgerID(ledgerSite.ID), new Navitir.Types.DeviceID(ledgerSite.DeviceSerialNumber), this);
            }
        }
    }
}
