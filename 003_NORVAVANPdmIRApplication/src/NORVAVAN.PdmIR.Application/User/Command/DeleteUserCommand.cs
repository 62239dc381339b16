/*
 * Carries the code of the user to delete, for UpdateUserService.Delete.
 */
namespace NORVAVAN.PdmIR.Application.User.Command
{
    public class DeleteUserCommand
    {
        public string UserCode
        {
            get;
            set;
        }

        public DeleteUserCommand(string userCode)
        {
            this.UserCode = userCode;
        }
    }
}
