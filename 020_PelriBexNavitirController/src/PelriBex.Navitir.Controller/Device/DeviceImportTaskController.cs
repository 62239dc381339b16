/*
 * Lists the tasks stored on connected devices, filters them by task or ledger name, and imports
 * the checked tasks to local storage. The task list reloads whenever the event bus reports a new
 * device, a disconnect or a connection-status change, until Release unsubscribes.
 * GetValidSynTaskList filters the checked rows. It asks before overwriting a task that already
 * exists locally, and it drops any task whose detail cannot be fetched or has no items. SynToLocal
 * runs SynTaskToLocal under a wait form, which writes IsSuccess and ResultMessage onto those rows,
 * and GetSysDataResult turns them into result rows. SynToLocal2 hands the same rows to a separate
 * sync controller.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.VO.Task;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Device.ValObject;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Task;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Task.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.Controller.Task;

namespace PelriBex.Navitir.Controller.Device
{
    /// <summary>
    /// 设备导入任务管理器
    /// </summary>
    public class DeviceImportTaskController
    {
        //页面控制类
        protected ITaskImportManyViewModel view;
        /// <summary>
        /// Full task list from the last LoadData, unsorted; FilterData uses it as its source.
        /// </summary>
        private List<TaskImportManyDeviceModelVO> listImportExport;
        /// <summary>
        /// Devices from the last LoadData, narrowed to those that are Connected.
        /// </summary>
        private List<DeviceDTO> deviceList;

        //查询设备任务服务
        private QueryDeviceTaskService queryDeviceTaskService = new QueryDeviceTaskService();

        /// <summary>
        /// Set by SynToLocal and SynToLocal2. SynTaskToLocal iterates it, so one of those must run
        /// first.
        /// </summary>
        private List<TaskImportManyDeviceModelVO> validSynTaskList;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="view"></param>
        public DeviceImportTaskController(ITaskImportManyViewModel view)
        {
            // The handlers are registered here, so each subscribed event triggers LoadData from
            // construction until Release is called.
            this.view = view;
            listImportExport = new List<TaskImportManyDeviceModelVO>();

            //订阅事件， 设备断开连接、 新增设备连接、设备连接状态变化时，重新加载设备
            PelriBex.EventBus.EventBus.Current.Subscribe<NewDeviceEvent>(NewDeviceEventHandler);
            PelriBex.EventBus.EventBus.Current.Subscribe<DisConnectDeviceEvent>(DisConnectDeviceEventHandler);
            PelriBex.EventBus.EventBus.Current.Subscribe<ConnectStatusChangeDeviceEvent>(ConnectStatusChangeDeviceEventHandler);
        }

        /// <summary>
        /// 释放与本单例的相关联系
        /// </summary>
        public void Release()
        {
            // Removes the same three method-group handlers that the constructor added. Delegates
            // with the same target and method compare equal, so the removal matches.
            PelriBex.EventBus.EventBus.Current.Unsubscribe<NewDeviceEvent>(NewDeviceEventHandler);
            PelriBex.EventBus.EventBus.Current.Unsubscribe<DisConnectDeviceEvent>(DisConnectDeviceEventHandler);
            PelriBex.EventBus.EventBus.Current.Unsubscribe<ConnectStatusChangeDeviceEvent>(ConnectStatusChangeDeviceEventHandler);
        }

        private void NewDeviceEventHandler(NewDeviceEvent e)
        {
            LoadData();
        }

        private void DisConnectDeviceEventHandler(DisConnectDeviceEvent e)
        {
            LoadData();
        }

        private void ConnectStatusChangeDeviceEventHandler(ConnectStatusChangeDeviceEvent e)
        {
            LoadData();
        }

        public void LoadData()
        {
            // Every connected device is queried on each reload; nothing is cached between loads.
            deviceList = DetectDeviceService.GetInstance().QueryDeviceList();
            deviceList = deviceList.FindAll(a=>a.DeviceStatus == DeviceStatus.Connected);
            listImportExport = new List<TaskImportManyDeviceModelVO>();
            for (int i = 0; i < deviceList.Count; i++)
            {
                var device = deviceList[i];
                // A device whose task query fails adds no rows.
                var res = queryDeviceTaskService.QueryTask(new DeviceID(device.SerialNumber));
                if (res.IsSuccess)
                {
                    res.Data.ForEach(t =>
                    {
                        TaskImportManyDeviceModelVO taskImportManyDeviceModelVO = new TaskImportManyDeviceModelVO();
                        // Each row starts as not downloaded with an empty error text.
                        taskImportManyDeviceModelVO.DownType = DownType.未下载;
                        taskImportManyDeviceModelVO.DownErrorInfor = "";
                        taskImportManyDeviceModelVO.Name = t.Name;
                        taskImportManyDeviceModelVO.Id = t.ID;
                        taskImportManyDeviceModelVO.LedgerName = t.LedgerName;
                        // Stored as zero-padded, 24-hour text running from year down to second, so
                        // the string sort below gives the same order as the actual times.
                        taskImportManyDeviceModelVO.CreateDateTime = t.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss");
                        taskImportManyDeviceModelVO.DeviceModel = device.Model;
                        taskImportManyDeviceModelVO.DeviceSerinumber = device.SerialNumber;
                        taskImportManyDeviceModelVO.ConnectType = (DeviceConnectType)device.Type.GetHashCode();
                        listImportExport.Add(taskImportManyDeviceModelVO);
                    });
                }
            }
            // The view gets a newest-first copy, while listImportExport keeps device-then-task
            // order.
            this.view.ListTaskExport = listImportExport.OrderByDescending(a=>a.CreateDateTime).ToList();
        }

        public List<TaskImportManyDeviceModelVO> GetValidSynTaskList()
        {
            List<TaskImportManyDeviceModelVO> validDeviceTaskList = new List<TaskImportManyDeviceModelVO>();
            if (view.ListTaskExportChecked != null)
            {
                for (int i = 0; i < view.ListTaskExportChecked.Count; i++)
                {
                    var item = view.ListTaskExportChecked[i];
                    // SynLedger is set on every checked row, including rows that are dropped later
                    // in this loop.
                    item.SynLedger = true;
                    //任务是否存在&&是否确认覆盖
                    if (!new VerifyLocalTaskService().IsTaskExist(new TaskID(item.Id))
                        || view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskCoverTask").Replace("{0}", item.Name)))
                    {
                        // Reached only when the task is not stored locally or the user confirmed
                        // the overwrite. The || short-circuits, so the prompt appears only for
                        // tasks that already exist locally.
                        var queryDataService = queryDeviceTaskService.GetTask(new TaskID(item.Id), new DeviceID(item.DeviceSerinumber));
                        //判断任务详情是否获取到
                        if (!queryDataService.IsSuccess || queryDataService.Data == null|| queryDataService.Data.TaskItemList == null || queryDataService.Data.TaskItemList.Count <=0  )
                        {
                            // A failed fetch, null data, or an empty TaskItemList reports the task
                            // by name and skips it; the remaining rows are still checked.
                            view.ShowMessageDialog(LanguageUtil.GetLanguageStr("ResTaskNoFoundDataInfo").Replace("{0}",item.Name));
                            continue;
                        }
                        
                        validDeviceTaskList.Add(item);
                    }
                }
               
            }
            return validDeviceTaskList;
        }

        /// <summary>
        /// 打开任务详情
        /// </summary>
        public void OpenDetail()
        {
            // Expects a selected row; the detail controller is given that row's device serial and
            // task ID.
            DeviceTaskDetailController deviceTaskDetailController = new DeviceTaskDetailController(
                 view.SelectTaskImportModel.DeviceSerinumber,
                 view.SelectTaskImportModel.Id);
            view.ShowTaskDetailForm(deviceTaskDetailController);
        }

        public bool SynToLocal()
        {
            // When no checked task passes validation, a message is shown and false is returned
            // without opening the wait form.
            validSynTaskList = GetValidSynTaskList();
            if (validSynTaskList.Count == 0)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNoFoundTask"));
                return false;
            }
            // SynTaskToLocal is passed as a delegate. The result rows built next read the
            // IsSuccess and ResultMessage values it writes onto validSynTaskList.
            view.ShowWaitForm(SynTaskToLocal, LanguageUtil.GetLanguageStr("ResSynchronizing"));
            DeviceImportResultController deviceImportResultController = new DeviceImportResultController(GetSysDataResult(validSynTaskList),
                LanguageUtil.GetLanguageStr("ResExportTaskFromDevice"), 
                LanguageUtil.GetLanguageStr("ResTaskName"));
            view.ShowDeviceImportResultForm(deviceImportResultController);
            return true;

        }

        public bool SynToLocal2()
        {
            validSynTaskList = GetValidSynTaskList();
            if (validSynTaskList.Count == 0)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResNoFoundTask"));
                return false;
            }
            // Applies the same validation as SynToLocal, but here the tasks are only repackaged
            // for the sync form.
            List<SynDeviceTaskVO> synDeviceTaskVOList = new List<SynDeviceTaskVO>();
            validSynTaskList.ForEach(task =>
            {
                synDeviceTaskVOList.Add(new SynDeviceTaskVO
                {
                    ID = task.Id,
                    Name = task.Name,
                    DeviceSerialNumber = task.DeviceSerinumber,
                    DeviceModel = task.DeviceModel
                });

            });
            view.ShowSynDeviceTaskForm(new SynDeviceTaskToLocalController(synDeviceTaskVOList));
            return true;

        }

        /// <summary>
        /// Fetches each task again before syncing it. If that fetch fails, IsSuccess and
        /// ResultMessage keep their previous values. Both import events are published once per task
        /// in the loop, whether or not the sync ran.
        /// </summary>
        private void SynTaskToLocal()
        {
            foreach (var item in validSynTaskList)
            {
                //同步任务之前先获取设备上的任务
                var result = queryDeviceTaskService.GetTask(new TaskID(item.Id), new DeviceID(item.DeviceSerinumber));
                if (result.IsSuccess)
                {
                    var res = new SynDeviceTaskService().Syn(new TaskID(item.Id), new DeviceID(item.DeviceSerinumber));
                    item.IsSuccess = res.IsSuccess;
                    item.ResultMessage = res.Message;
                }
                //发布导入任务后事件
                PelriBex.EventBus.EventBus.Current.Publish(new TaskEvent(TaskEventType.Import));
                //发布导入台账后事件
                PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Import));
            }
        }


        public List<DeviceImportResultVO> GetSysDataResult(List<TaskImportManyDeviceModelVO> taskList)
        {
            List<DeviceImportResultVO> deviceImportResults = new List<DeviceImportResultVO>();
            // A null task list gives an empty result list.
            taskList?.ForEach(a =>
            {
                DeviceImportResultVO deviceImportResult = new DeviceImportResultVO(){ DeviceModel = a.DeviceModel, DeviceSerinumber = a.DeviceSerinumber, Name = a.Name };
                deviceImportResult.IsSuccess = a.IsSuccess;
                deviceImportResult.ResultMessage = a.ResultMessage;
                deviceImportResults.Add(deviceImportResult);
            });

            return deviceImportResults;
        }



        public void FilterData()
        {
            // An empty or null search shows the full cached list in load order, not the
            // date-sorted order set by LoadData.
            if (string.IsNullOrEmpty(view.search))
            {
                view.ListTaskExport = listImportExport;
                return;
            }

            // Ordinal, case-sensitive match on either the task name or the ledger name.
            List<TaskImportManyDeviceModelVO> taskManyDeviceModelVOs = listImportExport.FindAll(a => a.Name.Contains(view.search)
                                                                                              || a.LedgerName.Contains(view.search));
            view.ListTaskExport = taskManyDeviceModelVOs;
        }
    }
}
