/*
 * Supplies the fixed settings for the AppType "Navitir" build. Only the PC version check does real
 * work: it parses a required minimum with the private GetVersions and compares it against the
 * built-in V6.0.0.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.Config.NaviPdM
{
    public class NaviPdMConfiguration:IConfiguration
    {
        private const string APPTYPE = "Navitir";
        private const string CURENTPCVERSION = "V6.0.0";

        public string DeviceConfigFileName
        {
            get
            {
                return ".config";
            }
        }
        public string DataRootDirName
        {
            get { return APPTYPE; }
        }
        public string DBPath
        {
            get { return @"\Navitir\Navitir.db"; }
        }

        public bool CheckDeviceType(string appType)
        {
            // A null or empty appType counts as a match; otherwise the comparison is exact and
            // case-sensitive.
            if (string.IsNullOrEmpty(appType) || string.Equals(appType, APPTYPE))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Every app version passes for this configuration, and deviceType is ignored.
        /// </summary>
        public bool CheckAppVersion(string appVersion, string deviceType)
        {
            return true;
        }

        public string GetMinAppVersion(string deviceType)
        {
            return string.Empty;
        }

        public bool CheckPCVersion(string minPCVersion)
        {
            if (string.IsNullOrEmpty(minPCVersion) || minPCVersion.Split('.').Length != 3)
            {
                return false;
            }
            int[] minVersions = this.GetVersions(minPCVersion);
            int[] curentVersions = this.GetVersions(CURENTPCVERSION);
            // Compares major, then minor, then revision. For example, minimum "V5.9.9" passes on
            // the major, while "V6.0.1" fails because the current revision 0 is less than 1.
            if (curentVersions[0] > minVersions[0])
            {//大版本不同，升级时进行数据转换
                return true;
            }
            else if (curentVersions[0] == minVersions[0])
            {
                if (curentVersions[1] > minVersions[1])
                {//次版本不同，升级时进行数据转换
                    return true;
                }
                else if (curentVersions[1] == minVersions[1])
                {//修订版本相同或较大
                    if (curentVersions[2] >= minVersions[2])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public string GetCurentPCVersion()
        {
            return CURENTPCVERSION;
        }

        private int[] GetVersions(string version)
        {
            // Lowercases the string, strips every "v", then converts each part with
            // Convert.ToInt32, so "V6.0.0" gives [6,0,0]; a non-numeric part throws.
            string[] versionItems = version.ToLower().Replace("v", "").Split('.');
            List<int> versions=new List<int>();
            foreach (string versionItem in versionItems)
            {
                versions.Add(System.Convert.ToInt32(versionItem));
            }
            return versions.ToArray();
        }
    }
}
