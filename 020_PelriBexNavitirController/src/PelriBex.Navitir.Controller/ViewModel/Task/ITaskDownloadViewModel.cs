using PelriBex.Navitir.Controller.VO.Task;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Task
{
    /// <summary>
    /// 下载任务记录界面模型接口
    /// </summary>
    public interface ITaskDownloadViewModel
    {
        /// <summary>
        /// 要下载的记录集合
        /// </summary>
        List<DownloadTaskVO> DownloadTaskList { set; }

        /// <summary>
        /// 指定记录下载成功
        /// </summary>
        /// <param name="downloadTaskVO">记录实体</param>
        void OnSuccess(DownloadTaskVO downloadTaskVO);
        /// <summary>
        /// 指定记录下载失败
        /// </summary>
        /// <param name="downloadTaskVO">下载记录实体</param>
        void OnFailed(DownloadTaskVO downloadTaskVO);
    }
}
