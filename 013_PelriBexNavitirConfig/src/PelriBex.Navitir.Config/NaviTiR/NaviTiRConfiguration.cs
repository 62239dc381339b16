/*
 * Supplies the fixed settings for the AppType "NaviTiR" build, including checks that decide
 * whether a given app version or a required PC version is compatible. Minimum app versions depend
 * on device type: "Moth" maps to V2.6.1, and every other value, null included, maps to V2.9.1.
 * Both checks first require a three-part version string, then parse it with GetVersions and
 * compare it part by part against a threshold.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.Config.NaviTiR
{
    public class NaviTiRConfiguration:IConfiguration
    {
        private const string APPTYPE = "NaviTiR";
        private const string MINAPPVERSION_Moth = "V2.6.1";
        private const string MINAPPVERSION_Falcon = "V2.9.1";
        private const string CURENTPCVERSION = "V1.4.0";

        public string DeviceConfigFileName
        {
            get
            {
                return ".config_lite";
            }
        }
        public string DataRootDirName
        {
            get { return "Lanrorel NaviTiR"; }
        }
        public string DBPath
        {
            get {  return @"\Fotric NaviTiR\Navitir.db"; }
        }

        public bool CheckDeviceType(string appType)
        {
            // Unlike the Navitir configuration, a null or empty appType fails here; only the
            // exact, case-sensitive "NaviTiR" matches.
            return (string.Equals(appType, APPTYPE));
        }

        public bool CheckAppVersion(string appVersion, string deviceType)
        {
            //App-App数据互相兼容,规则:
            //大版本不兼容，必须升级
            //不同的次版本，升级App软件带来的数据变化尚未积累或改动过小，以及旧版本数据可增加新数据库字段进行数据兼容操作
            //提示用户两个APP的数据不兼容，并提示返回重新升级软件
            if (string.IsNullOrEmpty(appVersion) || appVersion.Split('.').Length != 3)
            {
                // Versions without exactly three dot-separated parts are rejected here, before
                // GetVersions can parse them.
                return false;
            }
            string minAppVersion;
            // Repeats the selection in GetMinAppVersion; changing one without the other would make
            // the reported minimum differ from the one actually checked.
            if (deviceType == "Moth")
            {
                minAppVersion = MINAPPVERSION_Moth;
            }
            else
            {
                minAppVersion = MINAPPVERSION_Falcon;
            }
            int[] versions = this.GetVersions(appVersion);
            int[] minVersions = this.GetVersions(minAppVersion);
            // Example for "Moth": "V2.6.0" fails at the revision (0 < 1), "V2.7.0" passes on the
            // minor, and "V3.0.0" passes on the major.
            if (versions[0] > minVersions[0])
            {//大版本不同，升级时进行数据转换
                return true;
            }
            else if (versions[0] == minVersions[0])
            {
                if (versions[1] > minVersions[1])
                {//次版本不同，升级时进行数据转换
                    return true;
                }
                else if (versions[1] == minVersions[1])
                {//修订版本相同或较大
                    if (versions[2] >= minVersions[2])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public string GetMinAppVersion(string deviceType)
        {
            string minAppVersion;
            if (deviceType == "Moth")
            {
                minAppVersion = MINAPPVERSION_Moth;
            }
            else
            {
                minAppVersion = MINAPPVERSION_Falcon;
            }
            return minAppVersion;
        }

        public bool CheckPCVersion(string minPCVersion)
        {
            //规则:
            //大版本不兼容，必须升级
            //不同的次版本，升级App软件带来的数据变化尚未积累或改动过小，以及旧版本数据可增加新数据库字段进行数据兼容操作
            //提示用户两个APP的数据不兼容，并提示返回重新升级软件
            if (string.IsNullOrEmpty(minPCVersion) || minPCVersion.Split('.').Length != 3)
            {
                return false;
            }
            // Here the built-in V1.4.0 is tested against the caller's minimum: "V1.3.5" passes on
            // the minor, while "V1.4.1" and "V2.0.0" both fail.
            int[] minVersions = this.GetVersions(minPCVersion);
            int[] curentVersions = this.GetVersions(CURENTPCVERSION);
            if (curentVersions[0] > minVersions[0])
            {//大版本不同，升级时进行数据转换
                return true;
            }
            else if(curentVersions[0]==minVersions[0])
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
            // Works the same way as the Navitir parser: "V2.9.1" becomes [2,9,1], and a
            // non-numeric part makes Convert.ToInt32 throw.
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
