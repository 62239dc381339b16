/*
 * Maps LedgerModel to the Ledger table for Dapper.FluentMap.Dommel, using the ID property as key.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.NaviT.DataBase.Device.Model;

namespace PelriBex.NaviT.DataBase.Device.ModelMapper
{
    public class LedgerModelMapper : DommelEntityMap<LedgerModel>
    {
        public LedgerModelMapper()
            : base()
        {
            ToTable("Ledger");
            this.Map(x => x.ID).IsKey();
        }
    }
}
