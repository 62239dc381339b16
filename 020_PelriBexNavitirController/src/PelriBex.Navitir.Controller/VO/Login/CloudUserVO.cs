/*
 * Holds cloud sign-in input: domain, user name, password and whether to remember it.
 */
namespace PelriBex.Navitir.Controller.VO.Login
{
    public class CloudUserVO
    {
        public string Domain { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool RememberPassword { get; set; }
    }
}
