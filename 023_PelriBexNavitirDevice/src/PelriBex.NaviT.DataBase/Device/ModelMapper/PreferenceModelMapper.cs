/*
 * Maps PreferenceModel to the Preference table for Dommel, making the string Key property the key.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.NaviT.DataBase.Device.Model;

namespace PelriBex.NaviT.DataBase.Device.ModelMapper
{
    public class PreferenceModelMapper : DommelEntityMap<PreferenceModel>
    {
        public PreferenceModelMapper()
            : base()
        {
            ToTable("Preference");
            this.Map(x => x.Key).IsKey();
        }
    }

}
