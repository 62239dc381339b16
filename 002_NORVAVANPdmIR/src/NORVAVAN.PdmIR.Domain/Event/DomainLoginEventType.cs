namespace NORVAVAN.PdmIR.Domain.Event
{
    /// <summary>
    /// 登录事件类型
    /// </summary>
    public enum DomainLoginEventType
    {
        /// <summary>
        /// 本地登录成功
        /// </summary>
        LOCAL_LOGIN_SUCCEED,

        /// <summary>
        /// 本地登录失败
        /// </summary>
        LOCAL_LOGIN_FAILED,

        /// <summary>
        /// 本地退出
        /// </summary>
        LOCAL_LOGOUT,

        /// <summary>
        /// 云登录成功
        /// </summary>
        CLOUD_LOGIN_SUCCEED,

        /// <summary>
        /// 云登录失败
        /// </summary>
        CLOUD_LOGIN_FAILED,

        /// <summary>
        /// 云退出
        /// </summary>
        CLOUD_LGOUT,

        /// <summary>
        /// 云Token过期
        /// </summary>
        CLOUD_TOKEN_INVALID
    }
}
