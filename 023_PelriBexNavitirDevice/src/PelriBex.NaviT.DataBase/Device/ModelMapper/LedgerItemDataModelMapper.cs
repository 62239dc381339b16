/*
 * Tells Dapper.FluentMap.Dommel that LedgerItemDataModel maps to the LedgerItemData table with the
 * string ID as key.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.NaviT.DataBase.Device.Model;

namespace PelriBex.NaviT.DataBase.Device.ModelMapper
{
    public class LedgerItemDataModelMapper : DommelEntityMap<LedgerItemDataModel>
    {
        public LedgerItemDataModelMapper()
            : base()
        {
            ToTable("LedgerItemData");
            this.Map(x => x.ID).IsKey();
        }
    }

}
