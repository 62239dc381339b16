/*
 * Maps UserModel to table PM_User with UserCode as the key Dommel uses for lookups and updates.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class UserModelMapper : DommelEntityMap<UserModel>
    {
        public UserModelMapper()
        {
            this.ToTable("PM_User");

            this.Map(x => x.UserCode).IsKey();
        }
    }
}
