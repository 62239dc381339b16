/*
 * User roles, administrator or ordinary user, each with a Chinese Description label.
 */
using System.ComponentModel;

namespace NORVAVAN.PdmIR.Application.User.DTO
{
    /// <summary>
    /// 用户类型
    /// </summary>
    public enum UserType
    {
        [Description("管理员")]
        Admin,
        [Description("普通用户")]
        User
    }
}
