/*
 * Maps LedgerItemModel to the LedgerItem table for Dapper.FluentMap.Dommel, using the ID property
 * as key.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.NaviT.DataBase.Device.Model;

namespace PelriBex.NaviT.DataBase.Device.ModelMapper
{
    public class LedgerItemModelMapper : DommelEntityMap<LedgerItemModel>
    {
        public LedgerItemModelMapper()
            : base()
        {
            ToTable("LedgerItem");
            this.Map(x => x.ID).IsKey();
        }
    }

}
