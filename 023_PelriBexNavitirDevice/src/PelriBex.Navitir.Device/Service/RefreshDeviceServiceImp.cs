/*
 * Refreshes one device by looking up its in-memory model by ID and running a synchronous download
 * through SynServiceManager; a missing model or missing config returns a failed Result carrying
 * the localized disconnected message.
 */
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Device.Service;

namespace PelriBex.Navitir.Device.Service
{
    /// <summary>
    /// 设备刷新服务
    /// </summary>
    public class RefreshDeviceServiceImp : IRefreshDeviceService
    {
        public Result RefreshDevice(DeviceID deviceID)
        {
            Model.DeviceModel deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if (deviceModel == null || deviceModel.Config == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
            return SynServiceManager.SyncDownload(deviceModel);
        }
    }
}
