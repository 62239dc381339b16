/*
 * Carries the outcome of an update check: whether an update is needed and the package details,
 * both fixed by the constructor and read-only afterwards.
 */
namespace NORVAVAN.PdmIR.Application.OTA.DTO
{
    public class CheckUpdateResultDTO
    {
        /// <summary>
        /// 是否需要更新,false表示不需要更新
        /// </summary>
        public bool IsNeedUpdate { get; private set; }
        /// <summary>
        ///     升级包对象
        /// </summary>
        public UpgradePackageDTO UpgradePackage { get; private set; }

        public CheckUpdateResultDTO(bool isNeedUpdate, UpgradePackageDTO upgradePackage)
        {
            this.IsNeedUpdate = isNeedUpdate;
            this.UpgradePackage = upgradePackage;
        }
    }
}
