/*
 * Describes the per-application settings and version checks each platform configuration supplies:
 * file and directory names, the database path, and compatibility tests for app and PC versions.
 */
namespace PelriBex.Navitir.Config
{
    public interface IConfiguration
    {
        string DeviceConfigFileName { get; }//设备配置文件名.config或.config_lite
        string DataRootDirName { get; }//数据根目录，对内/存储器数据，对外/迁移存储器数据，对SD卡
        string DBPath { get; }//数据库文件位置
        bool CheckDeviceType(string appType);
        bool CheckAppVersion(string appVersion, string deviceType);
        string GetMinAppVersion(string deviceType);
        bool CheckPCVersion(string minPCVersion);
        string GetCurentPCVersion();
    }
}
