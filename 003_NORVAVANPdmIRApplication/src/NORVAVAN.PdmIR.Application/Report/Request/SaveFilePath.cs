/*
 * Wraps the path an exported file is to be saved to, set through the constructor.
 */
namespace NORVAVAN.PdmIR.Application.Report.Request
{
    public class SaveFilePath
    {
        /// <summary>
        /// 导出文件保存路径
        /// </summary>
        public string SavePath { get; set; }

        public SaveFilePath(string savePath) {
            this.SavePath = savePath;
        }
    }
}
