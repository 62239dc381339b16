/*
 * Update flow: CheckUpdate takes the current System.Version and yields the UpdateChecker that
 * DownloadUpgradePackage then consumes.
 */
using System;
using NORVAVAN.PdmIR.Domain.User.Entity;
using NORVAVAN.PdmIR.Domain.OTA.Entity;

namespace NORVAVAN.PdmIR.Domain.OTA.Cloud
{
    public interface IOTACloudApi
    {
        Result<UpdateChecker> CheckUpdate(Version currentVersion);
        Result DownloadUpgradePackage(UpdateChecker upgradePackage);
        
    }
}
