/*
 * Maps one task inspection item to TaskInspectionDataDto, in the same layout as the daily
 * conversion. Unlike that one, it keeps the image paths as stored and derives the user defect text
 * from the targets. It also turns attachments into detail-diagnosis entries, each with its own
 * formatted shot time.
 */
using PelriBex.Navitir.WebApi.Task.Model;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System.Collections.Generic;
using System.Linq;
namespace PelriBex.Navitir.WebApi.Converter
{
    public class TaskConvert
    {
        public static TaskInspectionDataDto ToVO(TaskItemDTO dto)
        {
            var result = new TaskInspectionDataDto();
            result.ID = dto.ID;
            result.InspectionPointId = dto.PointId;
            result.SystemDefectText = ""; //目前巡检点层面未保存系统缺陷等级描述
            result.SystemDefectType = dto.SystemDefectType;
            //取目标最高级别的缺陷描述
            result.UserDefectText = dto.TargetList?.OrderByDescending(p => p.UserDefectType).FirstOrDefault()?.UserDefectText;
            result.UserDefectType = dto.UserDefectType;

            result.ShotDate = dto.ShotDate.ToString("yyyy-MM-dd HH:mm:ss");
            // Paths are copied whole here, not reduced to file names.
            result.IRFileName = dto.IRPath;
            result.DCFileName = dto.DCPath;

            result.Environment = new EnvironmentDto();
            result.Environment.Humidity = dto.Humidity;
            result.Environment.Temperature = dto.Temperature;
            result.Environment.Weather = dto.Weather;
            result.Environment.WindSpeed = dto.WindSpeed;

            result.Measure = new MeasureDto();
            result.Measure.Distance = dto.Distance;

            // Null lists leave RoiDatas and DetailDiagnosisDatas null; empty lists give empty
            // collections.
            if (dto.TargetList != null)
            {
                result.RoiDatas = new List<RoiDto>();
                foreach (var target in dto.TargetList)
                {
                    var targetResult = new RoiDto();
                    targetResult.Max = target.MaxTemperature;
                    targetResult.Min = target.MinTemperature;
                    targetResult.Name = target.Name;
                    targetResult.SystemDefectText = target.SystemDefectText;
                    targetResult.SystemDefectType = target.SystemDefectType;
                    targetResult.UserDefectText = target.UserDefectText;
                    targetResult.UserDefectType = target.UserDefectType;
                    result.RoiDatas.Add(targetResult);
                }
            }

            if (dto.AttachmentList != null)
            {
                result.DetailDiagnosisDatas = new List<DetailDiagnosisDto>();
                foreach (var attachment in dto.AttachmentList)
                {
                    var detail = new DetailDiagnosisDto();
                    detail.IRFileName = attachment.IRPath;
                    detail.DCFileName = attachment.DCPath;
                    detail.ShotDate = attachment.ShotDate.ToString("yyyy-MM-dd HH:mm:ss");
                    result.DetailDiagnosisDatas.Add(detail);
                }
            }
            return result;
        }
    }
}
