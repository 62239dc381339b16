/*
 * Maps MenuModel to table PM_Menus with integer ID as the key Dommel uses for lookups.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class MenuModelMapper : DommelEntityMap<MenuModel>
    {
        public MenuModelMapper()
        {
            this.ToTable("PM_Menus");

            this.Map(x => x.ID).IsKey();
        }
    }
}
