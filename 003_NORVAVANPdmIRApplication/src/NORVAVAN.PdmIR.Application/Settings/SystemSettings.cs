/*
 * Reads and writes application preferences as string values in the preference repository, each
 * under a fixed key: close behaviour, language, temperature unit, ledger export folder and web API
 * settings. Enums are stored as their integer text and cast back on read, while web API settings
 * are stored as JSON. Most getters do not throw: a missing item, an unreadable value or an
 * exception yields a default instead.
 */
using NORVAVAN.PdmIR.Application.Settings.ValObject;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Preference.Repository;
using NORVAVAN.PdmIR.Domain.Preference.ValObject;
using System;
using System.IO;
using PelriBex.XCloud.Infrastructure.Utils;
using System.Threading;

namespace NORVAVAN.PdmIR.Application.Settings
{
    public class SystemSettings
    {
        /// <summary>
        /// Resolved when an instance is constructed; GetInstance creates a new instance, and so a
        /// fresh resolution, on every call.
        /// </summary>
        private readonly IPreferenceRepository preferenceRepository = IoCHelper.GetInstance<IPreferenceRepository>();
        private static readonly string PRE_CLOSETYPE = "CloseType";
        private static readonly string PRE_LANGUAGETYPE = "LanguageType";
        private static readonly string PRE_TEMPERATUREUNIT = "TemperatureUnit";
        private static readonly string PRE_LEDGEREXPORTPATH = "LedgerExportPath";
        /// <summary>
        /// This key holds the whole WebApiInfoDTO JSON, not only an auto-run flag;
        /// PRE_WEBSITEAPI_AUTORUN is used the same way for the web site service.
        /// </summary>
        private static readonly string PRE_WEBAPI_AUTORUN = "WebApiService-AutoRun";
        private static readonly string PRE_WEBAPI_PORT = "WebApiService-Port";
        private static readonly string PRE_WEBSITEAPI_AUTORUN = "WebSiteApiService-AutoRun";
        public static SystemSettings GetInstance()
        {
            return new SystemSettings();
        }
        /// <summary>
        /// 获取系统关闭方式
        /// </summary>
        /// <returns></returns>
        public SystemCloseType GetSystemCloseType()
        {
            try
            {
                var item = preferenceRepository.GetPreferenceItem(new PreferenceKey(PRE_CLOSETYPE));
                if (item == null)
                {
                    return SystemCloseType.Hide;
                }
                // Stored text goes through Convert.ToInt32, so "1" becomes member 1, and
                // non-numeric text throws and falls back to Hide below; the cast does not check
                // that the number is a defined member.
                return (SystemCloseType)Convert.ToInt32(item.Value);
            }
            catch
            {
                return SystemCloseType.Hide;
            }
        }

        /// <summary>
        /// 设置系统关闭方式
        /// </summary>
        /// <param name="closeType"></param>
        public void SetSystemCloseType(SystemCloseType closeType)
        {
            // The enum is saved as its integer text, the form the getter parses.
            preferenceRepository.Save(new PreferenceItem(PRE_CLOSETYPE, ((int)closeType).ToString()));
        }

        /// <summary>
        /// 获取系统语言
        /// </summary>
        /// <returns></returns>
        public SystemLanguageType GetSystemLanguageType()
        {
            try
            {
                var item = preferenceRepository.GetPreferenceItem(new PreferenceKey(PRE_LANGUAGETYPE));
                if (item == null)
                {
                    // With no saved choice, the current thread culture decides: exactly zh-CN
                    // gives Chinese, and any other culture, including zh-TW, gives English.
                    if (IsChineseSimple())
                    {
                        return SystemLanguageType.Chinese;
                    }
                    return SystemLanguageType.English;
                }
                return (SystemLanguageType)Convert.ToInt32(item.Value);
            }
            catch
            {
                // An unreadable saved value falls back to Chinese, not to the culture-based choice
                // above.
                return SystemLanguageType.Chinese;
            }
        }

        /// <summary>
        /// 设置系统语言
        /// </summary>
        /// <param name="systemLanguageType"></param>
        public void SetSystemLanguageType(SystemLanguageType systemLanguageType)
        {
            preferenceRepository.Save(new PreferenceItem(PRE_LANGUAGETYPE, ((int)systemLanguageType).ToString()));
        }

        /// <summary>
        /// 获取系统温度单位
        /// </summary>
        /// <returns></returns>
        public SystemTemperatureUnit GetSystemTemperatureUnit()
        {
            try
            {
                var item = preferenceRepository.GetPreferenceItem(new PreferenceKey(PRE_TEMPERATUREUNIT));
                if (item == null)
                {
                    // Celsius is the default both when nothing is saved and when reading fails.
                    return SystemTemperatureUnit.C;
                }
                return (SystemTemperatureUnit)Convert.ToInt32(item.Value);
            }
            catch
            {
                return SystemTemperatureUnit.C;
            }
        }

