/*
 * Syncs ledgers and their inspection records from devices into local storage and shows progress in
 * a view, with device info hidden. Load fills the bound view. Syn then walks the list, syncing
 * each ledger before its inspection records. Progress and results come back through the base class
 * listener callbacks, which count finished entries and publish an import event once every entry is
 * done.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.VO.Device;
using NORVAVAN.PdmIR.Application.Device.Service;
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.Controller.ViewModel.Device;

namespace PelriBex.Navitir.Controller.Device
{
    /// <summary>
    /// 同步台账和巡检记录到本地
    /// 应用场景：用于设备台账；
    /// 同步时需要先查询出设备上的台账数据；
    /// </summary>
    public class SynDailyToLocalController : SynDeviceDailyBaseController
    {
        /// <summary>
        /// 构造函数(没有传title的默认显示同步巡检)
        /// </summary>
        /// <param name="synDailyVOList">待同步的台账的VO对象列表</param>
        public SynDailyToLocalController(List<SynDeviceDailyVO> synDailyVOList)
        {
            // The title field keeps its initializer text here, because field initializers run
            // before this constructor body.
            this.synDailyVOList = synDailyVOList;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="synDailyVOList">待同步的台账的VO对象列表</param>
        /// <param name="title">标题</param>
        public SynDailyToLocalController(List<SynDeviceDailyVO> synDailyVOList, string title)
        {
            this.synDailyVOList = synDailyVOList;
            // Replaces that default, so Load shows the caller's title instead.
            this.title = title;
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        public override void Load()
        {
            // view is assigned by the base class BindView, so BindView has to run before Load.
            view.Title = title;
            view.BtnText = LanguageUtil.GetLanguageStr("ResSyn");
            view.IsShowDeviceInfo = false;
            view.SynDeviceDailyVOList = this.synDailyVOList;
        }
        /// <summary>
        /// 巡检记录同步服务
        /// </summary>
        private SynDeviceDailyToLocalService synDeviceDailyToLocalService = new SynDeviceDailyToLocalService();
        /// <summary>
        /// 台账同步服务
        /// </summary>
        private SynDeviceLedgerToLocalService synDeviceLedgerToLocalService = new SynDeviceLedgerToLocalService();
        /// <summary>
        /// 标题
        /// </summary>
        private string title = LanguageUtil.GetLanguageStr("ResSynDailyFromDevice");
        /// <summary>
        /// 开始同步
        /// </summary>
        public async override void Syn()
        {
            foreach (var synDevice in this.synDailyVOList)
            {
                LedgerID ledgerID = new LedgerID(synDevice.ID);
                DeviceID deviceID = new DeviceID(synDevice.DeviceSerialNumber);
                // Passing this lets the service report through the base class callbacks, which
                // store the template success and failure lists that the next check reads.
                await synDeviceLedgerToLocalService.Syn(ledgerID, deviceID, this);

                // True when the stored lists show at least one point template synced, or none to
                // sync; false after a ledger failure, which clears the lists.
                if (SynLedgerHaveSuccess())
                {
                    await synDeviceDailyToLocalService.Syn(ledgerID, deviceID, this);
                }
            }
        }
    }
}
