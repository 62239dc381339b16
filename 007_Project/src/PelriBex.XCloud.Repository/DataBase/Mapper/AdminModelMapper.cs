/*
 * Maps AdminModel to table PM_Admin with ID as the key Dommel uses for lookups and updates.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class AdminModelMapper : DommelEntityMap<AdminModel>
    {
        public AdminModelMapper()
        {
            this.ToTable("PM_Admin");

            this.Map(x => x.ID).IsKey();
        }
    }
}
