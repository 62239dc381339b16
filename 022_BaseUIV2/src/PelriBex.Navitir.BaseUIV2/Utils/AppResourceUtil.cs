/*
 * Looks up a resource key through the application's resources and returns it typed. When the key
 * is missing or holds another type, it returns default(T), for example null for a brush or 0 for
 * an int.
 */
using System.Windows;

namespace PelriBex.Navitir.BaseUIV2.Utils
{
    public class AppResourceUtil
    {
        #region 资源


        /// <summary>
        /// 获取Key
        /// </summary>
        public static T GetResourceKey<T>(string key)
        {
            T result;
            object outResource = Application.Current.TryFindResource(key);

            if (outResource is T)
            {
                result = (T)outResource;
                return result;
            }
            else
            {
                return default(T);
            }
        }


        #endregion
    }
}
