/*
 * Holds a user's code, name, type and a list of permission strings, null until assigned.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.VO.User
{
    public class UserInfoVO
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public UserType Type { get; set; }

        public List<string> PermissionList { get; set; }
    }
}
