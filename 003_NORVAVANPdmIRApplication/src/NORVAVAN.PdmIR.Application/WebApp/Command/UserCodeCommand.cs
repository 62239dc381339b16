/*
 * Wraps a single user code, set through the constructor and still writable afterwards.
 */
namespace NORVAVAN.PdmIR.Application.WebApp.Command
{
    public class UserCodeCommand
    {
        public UserCodeCommand(string userCode)
        {
            this.UserCode = userCode;
        }

        public string UserCode
        {
            get;
            set;
        }
    }
}
