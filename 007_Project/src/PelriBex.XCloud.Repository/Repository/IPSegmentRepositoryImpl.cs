/*
 * Maps IP segment domain objects to IPSegmentModel rows through IPSegmentConverter, in both
 * directions, and hands the DAO's boolean results straight back to the caller.
 */
namespace PelriBex.XCloud.Repository.Repository
{
    using PelriBex.XCloud.Repository.Base;
    using PelriBex.XCloud.Repository.Converter;
    using NORVAVAN.PdmIR.Domain.Device.Entity;
    using NORVAVAN.PdmIR.Domain.Device.Repository;
    using System.Collections.Generic;

    public class IPSegmentRepositoryImpl : IIPSegmentRepository
    {
        private IDAOBase<PelriBex.XCloud.Repository.DataBase.Model.IPSegmentModel> ipSegmentDAO;

        public IPSegmentRepositoryImpl()
        {
            // The DAO comes from DAOFactory, not from the caller.
            this.ipSegmentDAO = DAOFactory<PelriBex.XCloud.Repository.DataBase.Model.IPSegmentModel>.CreateDAO();
        }

        public bool Add(IPSegment ipsegment)
        {
            return this.ipSegmentDAO.Save(IPSegmentConverter.ToIPSegmentModel(ipsegment));
        }

        public bool Delete(IPSegment ipsegment)
        {
            return this.ipSegmentDAO.Delete(IPSegmentConverter.ToIPSegmentModel(ipsegment));
        }

        public IPSegment Get(PelriBex.Navitir.Types.IPSegmentID id)
        {
            // Looks up the row by the raw ID value inside the IPSegmentID wrapper.
            return IPSegmentConverter.ToIPSegment(this.ipSegmentDAO.GetByKey(id.ID));
        }

        public List<IPSegment> QueryList()
        {
            List<IPSegment> ipList = new List<IPSegment>();
            // Each stored row is converted one by one, in the order the DAO returns them.
            this.ipSegmentDAO.QueryList().ForEach(a => ipList.Add(IPSegmentConverter.ToIPSegment(a)));
            return ipList;
        }

        public bool Update(IPSegment ipsegment)
        {
            // Update makes the same Save call as Add, so whether a row is inserted or replaced is
            // up to the DAO.
            return this.ipSegmentDAO.Save(IPSegmentConverter.ToIPSegmentModel(ipsegment));
        }
    }
}
