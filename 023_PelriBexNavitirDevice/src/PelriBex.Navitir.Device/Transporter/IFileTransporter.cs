namespace PelriBex.Navitir.Device.Transporter
{
    using System.Collections.Generic;
    using Model;

    /// <summary>
    /// 简要描述：设备文件传输接口
    /// 创建日期：2021/04/08
    /// </summary>
    public interface IFileTransporter
    {
        /// <summary>
        /// 把本地文件上传到指定设备中.
        /// </summary>
        /// <param name="fileItemList">本地文件集合.</param>
        /// <returns>操作结果</returns>
        bool Upload(List<FileItem> fileItemList);

        /// <summary>
        /// 把本地文件上传到指定设备中.
        /// </summary>
        /// <param name="fileItem">一个本地文件.</param>
        /// <returns>操作结果</returns>
        bool Upload(FileItem fileItem);

        /// <summary>
        /// 把指定设备中的文件下载到本地.
        /// </summary>
        /// <param name="fileItemList">本地文件集合.</param>
        /// <returns>操作结果</returns>
        bool Download(List<FileItem> fileItemList);

        /// <summary>
        /// 把指定设备中的文件下载到本地.
        /// </summary>
        /// <param name="fileItem">一个本地文件.</param>
        /// <returns>操作结果</returns>
        bool Download(FileItem fileItem);

        /// <summary>
        /// 释放资源.
        /// </summary>
        void Relase();
    }
}
