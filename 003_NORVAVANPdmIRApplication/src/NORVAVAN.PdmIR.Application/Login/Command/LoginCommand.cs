/*
 * Immutable login-form input. The two-argument constructor leaves RememberPassword false, so
 * LoginService.Login then saves the user code without a password.
 */
namespace NORVAVAN.PdmIR.Application.Login.Command
{
    public class LoginCommand
    {
        public string UserName { get; private set; }
        public string Password { get; private set; }
        public bool RememberPassword { get; private set; }

        public LoginCommand(string userName, string password,bool rememberPassword)
        {
            this.UserName = userName;
            this.Password = password;
            this.RememberPassword = rememberPassword;
        }

        public LoginCommand(string userName, string password)
        {
            this.UserName = userName;
            this.Password = password;

        }
    }
}
