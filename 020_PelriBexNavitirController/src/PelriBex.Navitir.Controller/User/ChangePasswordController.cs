/*
 * Changes the logged-in user's password from the view's three entries. Both new entries are
 * encrypted with PasswordUtil and compared. If they match, the old password is encrypted as well
 * and an update command is sent for the current user's code. The view gets success, the service's
 * failure message, or a localized mismatch message.
 */
using System;
using PelriBex.Navitir.Controller.ViewModel.User;
using NORVAVAN.PdmIR.Application.User;
using NORVAVAN.PdmIR.Application.User.Command;
using NORVAVAN.PdmIR.Application.User.DTO;
using NORVAVAN.PdmIR.Application;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.Navitir.Controller.VO.User;
using NORVAVAN.PdmIR.Application.Login;
using NORVAVAN.PdmIR.Application.Login.DTO;
using NORVAVAN.PdmIR.Application.Event;

namespace PelriBex.Navitir.Controller.User
{
    public class ChangePasswordController
    { 
        private IChangePasswordViewModel view;

        public ChangePasswordController(IChangePasswordViewModel view)
        { 
            this.view= view;
        }

        public void ChangePassword()
        {
            string encryptionPassword = PasswordUtil.Encryption(view.NewPassword);
            string encryptionPassword2 = PasswordUtil.Encryption(view.NewPassword1);
            // The two new entries are compared after encryption; a mismatch ends here with no
            // service call.
            if (string.Equals(encryptionPassword, encryptionPassword2))
            {
                string oldPassword = PasswordUtil.Encryption(view.OldPassword);
                // The command holds only encrypted values: the new one first and the old one last,
                // keyed by the logged-in local user's Code.
                UpdatePasswordCommand command = new UpdatePasswordCommand(LoginService.Instance().GetLoggedUser().LocalUser.Code,encryptionPassword, oldPassword);

                AppServiceResult result = (new UpdateUserService()).Update(command);
                if (result.IsSuccess)
                {
                    view.SaveSuccessed();                    
                }
                else
                {
                    view.SaveFailed(result.Message);
                }
            }
            else
            {
                view.SaveFailed(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResPswAtypism"));
            }
        }
    }
}
