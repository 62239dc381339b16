/*
 * Application layer over IManageIPSegmentService for WiFi detector IP ranges, converting through
 * IPSegmentAssembler. The two queries fetch the full segment list and split it by IPSegmentType
 * into local and customized ranges. Add, delete, update and connect each convert one DTO to a
 * domain segment and forward it, returning the service's boolean where the call has one.
 */
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Domain.Device.Entity;
using NORVAVAN.PdmIR.Domain.Device.Service;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Application.Device.Assembler;

namespace NORVAVAN.PdmIR.Application.Device.Service
{
    /// <summary>
    /// WiFi探测器设备配置服务
    /// </summary>
    public class WiFiDetectorConfigService
    {
        /// <summary>
        /// Resolved once in the constructor through IoCHelper and used by every method.
        /// </summary>
        private readonly IManageIPSegmentService manageIPSegmentService;
        /// <summary>
        /// 构造函数
        /// </summary>
        public WiFiDetectorConfigService()
        {
            manageIPSegmentService = IoCHelper.GetInstance<IManageIPSegmentService>();
        }
        /// <summary>
        /// 查询本地IP段列表
        /// </summary>
        /// <returns>本地IP段列表</returns>
        public List<IPSegmentDTO> QueryLocalIPSegmentList()
        {
            // Each query call fetches the whole list again and filters it in memory. The two query
            // methods differ only in the segment type they keep.
            return IPSegmentAssembler.ToIPSegmentDTO(manageIPSegmentService.QueryList().FindAll(a => { return a.IPSegmentType == Domain.Device.ValObject.IPSegmentType.LOCAL; }));
        }
        /// <summary>
        /// 查询自定义IP段列表
        /// </summary>
        /// <returns>自定义IP段列表</returns>
        public List<IPSegmentDTO> QueryCustomizeIPSegmentList()
        {
            return IPSegmentAssembler.ToIPSegmentDTO(manageIPSegmentService.QueryList().FindAll(a => { return a.IPSegmentType == Domain.Device.ValObject.IPSegmentType.CUSTOMIZE; }));
        }
        /// <summary>
        /// 新增IP段
        /// </summary>
        /// <param name="ipSegment">IP段对象</param>
        /// <returns>操作成功返回true,失败返回false</returns>
        public bool Add(IPSegmentDTO ipSegment)
        {
            // The converted segment carries only the ID and the two addresses. Its IPSegmentType
            // is not set from the DTO.
            return manageIPSegmentService.Add(IPSegmentAssembler.ToIPSegment(ipSegment));
        }
        /// <summary>
        /// 删除IP段
        /// </summary>
        /// <param name="ipSegment">IP段对象</param>
        /// <returns>成功返回true,失败返回false</returns>
        public bool Delete(IPSegmentDTO ipSegment)
        {
            return manageIPSegmentService.Delete(IPSegmentAssembler.ToIPSegment(ipSegment));
        }
        /// <summary>
        /// 更新IP段
        /// </summary>
        /// <param name="ipSegment">IP段对象</param>
        /// <returns>成功返回true,失败返回false</returns>
        public bool Update(IPSegmentDTO ipSegment)
        {
            return manageIPSegmentService.Update(IPSegmentAssembler.ToIPSegment(ipSegment));
        }
        /// <summary>
        /// 根据IP段连接WiFi探测器设备
        /// </summary>
        /// <param name="ipSegment">IP段对象</param>
        public void AddConnect(IPSegmentDTO ipSegment)
        {
            // Returns nothing, so callers get no success indication from this call.
            manageIPSegmentService.AddConnect(IPSegmentAssembler.ToIPSegment(ipSegment));
        }
    }
}
