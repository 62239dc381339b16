/*
 * Maps RuleModel to the Rule table for Dommel, with the int ID property as key.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.NaviT.DataBase.Device.Model;

namespace PelriBex.NaviT.DataBase.Device.ModelMapper
{
    public class RuleModelMapper : DommelEntityMap<RuleModel>
    {
        public RuleModelMapper()
            : base()
        {
            ToTable("Rule");
            this.Map(x => x.ID).IsKey();
        }
    }
}
