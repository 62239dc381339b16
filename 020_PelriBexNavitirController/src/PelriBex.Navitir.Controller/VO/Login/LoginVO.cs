/*
 * Holds sign-in input: user name, password and whether to remember the password.
 */
namespace PelriBex.Navitir.Controller.VO.Login
{
    public class LoginVO
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool RememberPassword { get; set; }
    }
}
