/*
 * Maps one stored inspection-data record to the API's InspectionDataDto. Flat fields are copied
 * and the shot time is formatted as text. Image paths are cut down to file names. Environment
 * readings, distance and per-target ROI values go into nested objects.
 */
using PelriBex.Navitir.WebApi.Task.Model;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using System.Collections.Generic;
using IO = System.IO;


namespace PelriBex.Navitir.WebApi.Converter
{
    public class DailyConvert
    {
        public static InspectionDataDto ToVO(InspectDataDTO dto)
        {
            var result = new InspectionDataDto();

            result.ID = dto.ID;
            result.InspectionPointId = dto.PointID;
            result.SystemDefectText = ""; //目前巡检点层面未保存系统缺陷等级描述
            result.SystemDefectType = dto.SystemDefectResult;
            result.UserDefectType = dto.UserDefectResult;

            // Fixed 24-hour local format with no time zone or milliseconds.
            result.ShotDate = dto.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            // Only the file name is exposed, so a stored path ending in \ir\a.jpg becomes a.jpg; a
            // null path stays null.
            result.IRFileName = IO.Path.GetFileName(dto.IRPath);
            result.DCFileName = IO.Path.GetFileName(dto.DCPath);

            result.Environment = new EnvironmentDto();
            result.Environment.Humidity = dto.Humidity;
            result.Environment.Temperature = dto.Temperature;
            result.Environment.Weather = dto.Weather;
            result.Environment.WindSpeed = dto.WindSpeed;

            result.Measure = new MeasureDto();
            result.Measure.Distance = dto.Distance;

            // RoiDatas stays null rather than an empty list when the record has no target list; an
            // empty target list gives an empty list.
            if (dto.TargetInspectDataList != null)
            {
                result.RoiDatas = new List<RoiDto>();
                foreach (var target in dto.TargetInspectDataList)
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

            //AttachmentList(B1业务模型)在巡检点层面未保存
            return result;
        }
    }
}
