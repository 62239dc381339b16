/*
 * Maps LedgerTemplateModel to table PM_EquipmentLedgerTemplate with UUID as the key that Dommel
 * uses for its lookups and updates.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class LedgerTemplateModelMapper : DommelEntityMap<LedgerTemplateModel>
    {
        public LedgerTemplateModelMapper()
        {
            this.ToTable("PM_EquipmentLedgerTemplate");

            this.Map(x => x.UUID).IsKey();
        }
    }
}
