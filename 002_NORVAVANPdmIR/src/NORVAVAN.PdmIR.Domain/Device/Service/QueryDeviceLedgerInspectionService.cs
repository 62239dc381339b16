/*
 * Builds a per-point view of a ledger's inspection data as read from a device. GetLedgerData loads
 * the device's ledger, its task list and its daily-sampling data, and filters task items and daily
 * items by the query time. It then groups those items under each inspection point of the ledger by
 * PointID, together with the attachments and targets they carry. The result holds one
 * PointInspectionData for each ledger point, including points with no matching data.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Statistics.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Task.Repository;
using System.Collections.Generic;


namespace NORVAVAN.PdmIR.Domain.Device.Service
{
    public class QueryDeviceLedgerInspectionService
    {
        private readonly IDeviceLedgerRepository ledgerRepository;
        private readonly IDeviceTaskRepository taskRepository;
        private readonly IDeviceLedgerDailyRepository ledgerDailyRepository;


        public QueryDeviceLedgerInspectionService()
        {
            ledgerRepository = IoCHelper.GetInstance<IDeviceLedgerRepository>();
            taskRepository = IoCHelper.GetInstance<IDeviceTaskRepository>();
            ledgerDailyRepository = IoCHelper.GetInstance<IDeviceLedgerDailyRepository>();
        }

        public LedgerInspectionData GetLedgerData(LedgerID ledgerID, QueryTime queryTime, DeviceID deviceID)
        {
            var ledgerInspectionDataView = new LedgerInspectionData();

            ledgerInspectionDataView.LedgerId = ledgerID.ID;

            ledgerInspectionDataView.pointInspectionDatas = new List<PointInspectionData>();

            // The ledger and task list are read from the results' Data; both are dereferenced in
            // the loops below.
            var ledger = ledgerRepository.GetLedger(ledgerID, deviceID).Data;

            var taskList = taskRepository.QueryList(ledgerID, deviceID).Data;

            // The daily data is looked up for the ledger object just loaded from the device; a
            // null result skips the daily loop.
            LedgerDailyData ledgerDailyData = ledgerDailyRepository.GetLedgerDailyData(ledger, deviceID);

            //巡检任务
            List<TaskItemData> taskItemDataList = new List<TaskItemData>();
            // Items from all tasks are merged before grouping, so a point collects matching items
            // from every task of the ledger within the query time.
            foreach (var task in taskList)
            {
                var taskItemDataList1 = task.QueryTaskItem(queryTime);
                taskItemDataList.AddRange(taskItemDataList1);
            }

            //日常采样
            List<DailyInspectData> dailyinspectDataList = new List<DailyInspectData>();
            if (ledgerDailyData != null)
            {
                foreach (var pointDailyData in ledgerDailyData.PointDailyDataList)
                {
                    var dailyInspectDataList1 = pointDailyData.QueryDailyItem(queryTime);
                    dailyinspectDataList.AddRange(dailyInspectDataList1);
                }
            }

            //查询需要显示的巡检点
            foreach (var point in ledger.InspectionPointList)
            {
                // Every point gets fresh empty lists, so points without data still appear in the
                // view with zero entries.
                var pointInspectionData = new PointInspectionData();

                pointInspectionData.ID = point.ID;
                pointInspectionData.TaskItemDatas = new List<TaskItemData>();
                pointInspectionData.DailyItemDatas = new List<DailyInspectData>();
                pointInspectionData.AttachDatas = new List<AttachData>();
                pointInspectionData.TargetDatas = new List<TargetData>();

                //获取巡检点下面的数据：巡检备注 + 巡检-日常采样依附个数 + 巡检-日常采样
                pointInspectionData.TaskItemDatas.AddRange(taskItemDataList.FindAll((p) => p.PointID == point.ID));
                pointInspectionData.DailyItemDatas.AddRange(dailyinspectDataList.FindAll((p) => p.PointID == point.ID));

                // Attachments come only from task items, while targets come from both task and
                // daily items. For example, two task items with one target each plus one daily
                // item with one target give the point three targets.
                foreach (var taskItemData in pointInspectionData.TaskItemDatas)
                {
                    pointInspectionData.AttachDatas.AddRange(taskItemData.AttachmentList);
                    pointInspectionData.TargetDatas.AddRange(taskItemData.TargetList);
                }

                foreach (var dailyInspectData in pointInspectionData.DailyItemDatas)
                {
                    pointInspectionData.TargetDatas.AddRange(dailyInspectData.TargetList);
                }

                ledgerInspectionDataView.pointInspectionDatas.Add(pointInspectionData);
            }

            return ledgerInspectionDataView;
        }
    }
}
