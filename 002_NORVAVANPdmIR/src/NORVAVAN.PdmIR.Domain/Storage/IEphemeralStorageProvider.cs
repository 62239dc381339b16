using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;

namespace NORVAVAN.PdmIR.Domain.Storage
{
    /// <summary>
    /// 临时文件存储提供者
    /// </summary>
    public interface IEphemeralStorageProvider
    {
        /// <summary>
        /// 获取任务临时文件的保存路径
        /// </summary>
        /// <param name="taskID"></param>
        string GetTaskEphemeralStorage(TaskID taskID);

        /// <summary>
        /// 获取任务临时文件的保存路径
        /// </summary>
        string GetTaskEphemeralStorage(DeviceID deviceID, TaskID taskID);



        /// <summary>
        /// 获取台账临时文件的保存路径
        /// </summary>
        string GetLedgerEphemeralStorage(LedgerID ledgerID);

        /// <summary>
        /// 获取台账临时文件的保存路径
        /// </summary>
        string GetLedgerEphemeralStorage(DeviceID deviceID, LedgerID ledgerID);




        /// <summary>
        /// 获取日常外检修临时文件
        /// </summary>
        string GetDailyEphemeralStorage(LedgerID ledgerID);

        /// <summary>
        /// 获取日常外检修资源临时文件
        /// </summary>
        string GetDailyEphemeralStorage(DeviceID deviceID, LedgerID ledgerID);

        /// <summary>
        /// 获取设备数据库目录
        /// 
        /// 由于编译后的关联关系，只能放置在此接口
        /// </summary>
        string GetDeviceDBEphemeralStorage(DeviceID deviceID);

        /// <summary>
        /// 获取导入台账文件时临时文件存储地址
        /// </summary>
        string GetImportEphemeralStorage();

        /// <summary>
        /// 获取上传台账或实例时临时文件存储地址
        /// </summary>
        string GetUploadEphemeralStorage(LedgerID ledgerID);

        /// <summary>
        /// 获取云端台账文件临时存储地址
        /// </summary>
        string GetCloudLedgerEphemeralStorage(LedgerID ledgerID);

        /// <summary>
        /// 获取上传检修实例时临时文件存储地址
        /// </summary>
        string GetUploadEphemeralStorage(TaskID taskID);

        /// <summary>
        /// 获取云端检修文件临时存储地址
        /// </summary>
        string GetCloudTaskEphemeralStorage(TaskID taskID);

        /// <summary>
        /// 获取上传日常外观检修文件的临时文件存储地址
        /// </summary>
        string GetUploadDailyEphemeralStorage(LedgerID ledgerID);

        /// <summary>
        /// 获取云端日常外观检修文件的临时文件存储地址
        /// </summary>
        string GetCloudDailyEphemeralStorage();

        /// <summary>
        /// 获取红外模板的存储地址
        /// </summary>
        string GetTemplateIRStorage();

        /// <summary>
        /// 获取可见光模板的存储地址
        /// </summary>
        string GetTemplateDCStorage();

    }
}
