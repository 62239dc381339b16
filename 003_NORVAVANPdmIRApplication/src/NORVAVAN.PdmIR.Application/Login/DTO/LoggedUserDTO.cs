using NORVAVAN.PdmIR.Application.User.DTO;
using System;


namespace NORVAVAN.PdmIR.Application.Login.DTO
{
    /// <summary>
    /// 登录用户模型
    /// </summary>
    public class LoggedUserDTO
    {
        /// <summary> 
        /// 是否登录云
        /// </summary>
        public bool IsCloudOnline { get; set; }

        /// <summary>
        /// 登录时间
        /// </summary>
        public DateTime LoginDateTime { get; set; }

        /// <summary>
        /// 本地用户
        /// </summary>
        public UserDTO LocalUser { get; set; }

        /// <summary>
        /// 云端用户
        /// </summary>
        public CloudUserDTO CloudUser { get; set; }
    }
}
