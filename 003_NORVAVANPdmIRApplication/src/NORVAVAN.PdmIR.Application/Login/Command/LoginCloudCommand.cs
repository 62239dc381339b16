/*
 * Immutable input for a cloud login carrying domain, user name and password, each set once by the
 * constructor.
 */
namespace NORVAVAN.PdmIR.Application.Login.Command
{
    public class LoginCloudCommand
    {
        public string DomainName { get;private set; }
        public string UserName { get; private set; }
        public string Password { get; private set; }
        public LoginCloudCommand(string domainName, string userName, string password)
        {
            this.DomainName = domainName;
            this.UserName = userName; 
            this.Password = password;
        }
    }
}
