/*
 * Syncs ledgers and their inspection records from devices to local storage for a list of entries,
 * showing device info in the view. Each ledger is synced first, and its inspection records are
 * synced only when that ledger step succeeded by the base class rule.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using NORVAVAN.PdmIR.Application.Device.Service;
using System.Collections.Generic;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Controller.Device
{
    public class SynDeviceDailyToLocalController : SynDeviceDailyBaseController
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="synDeviceDailyVOs">设备台账同步到本地界面ViewModel列表</param>
        public SynDeviceDailyToLocalController(List<SynDeviceDailyVO> synDeviceDailyVOs)
        {
            this.synDailyVOList = synDeviceDailyVOs;
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        public override void Load()
        {
            // The title is fixed to the inspection-sync text; no constructor takes a title.
            view.Title = LanguageUtil.GetLanguageStr("ResSynDailyFromDevice");
            view.BtnText = LanguageUtil.GetLanguageStr("ResSyn");
            // Device details are shown for each entry in the list.
            view.IsShowDeviceInfo = true;
            view.SynDeviceDailyVOList = this.synDailyVOList;
        }
        /// <summary>
        /// 同步的是全部巡检
        /// </summary>
        private SynDeviceDailyToLocalService synDeviceDailyToLocalService = new SynDeviceDailyToLocalService();
        /// <summary>
        /// 同步台账
        /// </summary>
        private SynDeviceLedgerToLocalService synDeviceLedgerToLocalService = new SynDeviceLedgerToLocalService();
        /// <summary>
        /// 同步任务
        /// </summary>
        public override async void Syn()
        {
            foreach (var synDevice in this.synDailyVOList)
            {
                LedgerID ledgerID = new LedgerID(synDevice.ID);
                DeviceID deviceID = new DeviceID(synDevice.DeviceSerialNumber);
                // The base class callbacks collect this ledger's template results and add it to
                // the finished-ledger count.
                await synDeviceLedgerToLocalService.Syn(ledgerID, deviceID, this);

                // For example, if 0 templates succeeded and 2 failed, this is false and the
                // inspection records for this ledger are skipped.
                if (SynLedgerHaveSuccess())
                {
                    await synDeviceDailyToLocalService.Syn(ledgerID, deviceID, this);
                }
            }
        }
    }
}
