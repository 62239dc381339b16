/*
 * Maps UserPermissionModel to PM_UserPermission with a three-part key of Domain, UserCode and
 * PermissionID, so Dommel matches rows only on all three together.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class UserPermissionModelMapper : DommelEntityMap<UserPermissionModel>
    {
        public UserPermissionModelMapper()
        {
            this.ToTable("PM_UserPermission");

            this.Map(x => x.Domain).IsKey();
            this.Map(x => x.UserCode).IsKey();
            this.Map(x => x.PermissionID).IsKey();
        }
    }
}
