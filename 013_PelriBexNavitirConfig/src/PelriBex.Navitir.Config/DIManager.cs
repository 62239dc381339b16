/*
 * Chooses which IConfiguration implementation is registered with DependencyContainer.Current. With
 * no argument a new NaviPdMConfiguration is registered; otherwise the passed instance is
 * registered under its own concrete type.
 */
using PelriBex.Dependency;
using PelriBex.Navitir.Config.NaviPdM;
using PelriBex.Navitir.Config.NaviTiR;

namespace PelriBex.Navitir.Config
{
    public class DIManager
    {
        //AppType为Navitir支持NaviPdM/NaviTiR多平台;AppType为NaviTiR仅支持NaviTiR
        public static void RegisterImpl(IConfiguration configuration = null)
        {
            if (configuration == null)
            {
                DependencyContainer.Current.Register<IConfiguration, NaviPdMConfiguration>(new NaviPdMConfiguration());
            }
            else
            {
                // Any argument that is not a NaviPdMConfiguration is cast to NaviTiRConfiguration,
                // so callers must pass one of these two classes.
                if (configuration is NaviPdMConfiguration)//Navitir.apk AppType=Navitir
                {
                    DependencyContainer.Current.Register<IConfiguration, NaviPdMConfiguration>((NaviPdMConfiguration)configuration);
                }
                else//NaviTiR.apk AppType=NaviTiR
                {
                    DependencyContainer.Current.Register<IConfiguration, NaviTiRConfiguration>((NaviTiRConfiguration)configuration);
                }
            }
        }
    }
}
