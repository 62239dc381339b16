/*
 * Request to convert a ledger file, holding the file type, path and last write time, all fixed at
 * construction.
 */
using NORVAVAN.PdmIR.Application.Ledger.ValObject;
using System.IO;

namespace NORVAVAN.PdmIR.Application.Ledger.Request
{
    /// <summary>
    /// 转换台账文件的请求
    /// </summary>
    public class ConvertLedgerFileRequest
    {
        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// 台账文件类型
        /// </summary>
        public LedgerFileType FileType { get; private set; }

        /// <summary>
        /// 文件最后修改时间
        /// </summary>
        public long FileLastWriteTime { get; private set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fileType">台账文件类型</param>
        /// <param name="filePath">文件路径</param>
        public ConvertLedgerFileRequest(LedgerFileType fileType, string filePath)
        {
            FileType = fileType;
            FilePath = filePath;
            // For a missing file FileLastWriteTime stays at its default of 0.
            if (System.IO.File.Exists(filePath))
            {
                // Stored as a Windows file time: 100-nanosecond ticks in UTC.
                FileLastWriteTime = new FileInfo(filePath).LastWriteTimeUtc.ToFileTime();
            }
        }
    }
}
