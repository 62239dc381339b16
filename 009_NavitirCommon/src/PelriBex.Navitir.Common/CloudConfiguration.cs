/*
 * Exposes one shared object that returns the device registration URL by passing the call straight
 * through to CloudConfig.
 */
using PelriBex.Navitir.Cloud;
namespace PelriBex.Navitir.Common
{
    public class CloudConfiguration
    {
        private static CloudConfiguration instance;

        /// <summary>
        /// 获得接实例
        /// </summary>
        /// <returns></returns>
        public static CloudConfiguration GetInstance()
        {
            // The object is created on the first call, and that same object is returned on every
            // later call.
            if (instance == null)
            {
                instance = new CloudConfiguration();
            }
            return instance;
        }
        private CloudConfiguration()
        {
        }

        /// <summary>
        /// 获得设备注册url
        /// </summary>
        public string GetRegisterUrl()
        {
            return CloudConfig.GetRegisterUrl();
        }
    }
}
