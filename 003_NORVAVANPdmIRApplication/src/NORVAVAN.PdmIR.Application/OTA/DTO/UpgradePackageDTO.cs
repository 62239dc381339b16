using System;
using NORVAVAN.PdmIR.Domain.OTA.Entity;

namespace NORVAVAN.PdmIR.Application.OTA.DTO
{
    public class UpgradePackageDTO
    {
        /// <summary>
        /// 升级包名
        /// </summary>
        public string Version{ get; set; }
        /// <summary>
        /// 升级包说明
        /// </summary>
        public string Log{ get; set; }
        /// <summary>
        /// 升级包大小
        /// </summary>
        public string Size{ get; set; }
        /// <summary>
        /// 升级包上传日期
        /// </summary>
        public string UploadDate{ get; set; }
        /// <summary>
        /// 本地文件路径
        /// </summary>
        public string LocalFilePath { get; set; }
    }
}
