/*
 * Holds one update offer for the installer and compares it with the running version. An instance
 * is built either with every field, or with only CurrentVersion and then filled in by CheckUpdate
 * from the OTA cloud API. DownloadPackage passes the whole object to that API. Both calls turn the
 * API's answer into a plain Result, copying Code and Message when it fails.
 */
using PelriBex.Dependency;
using PelriBex.XCloud.Infrastructure.Log;
using NORVAVAN.PdmIR.Domain.OTA.Cloud;
using System;
using System.IO;

namespace NORVAVAN.PdmIR.Domain.OTA.Entity
{
    public class UpdateChecker
    {
        public Version CurrentVersion { get; set; }

        public Version Version { get; private set; }

        public string Log { get; private set; }

        public string Url { get; private set; }

        public string Size { get; private set; }

        public string UploadDate { get; private set; }

        public string LocalFilePath
        {
            get
            {
                try
                {
                    // With Version 1.2.3 this gives Navitir_1.2.3.exe in the user's Personal
                    // folder. A null Version throws here; the catch logs the error and returns
                    // null.
                    var fileName = "Navitir_" + Version.ToString() + ".exe";
                    var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    return Path.Combine(folder,fileName);
                }
                catch(Exception e)
                {
                    Logger.Error(e.ToString());
                    return null;
                }
            }
        }
        
        /// <summary>
        /// Versions are compared component by component, so 1.2.10 counts as newer than 1.2.9.
        /// Version is set only by the full constructor or by a successful CheckUpdate.
        /// </summary>
        public bool IsNeedUpdate()
        {
            return Version > CurrentVersion;
        }

        /// <summary>
        /// This field initializer runs before either constructor body, so the container must be
        /// configured before any instance is created.
        /// </summary>
        private readonly IOTACloudApi otaService = DependencyContainer.Current.Resolve<IOTACloudApi>();

        public UpdateChecker(Version currentVersion,Version version,string log,string url,string size,string uploadDate)
        {
            CurrentVersion = currentVersion;
            Version = version;
            Log = log;
            Url = url;
            Size = size;
            UploadDate = uploadDate;
        }

        public UpdateChecker(Version currentVersion)
        {
            CurrentVersion = currentVersion;
        }

        public Result CheckUpdate()
        {
            var result = otaService.CheckUpdate(CurrentVersion);
            if(result.IsSuccess)
            {
                var checkResult = result.Data;
                Version = checkResult.Version;
                Log = checkResult.Log;
                Size = checkResult.Size;
                UploadDate = checkResult.UploadDate;
                Url = checkResult.Url;
                return new Result(true);
            }
            else
            {
                return new Result(false)
                {
                    Code = result.Code,
                    Message = result.Message
                };
            }
        }

        public Result DownloadPackage()
        {
            var result = otaService.DownloadUpgradePackage(this);
            if(result.IsSuccess)
            {
                return new Result(true);
            }
            else
            {
                return new Result(false)
                {
                    Code = result.Code,
                    Message = result.Message
                };
            }
        }
    }
}
