/*
 * Holds one token string, set by the constructor and still writable.
 */
namespace NORVAVAN.PdmIR.Application.Login.Command
{
    public class LoginToken
    {
        public string Token { get; set; }

        public LoginToken(string token)
        {
            this.Token = token;
        }
    }
}
