/*
 * Maps LedgerROIModel to table PM_EquipmentLedgerROI with UUID as the key Dommel uses for lookups
 * and updates.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class LedgerROIModelMapper : DommelEntityMap<LedgerROIModel>
    {
        public LedgerROIModelMapper()
        {
            this.ToTable("PM_EquipmentLedgerROI");

            this.Map(x => x.UUID).IsKey();
        }
    }
}
