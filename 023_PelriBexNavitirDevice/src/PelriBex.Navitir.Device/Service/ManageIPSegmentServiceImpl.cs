/*
 * Keeps stored IP segments and the WiFi detector manager's address ranges in step. Add, Delete and
 * Update change the repository first and pass the same begin/end range to the detector manager
 * only when the repository call reports success. QueryList builds a display list that merges the
 * stored segments, marked CUSTOMIZE, with one derived range per local address from NetworkUtil,
 * marked LOCAL. AddConnect registers a range with the detector manager without storing it.
 */
using PelriBex.Navitir.Device.Detector;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Device.Entity;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Device.Service;
using NORVAVAN.PdmIR.Domain.Device.ValObject;
using System.Collections.Generic;

namespace PelriBex.Navitir.Device.Service
{
    /// <summary>
    /// IP段管理服务实现类
    /// </summary>
    public class ManageIPSegmentServiceImpl : IManageIPSegmentService
    {
        /// <summary>
        /// Both collaborators are resolved once in the constructor: the repository through the IoC
        /// container and the detector manager through its GetInstance accessor.
        /// </summary>
        private readonly IIPSegmentRepository ipSegmentRepository;
        private readonly WiFiDetectorManager wiFiDetectorManager;

        public ManageIPSegmentServiceImpl()
        {
            ipSegmentRepository = IoCHelper.GetInstance<IIPSegmentRepository>();
            wiFiDetectorManager = WiFiDetectorManager.GetInstance();
        }

        /// <summary>
        /// 添加IP段
        /// </summary>
        /// <param name="ipsegment">IP段</param>
        /// <returns>添加是否成功</returns>
        public bool Add(IPSegment ipsegment)
        {
            // The detector manager is only touched after the repository accepts the segment, so a
            // false result leaves the detector's ranges unchanged.
            if (ipSegmentRepository.Add(ipsegment))
            {
                wiFiDetectorManager.AddIP(ipsegment.IPBegin, ipsegment.IPEnd);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 删除IP段
        /// </summary>
        /// <param name="ipsegment">IP段</param>
        /// <returns>删除是否成功</returns>
        public bool Delete(IPSegment ipsegment)
        {
            if (ipSegmentRepository.Delete(ipsegment))
            {
                wiFiDetectorManager.Delete(ipsegment.IPBegin, ipsegment.IPEnd);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 更新IP段
        /// </summary>
        /// <param name="ipsegment">IP段</param>
        /// <returns>更新是否成功</returns>
        public bool Update(IPSegment ipsegment)
        {
            // The stored record is looked up by the incoming ID because its old range may differ
            // from the new one and must be removed from the detector before the new range is
            // added.
            IPSegment old = ipSegmentRepository.Get(new IPSegmentID(ipsegment.ID));

            // When no stored segment has this ID, nothing is removed from the detector, but the
            // repository update is still attempted.
            if (old != null)
            {
                wiFiDetectorManager.Delete(old.IPBegin, old.IPEnd);
            }
            if (ipSegmentRepository.Update(ipsegment))
            {
                wiFiDetectorManager.AddIP(ipsegment.IPBegin, ipsegment.IPEnd);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取IP段
        /// </summary>
        /// <param name="id">IP段ID</param>
        /// <returns>IP段</returns>
        public IPSegment Get(IPSegmentID id)
        {
            // Loads the full list and matches on ID with an ordinal string comparison; List.Find
            // returns null when nothing matches.
            return ipSegmentRepository.QueryList().Find(ip => string.Equals(ip.ID, id.ID));
        }

        /// <summary>
        /// 获取IP段集合
        /// </summary>
        /// <returns>IP段集合</returns>
        public List<IPSegment> QueryList()
        {
            List<string> myip = NetworkUtil.GetIPList();

            List<IPSegment> list = ipSegmentRepository.QueryList();

            List<IPSegment> ipSegments = new List<IPSegment>();

            ipSegments.AddRange(list);

            // AddRange copies references, so this sets the type on the same objects the repository
            // returned.
            ipSegments.ForEach(a => a.IPSegmentType = IPSegmentType.CUSTOMIZE);

            myip.ForEach(ip => ipSegments.Add(new IPSegment() { IPBegin = GetBeginIP(ip), IPEnd = GetEndIP(ip), IPSegmentType = IPSegmentType.LOCAL }));

            return ipSegments;
        }

        //获取ip段开始ip
        private string GetBeginIP(string ip)
        {
            // Keeps the first three dot-separated parts and appends ".1"; an address with fewer
            // than three parts throws IndexOutOfRangeException.
            return ip.Split('.')[0] + "." + ip.Split('.')[1] + "." + ip.Split('.')[2] + ".1";
        }

        //获取ip段结束ip
        private string GetEndIP(string ip)
        {
            return ip.Split('.')[0] + "." + ip.Split('.')[1] + "." + ip.Split('.')[2] + ".255";
        }

        /// <summary>
        /// Unlike Add, this writes nothing to the repository, so the range is not returned by
        /// QueryList or Get.
        /// </summary>
        public void AddConnect(IPSegment ipsegment)
        {
            wiFiDetectorManager.AddIP(ipsegment.IPBegin, ipsegment.IPEnd);
        }
    }
}
