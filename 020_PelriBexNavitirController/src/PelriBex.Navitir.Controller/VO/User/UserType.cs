/*
 * User roles, with Admin as the default zero and a display description for each.
 */
using System.ComponentModel;

namespace PelriBex.Navitir.Controller.VO.User
{
    public enum UserType
    {
        [Description("管理员")]
        Admin,
        [Description("普通用户")]
        User
    }
}
