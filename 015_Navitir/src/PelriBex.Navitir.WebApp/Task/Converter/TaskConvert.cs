/*
 * Maps task DTOs from the application layer to web view models, and maps user edits back onto a
 * task item DTO. Summary and list conversions copy counts and format each date as "yyyy-MM-dd
 * HH:mm:ss". Item conversions resolve the item's inspection point in the LedgerDTO, then that
 * point's device and location. Infrared views read the image file through IRInfoModelUtil, embed
 * the DC and IR images as Base64 through FileUtil, and match rectangle markers to targets by name.
 * Enum defect types travel to the client as integers from GetHashCode, and EditTaskItemDTO casts
 * them back.
 */
using System.Collections.Generic;
using System.IO;
using PelriBex.Navitir.IR.File.Model;
using PelriBex.Navitir.TypeConverter;
using PelriBex.Navitir.WebApp.Daily.ViewModel;
using PelriBex.Navitir.WebApp.IR;
using PelriBex.Navitir.WebApp.Ledger.ViewModel;
using PelriBex.Navitir.WebApp.Task.ViewModel;
using PelriBex.Navitir.WebApp.Task;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;

namespace PelriBex.Navitir.WebApp.Task.Converter
{
    public static class TaskConvert
    {
        /// <summary>
        /// Copies the ledger-level totals and adds one TaskViewInfoModel per task, in TaskDTOList
        /// order. TaskDTOList must not be null, because ForEach is called on it directly.
        /// </summary>
        public static LedgerTaskViewInfoModel ToLedgerTaskViewInfoModel(LedgerTaskDTO ledgerTaskDTO)
        {
            var result = new LedgerTaskViewInfoModel
            {
                Name = ledgerTaskDTO.Name,
                PointCount = ledgerTaskDTO.PointCount,
                HaveModelCount = ledgerTaskDTO.TemplateInspectPointCount,
                Attention = ledgerTaskDTO.AttentionDefectCount,
                Critical = ledgerTaskDTO.CriticalDefectCount,
                Emergency = ledgerTaskDTO.EmergencyDefectCount,
                General = ledgerTaskDTO.GeneralDefectCount,
                Normal = ledgerTaskDTO.NormalDefectCount,
                Unknown = ledgerTaskDTO.UnknownDefectCount,
                TaskViewInfoList = new List<TaskViewInfoModel>()
            };

            ledgerTaskDTO.TaskDTOList.ForEach(a =>
            {
                result.TaskViewInfoList.Add(new TaskViewInfoModel
                {
                    ID = a.ID,
                    LedgerID = a.LedgerID,
                    Name = a.Name,
                    CreateDate = a.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss"),
                    CompletedPoints = a.CompletedPoint,
                    Attention = a.AttentionDefectCount,
                    Critical = a.CriticalDefectCount,
                    Emergency = a.EmergencyDefectCount,
                    General = a.GeneralDefectCount,
                    Normal = a.NormalDefectCount,
                    Unknown = a.UnknownDefectCount
                });
            });

            return result;
        }

        /// <summary>
        /// Builds the task header and converts every item in taskDTO.TaskItemList through
        /// ToTaskItemInfoModel2, keeping list order.
        /// </summary>
        public static TaskInfoModel ToTaskInfoModel(TaskDTO taskDTO, LedgerDTO ledgerDTO)
        {
            var result = new TaskInfoModel
            {
                ID = taskDTO.ID,
                LedgerID = taskDTO.LedgerID,
                Name = taskDTO.Name,
                CreateDate = taskDTO.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss"),
                UserName = taskDTO.UserName,
                TaskItemInfoList = new List<TaskItemInfoModel>()
            };

            taskDTO.TaskItemList.ForEach(a =>
            {
                result.TaskItemInfoList.Add(TaskConvert.ToTaskItemInfoModel2(a, ledgerDTO));
            });

            return result;
        }

        /// <summary>
        /// Same header as the other overload, but only the caller-supplied taskItemList is
        /// converted, so a filtered or paged subset of items can be returned.
        /// </summary>
        public static TaskInfoModel ToTaskInfoModel(TaskDTO taskDTO, List<TaskItemDTO> taskItemList, LedgerDTO ledgerDTO)
        {
            var result = new TaskInfoModel
            {
                ID = taskDTO.ID,
                LedgerID = taskDTO.LedgerID,
                Name = taskDTO.Name,
                CreateDate = taskDTO.CreatedDate.ToString("yyyy-MM-dd HH:mm:ss"),
                UserName = taskDTO.UserName,
                TaskItemInfoList = new List<TaskItemInfoModel>()
            };

            taskItemList.ForEach(a =>
            {
                result.TaskItemInfoList.Add(TaskConvert.ToTaskItemInfoModel2(a, ledgerDTO));
            });

            return result;
        }

