/*
 * Pairs a user code with a token string, both plain settable properties.
 */
namespace NORVAVAN.PdmIR.Application.WebApp.DTO
{
    public class UserCacheModel
    {
        public string UserCode
        {
            get;
            set;
        }

        public string Token
        {
            get;
            set;
        }
    }
}
