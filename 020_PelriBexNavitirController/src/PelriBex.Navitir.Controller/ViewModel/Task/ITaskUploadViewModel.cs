using PelriBex.Navitir.Controller.VO.Task;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Task
{
    /// <summary>
    /// 上传任务记录界面模型接口
    /// </summary>
    public interface ITaskUploadViewModel
    {
        /// <summary>
        /// 要上传的记录集合
        /// </summary>
        List<UploadTaskVO> UploadTaskList { set; }

        /// <summary>
        /// 指定记录上传成功
        /// </summary>
        /// <param name="uploadTaskVO">记录实体</param>
        void OnSuccess(UploadTaskVO uploadTaskVO);
        /// <summary>
        /// 指定记录上传失败
        /// </summary>
        /// <param name="uploadTaskVO">上传记录实体</param>
        void OnFailed(UploadTaskVO uploadTaskVO, string message);
    }
}
