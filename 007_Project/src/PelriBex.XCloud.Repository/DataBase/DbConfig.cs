/*
 * Exposes the database path, read from the configuration resolved through IoCHelper on each
 * access.
 */
namespace PelriBex.XCloud.Repository.DataBase
{
    using PelriBex.Navitir.Config;
    using NORVAVAN.PdmIR.Domain;

    public static class DbConfig
    {
        public static string DB_PATH
        {
            get
            {
                return IoCHelper.GetInstance<IConfiguration>().DBPath;
            }
        }
    }

}
