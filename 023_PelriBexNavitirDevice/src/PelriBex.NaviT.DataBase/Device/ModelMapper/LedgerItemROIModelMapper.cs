/*
 * Maps LedgerItemROIModel to the LedgerItemROI table for Dommel, keyed by the string ID rather
 * than RoiID.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.NaviT.DataBase.Device.Model;

namespace PelriBex.NaviT.DataBase.Device.ModelMapper
{
    public class LedgerItemROIModelMapper : DommelEntityMap<LedgerItemROIModel>
    {
        public LedgerItemROIModelMapper()
            : base()
        {
            ToTable("LedgerItemROI");
            this.Map(x => x.ID).IsKey();
        }
    }

}
