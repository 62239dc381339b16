/*
 * Maps PreferencesModel to table PM_Preferences, keyed on DicKey, so Dommel finds and updates a
 * preference by its key.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class PreferenceModelMapper : DommelEntityMap<PreferencesModel>
    {
        public PreferenceModelMapper()
        {
            this.ToTable("PM_Preferences");

            this.Map(x => x.DicKey).IsKey();
        }
    }
}
