/*
 * Maps DailyModel to table PM_Daily with the string UUID as the key Dommel uses for lookups.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class DailyModelMapper : DommelEntityMap<DailyModel>
    {
        public DailyModelMapper()
        {
            this.ToTable("PM_Daily");

            this.Map(x => x.UUID).IsKey();
        }
    }
}
