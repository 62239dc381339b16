using System.Collections.Generic;
using System.Net;
using NORVAVAN.PdmIR.Domain.Device.Entity;

namespace NORVAVAN.PdmIR.Domain.Device.Service
{
    /// <summary>
    /// 设备探测服务
    /// </summary>
    public interface IDetectDeviceService
    {
        /// <summary>
        /// 探测
        /// </summary>
        List<IRDevice> Detect();

        /// <summary>
        /// 查找搜索过的设备是否已经存在
        /// </summary>
        bool ExistDevice(IPAddress ipAddress);

        /// <summary>
        /// 启启动
        /// </summary>
        void Start();

        /// <summary>
        /// 暂停
        /// </summary>
        void Stop();
    }
}
