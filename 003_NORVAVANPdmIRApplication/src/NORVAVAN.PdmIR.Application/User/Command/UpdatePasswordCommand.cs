/*
 * Carries a user code with the new and old passwords for a password change.
 * UpdateUserService.Update checks the old password against the stored one. Note that the
 * constructor takes the new password before the old one.
 */
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.User.Command
{
    public class UpdatePasswordCommand
    {
        /// <summary>
        /// 用户编码
        /// </summary>
        public string UserCode
        {
            get;
            set;
        }

        /// <summary>
        /// 新密码
        /// </summary>
        public string NewPassword
        {
            get;
            set;
        }

        /// <summary>
        /// 旧密码
        /// </summary>
        public string OldPassword
        {
            get;
            set;
        }

        public UpdatePasswordCommand(string userCode, string newPassword, string oldPassword)
        {
            UserCode = userCode;
            NewPassword = newPassword;
            OldPassword = oldPassword;
        }
    }
}
