/*
 * Checks for and downloads an upgrade package through a domain update checker. CheckUpdate builds
 * a new checker from the current version and keeps it in a field; Download reuses that field, so
 * CheckUpdate must be called first, and each new check replaces the checker a later download will
 * use. Domain failures come back as failed results carrying the domain message.
 */
using NORVAVAN.PdmIR.Application.OTA.DTO;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.OTA.Entity;

namespace NORVAVAN.PdmIR.Application.OTA
{
    public class OTAService
    {
        private UpdateChecker upgradeChecker;
        public AppServiceResult<CheckUpdateResultDTO> CheckUpdate(System.Version curVersion)
        {
            upgradeChecker = new UpdateChecker(curVersion);
            Result result = upgradeChecker.CheckUpdate();
            if (result.IsSuccess)
            {
                // The package is filled from the checker whenever the check succeeds, even when
                // IsNeedUpdate is false.
                var package = new UpgradePackageDTO()
                {
                    Version = upgradeChecker.Version.ToString(),
                    Log = upgradeChecker.Log,
                    Size = upgradeChecker.Size,
                    UploadDate = upgradeChecker.UploadDate,
                    LocalFilePath = upgradeChecker.LocalFilePath
                };
                return AppServiceResult<CheckUpdateResultDTO>.Successed(new CheckUpdateResultDTO(upgradeChecker.IsNeedUpdate(), package));
            }
            else
            {
                return AppServiceResult<CheckUpdateResultDTO>.Failed(result.Message);
            }
        }

        public AppServiceResult<string> Download()
        {
            Result result = upgradeChecker.DownloadPackage();
            if (result.IsSuccess)
            {
                return AppServiceResult<string>.Successed(upgradeChecker.LocalFilePath);
            }
            else
            {
                return AppServiceResult<string>.Failed(result.Message);
            }
        }
    }
}
