/*
 * Represents a cloud account linked to a local user, with its login token and domain information.
 * Login asks the login API for a token, then fetches user info and domain info using the same
 * object. The login service is resolved from the container again on every use.
 */
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Domain.User.Cloud;
using NORVAVAN.PdmIR.Domain.User.ValObject;
using PelriBex.Dependency;

namespace NORVAVAN.PdmIR.Domain.User.Entity
{
    public class CloudUser
    {
        public UserDomainInfo DomainInfo { get; set; }

        public string UserCode { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string LocalUserCode { get; set; }

        public TokenInfo TokenInfo { get; private set; }

        /// <summary>
        /// DomainInfo starts as an empty object, so it is not null before a successful domain fetch
        /// replaces it.
        /// </summary>
        public CloudUser()
        {
            DomainInfo = new UserDomainInfo();
        }

        private ILoginCloudApi GetLoginService()
        {
            return DependencyContainer.Current.Resolve<ILoginCloudApi>();
        }

        /// <summary>
        /// The returned Result comes from the domain-info call. A login whose token was already
        /// stored therefore still reports failure if that call fails. The result of GetUserInfo is
        /// not checked.
        /// </summary>
        public Result Login()
        {
            var result = GetLoginService().Login(this);
            if(result.IsSuccess)
            {
                this.TokenInfo = result.Data;
                GetLoginService().GetUserInfo(this);
                var res = GetLoginService().GetDomainInfo(this);
                if(res.IsSuccess)
                {
                    this.DomainInfo = res.Data;
                }
                return res;
            }
            return result;
        }

        public Result Logout()
        {
            return GetLoginService().Logout(this);
        }
    }

    public class TokenInfo
    {
        public string Token { get; set; }

        public int ExpireDate { get; set; }
    }

    public class UserDomainInfo
    {
        public string Domain { get; set; }

        public string CompanyName { get; set; }

        public string Contact { get; set; }

        public string Mail { get; set; }

        public string Phone { get; set; }

        public int Status { get; set; }

        public string CreateDate { get; set; }

        public float Capacity { get; set; }

        public float UsedCapacity { get; set; }

        public string ExpireDate { get; set; }

        public string Host { get; set; }
        public int Port { get; set; }
    }
}
