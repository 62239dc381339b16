/*
 * Lists a fixed set of tasks for upload and sends each one in turn. The constructor stores the
 * task DTOs and BindView attaches the view. LoadData turns each task into a row marked as waiting,
 * with the ledger name looked up locally, and gives the rows to the view. Upload then uploads each
 * row's task and reports success or failure for that row, so LoadData must run with a view bound
 * before Upload.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.Navitir.Controller.ViewModel.Task;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Service;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelriBex.Navitir.Types;
namespace PelriBex.Navitir.Controller.Task
{
    /// <summary>
    /// 任务上传控制器
    /// </summary>
    public class TaskUploadController
    {
        /// <summary>
        /// 待上传任务列表
        /// </summary>
        private List<TaskDTO> uploadTaskList;
        /// <summary>
        /// 任务上传界面
        /// </summary>
        private ITaskUploadViewModel mView;
        /// <summary>
        /// 待的上传任务视图列表
        /// </summary>
        private List<UploadTaskVO> uploadTaskVOList;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="taskList"></param>
        public TaskUploadController(List<TaskDTO> taskList)
        {
            // The list is stored as given; rows are built from it later in LoadData.
            this.uploadTaskList = taskList;
        }

        /// <summary>
        /// 绑定任务管理界面
        /// </summary>
        public void BindView(ITaskUploadViewModel view)
        {
            this.mView = view;
        }
        /// <summary>
        /// 获取台账
        /// </summary>
        /// <param name="ledgerId"></param>
        /// <returns></returns>
        private LedgerDTO GetLedger(string ledgerId)
        {
            // A new local ledger query service is created for each lookup.
            var getResult = new QueryLocalLedgerService().GetLedger(new LedgerID(ledgerId));
            if (getResult.IsSuccess)
            {
                return getResult.Data;
            }
            // If the ledger cannot be read, the caller leaves the row's ledger name unset.
            return null;
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData()
        {
            // Without a bound view, no rows are built, so uploadTaskVOList stays null.
            if (mView != null)
            {
                this.uploadTaskVOList = new List<UploadTaskVO>();
                int rowIndex = 0;
                foreach (var taskDTO in uploadTaskList)
                {
                    UploadTaskVO uploadTaskVO = new UploadTaskVO();
                    // Rows are numbered from 0 in the order of the task list passed to the
                    // constructor.
                    uploadTaskVO.RowIndex = rowIndex++;
                    uploadTaskVO.ID = taskDTO.ID;
                    uploadTaskVO.Name = taskDTO.Name;
                    uploadTaskVO.CreateDate = taskDTO.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss");
                    var ledger = GetLedger(taskDTO.LedgerID);
                    if (ledger != null)
                    {
                        uploadTaskVO.LedgerName = ledger.Name;
                    }
                    // Every row starts with the waiting status text; the view's OnSuccess and
                    // OnFailed callbacks handle later changes.
                    uploadTaskVO.Status = LanguageUtil.GetLanguageStr("ResToBeUploaded");
                    this.uploadTaskVOList.Add(uploadTaskVO);
                }
                mView.UploadTaskList = uploadTaskVOList;
            }
        }

        /// <summary>
        /// 上传
        /// </summary>
        public void Upload()
        {
            // Iterates over the rows built by LoadData, not over the DTO list. Uploads run one
            // after another on the calling thread.
            foreach (var taskVO in this.uploadTaskVOList)
            {
                // Each task is uploaded by ID through a new upload service.
                var uploadResult = new UploadTaskService().Upload(new TaskID(taskVO.ID));
                // The upload still happens when no view is bound, but its result is not reported.
                if (mView != null)
                {
                    if (uploadResult.IsSuccess)
                    {
                        mView.OnSuccess(taskVO);
                    }
                    else
                    {
                        // Passes the service's message so the view can show why this row failed.
                        mView.OnFailed(taskVO, uploadResult.Message);
                    }
                }
            }
        }
    }
}