        /// <summary>
        /// 设置系统温度单位
        /// </summary>
        /// <param name="systemTemperatureUnit"></param>
        public void SetSystemTemperatureUnit(SystemTemperatureUnit systemTemperatureUnit)
        {
            preferenceRepository.Save(new PreferenceItem(PRE_TEMPERATUREUNIT, ((int)systemTemperatureUnit).ToString()));
        }

        /// <summary>
        /// 获取台账导出路径
        /// </summary>
        /// <returns></returns>
        public string GetLedgerExportPath()
        {
            // This method has no exception handling, so repository errors reach the caller.
            PreferenceItem path = preferenceRepository.GetPreferenceItem(new PreferenceKey(PRE_LEDGEREXPORTPATH));
            string temp = null;
            if (path != null)
            {
                temp = path.Value;
            }

            // A saved folder is used only if it still exists; otherwise, or when none is saved,
            // the user's Personal (Documents) folder is returned.
            if (!string.IsNullOrEmpty(temp) && Directory.Exists(temp))
            {
                return temp;
            }
            return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
        }

        /// <summary>
        /// 设置台账导出路径
        /// </summary>
        /// <param name="path"></param>
        public void SetLedgerExportPath(string path)
        {
            // Empty paths and folders that do not exist are ignored without notice, so the stored
            // value is always an existing folder at the time of saving.
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
            {
                preferenceRepository.Save(new PreferenceItem(PRE_LEDGEREXPORTPATH, path));
            }
        }

        public WebApiInfoDTO GetWebApiInfo()
        {
            try
            {
                var item = preferenceRepository.GetPreferenceItem(new PreferenceKey(PRE_WEBAPI_AUTORUN));

                // Without saved JSON, a default object is returned with auto start off and
                // StartTime set to the current time in the current culture's general ("G")
                // date-time format.
                if (item == null || string.IsNullOrEmpty(item.Value))
                {
                    return new WebApiInfoDTO() { StartTime = DateTime.Now.ToString("G") };
                }

                // JSON that deserializes to null, or any exception, gives the same default.
                var info = JsonUtil.FromJson<WebApiInfoDTO>(item.Value);
                if (info != null)
                {
                    return info;
                }
                return new WebApiInfoDTO() { StartTime = DateTime.Now.ToString("G") };
            }
            catch
            {
                return new WebApiInfoDTO() { StartTime = DateTime.Now.ToString("G") };
            }

        }

        public void SetWebApiInfo(WebApiInfoDTO webApiInfo)
        {
            // Serialization and save failures are swallowed, so the caller cannot tell whether the
            // setting was stored.
            try
            {
                string json = JsonUtil.ToJson(webApiInfo, false);
                preferenceRepository.Save(new PreferenceItem(PRE_WEBAPI_AUTORUN, json));
            }
            catch
            {

            }
        }

        /// <summary>
        /// Unlike SetWebApiInfo, errors here are not caught; both ports are saved together as one
        /// JSON value.
        /// </summary>
        public void SetWebApiPort(WebApiPortDTO webApiPortList)
        {
            var json = JsonUtil.ToJson(webApiPortList, false);
            preferenceRepository.Save(new PreferenceItem(PRE_WEBAPI_PORT, json));
        }

        public WebApiPortDTO GetWebApiPort()
        {
            var item = preferenceRepository.GetPreferenceItem(new PreferenceKey(PRE_WEBAPI_PORT));
            // Returns null when nothing is saved, so callers must supply their own port defaults.
            if (item != null && (!string.IsNullOrEmpty(item.Value)))
            {
                var list = JsonUtil.FromJson<WebApiPortDTO>(item.Value);
                return list;
            }
            return null;
        }


        /// <summary>
        /// Same read and fallback rules as GetWebApiInfo, but under the web site key.
        /// </summary>
        public WebApiInfoDTO GetWebSiteApiInfo()
        {
            try
            {
                var item = preferenceRepository.GetPreferenceItem(new PreferenceKey(PRE_WEBSITEAPI_AUTORUN));

                if (item == null || string.IsNullOrEmpty(item.Value))
                {
                    return new WebApiInfoDTO() { StartTime = DateTime.Now.ToString("G") };
                }

                var info = JsonUtil.FromJson<WebApiInfoDTO>(item.Value);
                if (info != null)
                {
                    return info;
                }
                return new WebApiInfoDTO() { StartTime = DateTime.Now.ToString("G") };
            }
            catch
            {
                return new WebApiInfoDTO() { StartTime = DateTime.Now.ToString("G") };
            }
        }

        /// <summary>
        /// Like SetWebApiInfo, failures here are silently ignored.
        /// </summary>
        public void SetWebSiteApiInfo(WebApiInfoDTO webApiInfo)
        {
            try
            {
                string json = JsonUtil.ToJson(webApiInfo, false);
                preferenceRepository.Save(new PreferenceItem(PRE_WEBSITEAPI_AUTORUN, json));
            }
            catch
            {

            }
        }

        private bool IsChineseSimple()
        {
            return Thread.CurrentThread.CurrentCulture.Name == "zh-CN";
        }
    }
}
