/*
 * Cloud account calls keyed by CloudUser: Login yields a TokenInfo, and the others log out or
 * fetch domain info and user details.
 */
using NORVAVAN.PdmIR.Domain.User.Entity;

namespace NORVAVAN.PdmIR.Domain.User.Cloud
{
    public interface ILoginCloudApi
    {
        Result<TokenInfo> Login(CloudUser cloudUser);
        Result Logout(CloudUser user);
        Result<UserDomainInfo> GetDomainInfo(CloudUser user);
        Result<CloudUser> GetUserInfo(CloudUser user);
    }
}
