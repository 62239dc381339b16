/*
 * Holds one lazily created instance that records the logged-in user. UserLogin assigns LoggedUser,
 * and IsCloudOnline reads false while no user is logged in.
 */
using NORVAVAN.PdmIR.Domain.User.Entity;

namespace NORVAVAN.PdmIR.Domain
{
    public class LoginStatusService
    {
        private static LoginStatusService instance;

        public static LoginStatusService GetInstance()
        {
            if (instance == null)
            {
                instance = new LoginStatusService();
            }
            return instance;
        }

        private LoginStatusService()
        {

        }

        public UserLogin LoggedUser { get; internal set; }

        public bool IsCloudOnline
        {
            get { return LoggedUser != null ? LoggedUser.IsCloudOnline : false; }
        }
    }
}
