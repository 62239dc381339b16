using Bitmap = System.Drawing.Bitmap;
using System.Drawing;
using PelriBex.Navitir.IR.Native.File.Model;

namespace PelriBex.Navitir.IR.Native.File
{
    /// <summary>
    /// Lower-level file access that uses the native model types ViewInfo, Gain, Marker and
    /// ThermalParams. Markers are reached in two steps: GetMarkerNames lists the names, then
    /// GetMarker fetches one by name. RemoveMarker and RenameMarker address a marker the same way,
    /// so names serve as keys here too. The pieces are split apart: GetPaletteImage, GetGain and
    /// GetViewInfo return separate results rather than one combined object. CheckFile takes its own
    /// path argument, independent of whichever file Open last opened.
    /// </summary>
    public interface IFileSDK
    {
        /// <summary>
        /// 打开红外图像文件
        /// </summary>
        /// <param name="fileName">文件路径</param>
        /// <returns>成功返回true，否则返回false</returns>
        bool Open(string fileName);
        /// <summary>
        /// 检查文件
        /// </summary>
        /// <param name="fileName">文件路径</param>
        /// <returns>成功返回true，否则返回false</returns>
        bool CheckFile(string fileName);
        /// <summary>
        /// 获取打开的图像文件名称
        /// </summary>
        /// <returns>返回图像的文件名称</returns>
        string GetFileName();
        /// <summary>
        /// 保存文件
        /// </summary>
        /// <returns>成功返回true，否则返回false</returns>
        bool Save();
        /// <summary>
        /// 文件另存为
        /// </summary>
        /// <param name="fileName">文件名称</param>
        /// <returns>成功返回true，否则返回false</returns>
        bool SaveAs(string fileName);
        /// <summary>
        /// 关闭文件
        /// </summary>
        void Close();
        /// <summary>
        /// 获取红外图像
        /// </summary>
        /// <returns>红外图像</returns>
        Bitmap GetThermalImage();
        /// <summary>
        /// 获取可见光图像
        /// </summary>
        /// <returns>可见光图像</returns>
        Bitmap GetVisualImage();
        /// <summary>
        /// 获取调色板图像
        /// </summary>
        /// <returns>调色板图像</returns>
        Bitmap GetPaletteImage();
        /// <summary>
        /// 获取红外图像的大小
        /// </summary>
        /// <returns>红外图像的大小实例</returns>
        Size GetThermalSize();
        /// <summary>
        /// 获取图像模式
        /// </summary>
        /// <returns>图像模式实例</returns>
        ViewInfo GetViewInfo();
        /// <summary>
        /// 获取温度范围
        /// </summary>
        /// <returns>温度范围实例</returns>
        Gain GetGain();
        /// <summary>
        /// 设置图像模式
        /// </summary>
        /// <param name="value">图像模式</param>
        /// <returns>成功返回true，否则返回false</returns>
        bool SetViewInfo(ViewInfo value);
        /// <summary>
        /// 获取矩形标记的名称列表
        /// </summary>
        /// <returns>矩形标记的名称列表</returns>
        string[] GetMarkerNames();
        /// <summary>
        /// 根据矩形标记名称获取矩形标记
        /// </summary>
        /// <param name="name">矩形标记名称</param>
        /// <returns>矩形标记实例</returns>
        Marker GetMarker(string name);
        /// <summary>
        /// 保存矩形标记
        /// </summary>
        /// <param name="marker">矩形标记的实例</param>
        /// <returns>成功返回true，否则返回false</returns>
        bool SetMarker(Marker marker);
        /// <summary>
        /// 删除矩形标记
        /// </summary>
        /// <param name="name">矩形标记名称</param>
        /// <returns>成功返回true，否则返回false</returns>
        bool RemoveMarker(string name);
        /// <summary>
        /// 重命名矩形标记
        /// </summary>
        /// <param name="fromName">旧矩形标记名称</param>
        /// <param name="toName">新矩形标记名称</param>
        /// <returns>成功返回true，否则返回false</returns>
        bool RenameMarker(string fromName, string toName);
        /// <summary>
        /// 获取温度参数
        /// </summary>
        /// <returns>温度参数实例</returns>
        ThermalParams GetThermalParams();
    }
}
