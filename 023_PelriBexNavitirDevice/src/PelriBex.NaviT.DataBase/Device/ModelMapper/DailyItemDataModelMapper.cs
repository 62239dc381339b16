/*
 * Tells Dapper.FluentMap.Dommel that DailyItemDataModel maps to the DailyItemData table with the
 * string ID as key.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.NaviT.DataBase.Device.Model;

namespace PelriBex.NaviT.DataBase.Device.ModelMapper
{
    public class DailyItemDataModelMapper : DommelEntityMap<DailyItemDataModel>
    {
        public DailyItemDataModelMapper()
            : base()
        {
            ToTable("DailyItemData");
            this.Map(x => x.ID).IsKey();
        }
    }

}
