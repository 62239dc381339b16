/*
 * Mirrors the IP segment repository's five CRUD signatures and adds AddConnect, a void call that
 * returns no outcome to callers.
 */
using System.Collections.Generic;
using NORVAVAN.PdmIR.Domain.Device.Entity;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Domain.Device.Service
{
	public interface IManageIPSegmentService
	{
		bool Add(IPSegment ipsegment);

		bool Delete(IPSegment ipsegment);

		bool Update(IPSegment ipsegment);

		List<IPSegment> QueryList();

		IPSegment Get(IPSegmentID id);

        void AddConnect(IPSegment ipsegment);
	}
}
