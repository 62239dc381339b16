/*
 * Maps LedgerRuleModel to table PM_EquipmentLedgerRule with UUID as the key Dommel uses for
 * lookups and updates.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class LedgerRuleModelMapper : DommelEntityMap<LedgerRuleModel>
    {
        public LedgerRuleModelMapper()
        {
            this.ToTable("PM_EquipmentLedgerRule");

            this.Map(x => x.UUID).IsKey();
        }
    }
}
