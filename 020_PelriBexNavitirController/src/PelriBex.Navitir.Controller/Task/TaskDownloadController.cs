/*
 * Downloads a fixed list of cloud tasks and reports per-task progress to a view. LoadData turns
 * the list into rows marked as awaiting download, and Download walks those rows, calling the
 * download service once per task and reporting each success or failure. Download reads the rows
 * LoadData built, so LoadData must first run with a view bound.
 */
using System.Collections.Generic;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Service;

namespace PelriBex.Navitir.Controller.Task
{
    /// <summary>
    /// 作业下载控制器.
    /// </summary>
    public class TaskDownloadController
    {
        /// <summary>
        /// 视图.
        /// </summary>
        private ITaskDownloadViewModel mView;

        /// <summary>
        /// 下载作业列表.
        /// </summary>
        private List<TaskInfoDTO> downloadTaskList;

        /// <summary>
        /// 下载作业VO列表.
        /// </summary>
        private List<DownloadTaskVO> downloadTaskVOList;

        /// <summary>
        /// 构造函数.
        /// </summary>
        /// <param name="downloadTaskList">下载作业列表.</param>
        public TaskDownloadController(List<TaskInfoDTO> downloadTaskList)
        {
            // The list is kept as given; rows are built from it in LoadData.
            this.downloadTaskList = downloadTaskList;
        }

        /// <summary>
        /// 绑定视图.
        /// </summary>
        /// <param name="view">视图.</param>
        public void BindView(ITaskDownloadViewModel view)
        {
            mView = view;
        }

        /// <summary>
        /// 加载数据.
        /// </summary>
        public void LoadData()
        {
            // Without a bound view nothing is built, and the row list keeps its earlier value.
            if (mView != null)
            {
                downloadTaskVOList = new List<DownloadTaskVO>();
                int index = 0;
                foreach (TaskInfoDTO dto in downloadTaskList)
                {
                    DownloadTaskVO vo = new DownloadTaskVO();
                    // RowIndex counts from 0 in list order.
                    vo.RowIndex = index++;
                    vo.ID = dto.ID;
                    vo.Name = dto.Name;
                    vo.CreateDate = dto.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss");
                    vo.LedgerName = dto.LedgerName;
                    vo.Status = LanguageUtil.GetLanguageStr("ResToBeDownload");
                    downloadTaskVOList.Add(vo);
                }

                mView.DownloadTaskList = downloadTaskVOList;
            }            
        }

        /// <summary>
        /// 下载.
        /// </summary>
        public void Download()
        {
            // One task's failure does not stop the rest; each task gets its own service instance
            // and its own callback.
            foreach (DownloadTaskVO taskVO in downloadTaskVOList)
            {
                DownloadTaskService downloadService = new DownloadTaskService();
                var result = downloadService.Download(new TaskID(taskVO.ID));
                if (result.IsSuccess)
                {
                    if (mView != null)
                        mView.OnSuccess(taskVO);
                }
                else
                {
                    // The message is stored on the row before OnFailed is called, so the view can
                    // show it.
                    taskVO.ErrorMessage = result.Message;
                    if (mView != null)
                        mView.OnFailed(taskVO);
                }
            }

            // Published once after the loop whatever the outcomes, even if every download failed.
            PelriBex.EventBus.EventBus.Current.Publish(new TaskEvent(TaskEventType.Import));
        }
    }
}
