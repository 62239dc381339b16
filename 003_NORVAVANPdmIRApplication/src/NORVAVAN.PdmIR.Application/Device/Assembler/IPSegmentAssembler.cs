/*
 * Converts IP segments between the domain entity and the DTO in both directions. It keeps the ID
 * and renames IPBegin and IPEnd to StartIPAddress and EndIPAddress.
 */
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Domain.Device.Entity;

namespace NORVAVAN.PdmIR.Application.Device.Assembler
{
    /// <summary>
    /// IP段转换器
    /// </summary>
    public static class IPSegmentAssembler
    {
        /// <summary>
        /// 转换IP段DTO
        /// </summary>
        /// <param name="iPSegmentList">IP段集合</param>
        /// <returns>IP段DTO</returns>
        public static List<IPSegmentDTO> ToIPSegmentDTO(List<IPSegment> iPSegmentList)
        {
            List<IPSegmentDTO> ipList = new List<IPSegmentDTO>();
            // One DTO is produced per segment, in input order.
            iPSegmentList.ForEach(ip => {
                ipList.Add(new IPSegmentDTO { ID=ip.ID,StartIPAddress = ip.IPBegin, EndIPAddress = ip.IPEnd });
            });
            return ipList;
        }
        /// <summary>
        /// 转换IP段DTO
        /// </summary>
        /// <param name="iPSegment">IP段DTO</param>
        /// <returns>IP段</returns>
        public static IPSegment ToIPSegment(IPSegmentDTO iPSegment)
        {
            // Only ID and the two addresses are set. Other IPSegment members such as IPSegmentType
            // keep their defaults, so a segment built here carries no local or customized type.
            return new IPSegment { ID = iPSegment.ID , IPBegin = iPSegment.StartIPAddress, IPEnd = iPSegment.EndIPAddress };
        }
    }
}
