/*
 * Persistence contract for IPSegment records: add, delete and update each report success as a
 * bool, and reads return the full list or one segment by IPSegmentID.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Device.Entity;
namespace NORVAVAN.PdmIR.Domain.Device.Repository
{
    public interface IIPSegmentRepository
    {
        //添加IP网段
        bool Add(IPSegment ipsegment);
        //删除IP网段
        bool Delete(IPSegment ipsegment);
        //修改IP网段信息
        bool Update(IPSegment ipsegment);
        //查询IP网段列表
        List<IPSegment> QueryList();
        //根据ID查询IP网段详细信息
        IPSegment Get(IPSegmentID id);
    }
}
