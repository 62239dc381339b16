/*
 * Reports cloud availability by reading the login status singleton's online flag on every access.
 */
using NORVAVAN.PdmIR.Domain;

namespace NORVAVAN.PdmIR.Application.Cloud
{
    /// <summary>
    /// 云状态服务
    /// </summary>
    public static class CloudStatusService
    {
        public static bool IsOnline
        {
            get { return LoginStatusService.GetInstance().IsCloudOnline; }
        }
    }
}
