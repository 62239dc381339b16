using System.Collections.Generic;
using System.Drawing;
using PelriBex.Navitir.IR.File.Model;

namespace PelriBex.Navitir.IR.File.Adapter
{
    /// <summary>
    /// Format-neutral view of one infrared image file, expressed only in the File.Model types
    /// rather than native SDK types. Every bool result reports success, so callers must check it
    /// before relying on the file's state. DeleteMarker and RenameMarker address a marker only by
    /// its Name, so the name acts as the marker's key within the file, and two markers sharing one
    /// name cannot be told apart through this interface. GetVisualImage may return null when the
    /// file holds no visual image. IsVisualImageVaild lets a caller test for that first.
    /// </summary>
    public interface IIRFileAdapter
    {
        /// <summary>
        /// 打开红外图像文件
        /// </summary>
        /// <param name="fileName">图像文件路径</param>
        /// <returns>成功返回true，否则返回false</returns>
        bool Open(string fileName);
        /// <summary>
        /// 复制文件到临时文件夹，然后打开该文件，这样可以避免处理同时打开源文件
        /// </summary>
        /// <param name="fileName">打开原文件地址</param>
        /// <returns>成功返回true，否则返回false</returns>
        bool OpenCopy(string fileName);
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
        /// 获取红外图像数据
        /// </summary>
        /// <returns>返回返回红外图像数据ImageFrame的实例</returns>
        ImageFrame GetImage();
        /// <summary>
        /// 获取红外图像大小
        /// </summary>
        /// <returns>返回红外图像的大小</returns>
        Size GetThermalSize();
        /// <summary>
        /// 获取可见光图像
        /// </summary>
        /// <returns>返回可见光图像，返回null如果该文件中没有可见光图像</returns>
        Image GetVisualImage();
        /// <summary>
        /// 判断可见光图像是否有效
        /// </summary>
        /// <returns>有可见光图像返回true，否则返回false</returns>
        bool IsVisualImageVaild();
        /// <summary>
        /// 获取当前图像的模式
        /// </summary>
        /// <returns>返回图像模式枚举项</returns>
        IRViewMode GetViewModel();
        /// <summary>
        /// 设置当前图像的模式
        /// </summary>
        /// <param name="mode">图像模式枚举项</param>
        /// <returns>成功返回true，否则返回false</returns>
        bool SetViewModel(IRViewMode mode);
        /// <summary>
        /// 获取调色板信息
        /// </summary>
        /// <returns>调色板信息的实例</returns>
        PaletteData GetPalette();
        /// <summary>
        /// 获取图像文件携带的矩形区域列表
        /// </summary>
        /// <returns>矩形区域列表</returns>
        List<RetangleMarker> GetMarkerList();
        /// <summary>
        /// 增加一个矩形区域
        /// </summary>
        /// <param name="marker">矩形区域对象</param>
        /// <returns>成功返回true，否则返回false</returns>
        bool SaveMarker(RetangleMarker marker);
        /// <summary>
        /// 更新矩形位置
        /// </summary>
        /// <param name="rectMarker">矩形区域</param>
        /// <returns>成功返回true，否则返回false</returns>
        bool UpdateMarker(RetangleMarker rectMarker);
        /// <summary>
        /// 删除矩形区域
        /// </summary>
        /// <param name="name">矩形区域名称</param>
        /// <returns>成功返回true，否则返回false</returns>
        bool DeleteMarker(string name);
        /// <summary>
        /// 清空所有的矩形区域
        /// </summary>
        void ClearMarker();
        /// <summary>
        /// 修改矩形区域的名称
        /// </summary>
        /// <param name="oldName">旧名称</param>
        /// <param name="newName">新名称</param>
        /// <returns>成功返回true，否则返回false</returns>
        bool RenameMarker(string oldName, string newName);
        /// <summary>
        /// 关闭文件
        /// </summary>
        void Close();
    }
}
