/*
 * Tells Dapper.FluentMap.Dommel that DailyItemROIModel maps to the DailyItemROI table with the int
 * ID as key.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.NaviT.DataBase.Device.Model;

namespace PelriBex.NaviT.DataBase.Device.ModelMapper
{
    public class DailyItemROIModelMapper : DommelEntityMap<DailyItemROIModel>
    {
        public DailyItemROIModelMapper()
            : base()
        {
            ToTable("DailyItemROI");
            this.Map(x => x.ID).IsKey();
        }
    }

}