        public static TaskItemInfoModel ToTaskItemInfoModel2(TaskItemDTO taskItemDTO, LedgerDTO ledgerDTO)
        {
            // The item's PointId must exist in the ledger, and so must that point's device and
            // location. A miss leaves null, and the member reads below then throw
            // NullReferenceException. All matches are ordinal and case-sensitive.
            var point = ledgerDTO.InspectionPointList.Find(a => string.Equals(a.ID, taskItemDTO.PointId));
            var device = ledgerDTO.DeviceList.Find(a => string.Equals(a.ID, point.DeviceID));
            var location = ledgerDTO.LocationList.Find(a => string.Equals(a.ID, point.LocationID));

            var result = new TaskItemInfoModel()
            {
                ID = taskItemDTO.ID,
                LedgerID = ledgerDTO.ID,
                Device = device.Name,
                DeviceNo = device.DeviceNo,
                Location = location.Name,
                Part = point.Part,
                Phase = point.Phase,
                ShootDate = taskItemDTO.ShotDate.ToString("yyyy-MM-dd HH:mm:ss"),
                SystemDefectText = DefectTypeConvert.GetDefectDescribe(taskItemDTO.SystemDefectType),
                SystemDefectType = taskItemDTO.SystemDefectType.GetHashCode(),
                UserDefectText = DefectTypeConvert.GetDefectDescribe(taskItemDTO.UserDefectType),
                UserDefectType = taskItemDTO.UserDefectType.GetHashCode()
            };

            return result;
        }

        /// <summary>
        /// Builds the full item view: location and device resolved as in ToTaskItemInfoModel2, plus
        /// environment and measurement values, both images, and one entry per target.
        /// </summary>
        public static TaskItemModel ToTaskItemInfoModel(TaskItemDTO taskItemDTO, LedgerDTO ledgerDTO)
        {
            var point = ledgerDTO.InspectionPointList.Find(a => string.Equals(a.ID, taskItemDTO.PointId));
            var device = ledgerDTO.DeviceList.Find(a => string.Equals(a.ID, point.DeviceID));
            var location = ledgerDTO.LocationList.Find(a => string.Equals(a.ID, point.LocationID));

            // The infrared file at IRPath supplies the DC and IR image paths, the image size, the
            // view model and the rectangle markers used for target positions.
            var irInfoModel = IRInfoModelUtil.GetIRInfoModel(taskItemDTO.IRPath);

            // AttachmentItemCount treats a null attachment list as zero. Both images are read from
            // disk and embedded whole as Base64, so the response grows with file size.
            var result = new TaskItemModel()
            {
                ID = taskItemDTO.ID,
                LedgerID = ledgerDTO.ID,
                Device = device.Name,
                DeviceNo = device.DeviceNo,
                Location = location.Name,
                Part = point.Part,
                Phase = point.Phase,
                ShootDate = taskItemDTO.ShotDate.ToString("yyyy-MM-dd HH:mm:ss"),
                Environment = new EnvironmentModel
                {
                    Humidity = taskItemDTO.Humidity,
                    Temperature = taskItemDTO.Temperature,
                    Weather = taskItemDTO.Weather,
                    WindSpeed = taskItemDTO.WindSpeed
                },
                Measure = new MeasureModel
                {
                    Distance = taskItemDTO.Distance,
                    Emissivity = taskItemDTO.Emissivity
                },
                InspectTargetList = new List<InspectTargetModel>(),
                AttachmentItemCount = taskItemDTO.AttachmentList == null ? 0 : taskItemDTO.AttachmentList.Count,
                TemplateImage = new TemplateImageModel
                {
                    DcImageData = FileUtil.FileToBase64String(irInfoModel.DCPath),
                    IrImageData = FileUtil.FileToBase64String(irInfoModel.IRPath),
                    Height = irInfoModel.Height,
                    Width = irInfoModel.Width,
                    ViewModel = irInfoModel.ViewModel
                }
            };

            // One InspectTargetModel is produced per target, in order; TargetList must not be
            // null.
            taskItemDTO.TargetList.ForEach(target =>
            {
                // Each target ID must parse as an int, or int.Parse throws FormatException.
                // IndependentEnable is always true. TargetLocation starts as a fresh
                // TargetLocationModel and is replaced only when a marker matches.
                var item = new InspectTargetModel
                {
                    Id = int.Parse(target.ID),
                    Name = target.Name,
                    TaskItemID = taskItemDTO.ID,
                    IndependentEnable = true,
                    Emissivity = target.Emissivity,
                    MaxTemperature = target.MaxTemperature,
                    MinTemperature = target.MinTemperature,
                    SystemDefectText = target.SystemDefectText,
                    SystemDefectType = target.SystemDefectType.GetHashCode(),
                    UserDefectText = target.UserDefectText,
                    UserDefectType = target.UserDefectType.GetHashCode(),
                    TargetLocation = new TargetLocationModel()
                };

                // A marker is matched to a target by exact name, and the first match wins. A
                // target with no same-named marker keeps the default location, and a null marker
                // list skips matching entirely.
                if (irInfoModel.RetangleMarkers != null)
                {
                    // 检测区域
                    var exist = irInfoModel.RetangleMarkers.Find(a => string.Equals(a.Name, target.Name));
                    if (exist != null)
                    {
                        item.TargetLocation = new TargetLocationModel()
                        {
                            X = exist.Location.X,
                            Y = exist.Location.Y,
                            Height = exist.Location.Height,
                            Width = exist.Location.Width
                        };

                    }
                }

                result.InspectTargetList.Add(item);
            });

            return result;
        }

