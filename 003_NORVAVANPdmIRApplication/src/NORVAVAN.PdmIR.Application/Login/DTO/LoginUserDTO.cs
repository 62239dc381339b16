namespace NORVAVAN.PdmIR.Application.Login.DTO
{
    /// <summary>
    /// 登陆用户
    /// </summary>
    public class LoginUserDTO
    {
        /// <summary>
        /// 工号
        /// </summary>
        public string UserCode { get; set; }
        /// <summary>
        /// 记住密码
        /// </summary>
        public bool RememberPassword { get; set; }

        /// <summary>
        /// 登陆密码
        /// </summary>
        public string Password { get; set; }
    }
}
