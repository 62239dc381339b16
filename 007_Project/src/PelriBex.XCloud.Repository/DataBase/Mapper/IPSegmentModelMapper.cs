/*
 * Maps IPSegmentModel to table PM_IPSegment with its string ID as the key Dommel uses for lookups
 * and updates.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class IPSegmentModelMapper : DommelEntityMap<IPSegmentModel>
    {
        public IPSegmentModelMapper()
        {
            this.ToTable("PM_IPSegment");

            this.Map(x => x.ID).IsKey();
        }
    }
}