        /// <summary>
        /// A null AttachmentList gives an empty AttachImageList. The ID is the Base64 of the file
        /// name only, without its folder, and the thumbnail is the whole IR file as Base64.
        /// </summary>
        public static TaskItemAttachModels ToTaskItemAttachmentModel(TaskItemDTO taskItemDTO)
        {
            var result = new TaskItemAttachModels()
            {
                AttachImageList = new List<TaskItemAttachModel>()
            };

            taskItemDTO.AttachmentList?.ForEach(attachment =>
            {
                result.AttachImageList.Add(new TaskItemAttachModel
                {
                    ID = FileUtil.StringToBase64String(Path.GetFileName(attachment.IRPath)),
                    Thumbnail = FileUtil.FileToBase64String(attachment.IRPath)
                });
            });

            return result;
        }

        /// <summary>
        /// Builds one attachment's detail view from its own infrared file, with both images, the
        /// size, the shot date and every marker rectangle.
        /// </summary>
        public static TaskItemAttachInfoModel ToTaskItemAttachInfoModel(AttachmentDTO attachmentDTO)
        {
            var irInfoModel = IRInfoModelUtil.GetIRInfoModel(attachmentDTO.IRPath);

            var result = new TaskItemAttachInfoModel()
            {
                Height = irInfoModel.Height,
                Width = irInfoModel.Width,
                DcImageData = FileUtil.FileToBase64String(irInfoModel.DCPath),
                IrImageData = FileUtil.FileToBase64String(irInfoModel.IRPath),
                ShootDate = attachmentDTO.ShotDate.ToString("yyyy-MM-dd HH:mm:ss"),
                ViewModel = irInfoModel.ViewModel,
                TargetLocationList = new List<AttachmentTargetModel>()
            };

            // Unlike the task item view, every marker is listed here by its own name, with no
            // matching against targets; a null marker list leaves the list empty.
            if (irInfoModel.RetangleMarkers != null)
            {
                irInfoModel.RetangleMarkers.ForEach(attachment =>
                {
                    result.TargetLocationList.Add(new AttachmentTargetModel
                    {
                        Name = attachment.Name,
                        TargetLocation = new TargetLocationModel()
                        {
                            Height = attachment.Location.Height,
                            Width = attachment.Location.Width,
                            X = attachment.Location.X,
                            Y = attachment.Location.Y
                        }
                    });
                });
            }

            return result;
        }

        /// <summary>
        /// Overwrites the environment fields and the distance in place on the caller's DTO, which
        /// becomes the edited object.
        /// </summary>
        public static void EditTaskItemDTO(UpdateTaskItemInfoModel updateTaskItemInfoModel, TaskItemDTO taskItemDTO)
        {
            taskItemDTO.Weather = updateTaskItemInfoModel.Weather;
            taskItemDTO.WindSpeed = updateTaskItemInfoModel.WindSpeed;
            taskItemDTO.Temperature = updateTaskItemInfoModel.Temperature;
            taskItemDTO.Humidity = updateTaskItemInfoModel.Humidity;
            taskItemDTO.Distance = updateTaskItemInfoModel.Distance;

            // Targets are matched by the string form of the model's int ID. For example, ID 3
            // becomes "3", which matches a DTO ID of "3" but not "03". DTO targets with no match
            // keep their values, and model entries with no DTO target are ignored. TargetInfoList
            // must not be null.
            for (int i = 0; i < taskItemDTO.TargetList.Count; i++)
            {
                var taskItemDataTargetDTO = taskItemDTO.TargetList[i];
                var targetInfoModel = updateTaskItemInfoModel.TargetInfoList.Find(a => string.Equals(a.ID.ToString(), taskItemDataTargetDTO.ID));
                if (targetInfoModel != null)
                {
                    taskItemDataTargetDTO.UserDefectText = targetInfoModel.UserDefectText;
                    // The integer from the client is cast straight to DefectType. C# accepts any
                    // int here, including values the enum does not define.
                    taskItemDataTargetDTO.UserDefectType = (PelriBex.Navitir.Types.DefectType)targetInfoModel.UserDefectType;
                }
            }
        }
    }
}
