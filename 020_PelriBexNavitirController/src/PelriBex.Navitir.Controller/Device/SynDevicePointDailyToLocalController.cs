/*
 * Syncs a single ledger, optionally limited to chosen inspection points, from its device into
 * local storage. The constructor wraps the one entry in a list so that the base class completion
 * counts finish after exactly one ledger. Syn passes the point list to both services, and it syncs
 * inspection records only when the ledger step succeeded by the base class rule.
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
    /// 设备台账同步到本地
    /// </summary>
    public class SynDevicePointDailyToLocalController : SynDeviceDailyBaseController
    {
        /// <summary>
        /// 巡检点ID列表
        /// </summary>
        private List<PointID> pointIDList;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="synDeviceDailyVO">设备巡检记录同步ViewMode的对象</param>
        /// <param name="pointIDList">巡检点列表（为null表示同步全部巡检点）</param>
        public SynDevicePointDailyToLocalController(SynDeviceDailyVO synDeviceDailyVO, List<PointID> pointIDList)
        {
            // A one-item list makes the base class checks, such as finished count equal to list
            // count, complete after this single ledger.
            this.synDailyVOList = new List<SynDeviceDailyVO>();
            this.synDailyVOList.Add(synDeviceDailyVO);
            // A null list means every point is synced. This field is separate from the base
            // class's private list of the same name, which is filled by OnTemplateBegin.
            this.pointIDList = pointIDList;
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public override void Load()
        {
            // This uses the ledger-sync title, unlike the other sync controllers, which show the
            // inspection-sync title.
            view.Title = LanguageUtil.GetLanguageStr("ResSyncLedgerFromDevice");
            view.BtnText = LanguageUtil.GetLanguageStr("ResSyn");
            view.IsShowDeviceInfo = true;
            view.SynDeviceDailyVOList = this.synDailyVOList;
        }
        /// <summary>
        /// 同步的是点巡检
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
                // This overload takes the point list, so only those points' templates are synced.
                await synDeviceLedgerToLocalService.Syn(ledgerID, pointIDList, deviceID, this);

                if (SynLedgerHaveSuccess())
                {
                    // The same point list limits which inspection records are pulled.
                    await synDeviceDailyToLocalService.Syn(ledgerID, pointIDList, deviceID, this);
                }
            }
        }
    }
}
