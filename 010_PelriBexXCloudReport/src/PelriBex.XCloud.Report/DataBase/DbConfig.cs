/*
 * Exposes the database path from the IConfiguration resolved through the IoC helper, looked up
 * again on every access.
 */
using NORVAVAN.PdmIR.Domain;
using PelriBex.Navitir.Config;

namespace PelriBex.XCloud.Report.DataBase
{
    public static class DbConfig
    {
        public static string DB_PATH
        {
            get { return NORVAVAN.PdmIR.Domain.IoCHelper.GetInstance<IConfiguration>().DBPath; }
        }
    }
}
