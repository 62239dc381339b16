/*
 * Fills a view with the logged-in local user's name, role description and login time.
 */
using PelriBex.Navitir.Controller.ViewModel.User;
using PelriBex.Navitir.Controller.VO.User;
using NORVAVAN.PdmIR.Application.Login;
using NORVAVAN.PdmIR.Application.User.DTO;
using System;

namespace PelriBex.Navitir.Controller.User
{
    public class LocalUserController
    {
        private ILocalUserViewModel view;

        public LocalUserController(ILocalUserViewModel view)
        {
            this.view = view;
        }

        public void LoadData()
        {
            var userService = LoginService.Instance();
            var userInfo = userService.GetLoggedUser();
            var user = userInfo.LocalUser;
            view.UserName = user.Name;
            // Names longer than six characters are cut to six plus an ellipsis and shown in full
            // as a tooltip, so "Administrator" shows "Admini...".
            if (user.Name.Length>6)
            {
                view.UserName = user.Name.Substring(0, 6)+"...";
                view.ShowToolTip(user.Name);
            }
            // Any type other than Admin shows the ordinary user description. The time uses the
            // general "G" format of the current culture.
            view.UserType = user.Type == NORVAVAN.PdmIR.Application.User.DTO.UserType.Admin ? UserTypeDescription.GetDescription(VO.User.UserType.Admin) : UserTypeDescription.GetDescription(VO.User.UserType.User);
            view.LoginTime = userInfo.LoginDateTime.ToString("G");
        }
    }
}
