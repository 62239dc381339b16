/*
 * User data exchanged with the user services: code, name, password, type and menu permissions. The
 * assembler treats a Type of Admin as a super user and every other type as an ordinary user.
 */
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.User.DTO
{
   public  class UserDTO
    {
        /// <summary>
        /// 用户编码
        /// </summary>
        public string Code
        {
            get;
            set;
        }

        /// <summary>
        /// 用户名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 用户密码
        /// </summary>
        public string Password
        {
            get;
            set;
        }

        /// <summary>
        /// 用户类型
        /// </summary>
        public UserType Type
        {
            get;
            set;
        }

        /// <summary>
        /// 权限列表
        /// </summary>
        public List<PermissionsDTO> PermissionsList
        {
            get;
            set;
        }

        public UserDTO()
        {
            // The list starts empty so that the assembler's loop works when no permissions are
            // added.
            this.PermissionsList = new List<PermissionsDTO>();
        }
    }
}
