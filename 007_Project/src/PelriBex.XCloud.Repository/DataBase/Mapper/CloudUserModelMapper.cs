/*
 * Maps CloudUserModel to PM_DomainServerUser, keying it on LocalUserCode rather than UserCode, so
 * lookups go by LocalUserCode.
 */
using Dapper.FluentMap.Dommel.Mapping;
using PelriBex.XCloud.Repository.DataBase.Model;

namespace PelriBex.XCloud.Repository.DataBase.Mapper
{
    public class CloudUserModelMapper : DommelEntityMap<CloudUserModel>
    {
        public CloudUserModelMapper()
        {
            this.ToTable("PM_DomainServerUser");

            this.Map(x => x.LocalUserCode).IsKey();
        }
    }
}
