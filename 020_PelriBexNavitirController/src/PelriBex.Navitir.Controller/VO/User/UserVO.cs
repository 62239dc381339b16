/*
 * Holds user account input: type, code, user name, and two password fields, Password and
 * Password2.
 */
using NORVAVAN.PdmIR.Application.User.DTO;

namespace PelriBex.Navitir.Controller.VO.User
{
    public class UserVO
    {
        public UserType UserType { get; set; }

        public string UserCode { get; set; }

        public string Password { get; set; }

        public string Password2 { get; set; }

        public string UserName { get; set; }
    }
}
