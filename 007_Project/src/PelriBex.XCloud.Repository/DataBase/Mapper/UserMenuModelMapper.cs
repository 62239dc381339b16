/*
 * Maps UserMenuModel to PM_UserMenu; ID is both key and identity, so Dommel leaves it to the
 * database on insert.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class UserMenuModelMapper : DommelEntityMap<UserMenuModel>
    {
        public UserMenuModelMapper()
        {
            this.ToTable("PM_UserMenu");

            this.Map(x => x.ID).IsKey().IsIdentity();
        }
    }
}
