/*
 * Maps EquipmentLedgerModel to PM_EquipmentLedger, keyed on the string UUID rather than the
 * integer ID, for Dommel lookups and updates.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class EquipmentLedgerModelMapper : DommelEntityMap<EquipmentLedgerModel>
    {
        public EquipmentLedgerModelMapper()
        {
            this.ToTable("PM_EquipmentLedger");

            this.Map(x => x.UUID).IsKey();
        }
    }
}
