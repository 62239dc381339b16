/*
 * Maps EquipmentSiteModel to table PM_EquipmentSite with UUID as the key that Dommel uses for its
 * lookups and updates.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class EquipmentSiteModelMapper : DommelEntityMap<EquipmentSiteModel>
    {
        public EquipmentSiteModelMapper()
        {
            this.ToTable("PM_EquipmentSite");

            this.Map(x => x.UUID).IsKey();
        }
    }
}
