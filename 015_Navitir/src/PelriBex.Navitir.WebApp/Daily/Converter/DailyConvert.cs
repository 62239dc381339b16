/*
 * Extension methods that turn inspection DTOs into the web view models and copy user edits back
 * onto a DTO. The two "To" methods build new models: one gives a flat list of shots with their
 * targets, the other gives a single shot's detail with its environment, images and target
 * rectangles. UpdateInspectDataDTO goes the other way and changes the DTO it is given in place.
 * Defect types leave as integers and come back through a cast to DefectType.
 */
using PelriBex.Navitir.WebApp.Daily.ViewModel;
using PelriBex.Navitir.IR.File.Model;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System.Collections.Generic;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.Navitir.WebApp.IR;
using PelriBex.Navitir.WebApp.Ledger.ViewModel;

namespace PelriBex.Navitir.WebApp.Daily.Converter
{
    public static class DailyConvert
    {
        /// <summary>
        /// Produces one model per entry in InspectDataList, in the same order, so an empty list
        /// gives an empty result. Each target copies its parent shot's ID into DailyID, which lets
        /// a target be traced back after the list is flattened.
        /// </summary>
        public static List<DailyInspectDataInfoModel> ToDailyInspectDataInfoModel(this PointInspectDataViewDTO pointInspectDataViewDTO)
        {
            List<DailyInspectDataInfoModel> dailyInspectDataInfoList = new List<DailyInspectDataInfoModel>();
            pointInspectDataViewDTO.InspectDataList.ForEach(a =>
            {
                DailyInspectDataInfoModel dailyInspectDataInfo = new DailyInspectDataInfoModel()
                {
                    ID = a.ID,
                    ShootDate = a.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss"),
                    DailyTargetInfoList = new List<DailyTargetInfoModel>()
                };

                a.TargetInspectDataList.ForEach(b =>
                    {
                        dailyInspectDataInfo.DailyTargetInfoList.Add(new DailyTargetInfoModel()
                            {
                                ID = b.ID,
                                Name = b.Name, 
                                DailyID = a.ID,
                                MaxTemperature = b.MaxTemperature,
                                MinTemperature = b.MinTemperature,
                                SystemDefectType = b.SystemDefectType.GetHashCode(),
                                UserDefectType = b.UserDefectType.GetHashCode()
                            });
                    });

                dailyInspectDataInfoList.Add(dailyInspectDataInfo);
            });

            return dailyInspectDataInfoList;
        }

        /// <summary>
        /// Reads the visible and infrared image files from disk and Base64-encodes both on every
        /// call, so the cost grows with image size. The ledger and point IDs come from dailyIDModel
        /// rather than from the DTO.
        /// </summary>
        public static DailyItemInfoModel ToDailyItemInfoModel(this InspectDataDTO inspectData,
            DailyIDModel dailyIDModel, PelriBex.Navitir.WebApp.IR.IRInfoModel iRInfoModel,
            PointTemplateDTO pointTemplateDTO)
        {
            DailyItemInfoModel dailyItemInfoModel = new DailyItemInfoModel()
            {
                ID = inspectData.ID,
                LedgerID = dailyIDModel.LedgerID,
                PointID = dailyIDModel.PointID,
                ShootDate = inspectData.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss"),
                Environment = new EnvironmentModel()
                {
                    Humidity = inspectData.Humidity,
                    Temperature = inspectData.Temperature,
                    Weather = inspectData.Weather,
                    WindSpeed = inspectData.WindSpeed
                },
                Measure = new MeasureModel()
                {
                    Distance = inspectData.Distance,
                    Emissivity = inspectData.Emissivity
                },
                TemplateImage = new TemplateImageModel()
                {
                    DcImageData = FileUtil.FileToBase64String(iRInfoModel.DCPath),
                    IrImageData = FileUtil.FileToBase64String(iRInfoModel.IRPath),
                    Height = iRInfoModel.Height,
                    Width = iRInfoModel.Width,
                    ViewModel = iRInfoModel.ViewModel
                },
                InspectTargetList = new List<InspectTargetModel>()
            };

            inspectData.TargetInspectDataList.ForEach(target =>
            {
                InspectTargetModel iTModel = new InspectTargetModel()
                {
                    Id = System.Convert.ToInt32(target.ID),
                    Name = target.Name,
                    Emissivity = target.Emissivity,
                    IndependentEnable = true,
                    MaxTemperature = target.MaxTemperature,
                    MinTemperature = target.MinTemperature,
                    SystemDefectText = target.SystemDefectText,
                    SystemDefectType = target.SystemDefectType.GetHashCode(),
                    UserDefectText = target.UserDefectText,
                    UserDefectType = target.UserDefectType.GetHashCode(),
                    TaskItemID = inspectData.ID
                };

                // Pairs a target with a marker by exact, case-sensitive name, taking the first
                // match. With two markers named "A", only the first one's rectangle is used.
                RetangleMarker findMarker = iRInfoModel.RetangleMarkers.Find(a => string.Equals(a.Name, target.Name));

                // A target with no matching marker keeps TargetLocation unset rather than getting
                // an empty rectangle.
                if (findMarker != null)
                {
                    iTModel.TargetLocation = new TargetLocationModel()
                    {
                        X = findMarker.Location.X,
                        Y = findMarker.Location.Y,
                        Height = findMarker.Location.Height,
                        Width = findMarker.Location.Width
                    };
                }

                dailyItemInfoModel.InspectTargetList.Add(iTModel);
            });

            return dailyItemInfoModel;
        }

        /// <summary>
        /// Overwrites five environment and measure values on the DTO, then changes only the user
        /// defect fields of targets whose ID matches.
        /// </summary>
        public static void UpdateInspectDataDTO(this InspectDataDTO inspectData, UpdateDailyInfoModel updateDailyInfo)
        {
            inspectData.Weather = updateDailyInfo.Weather;
            inspectData.Temperature = updateDailyInfo.Temperature;
            inspectData.Humidity = updateDailyInfo.Humidity;
            inspectData.Distance = updateDailyInfo.Distance;
            inspectData.WindSpeed = updateDailyInfo.WindSpeed;

            for (int i = 0; i < inspectData.TargetInspectDataList.Count; i++)
            {
                TargetInspectDataDTO targetInspectData = inspectData.TargetInspectDataList[i];

                // Matches by comparing the update's numeric ID, as text, with the DTO's string ID.
                // An ID of 7 matches "7" but not "07". Update entries that match no target are
                // ignored.
                TargetInfoModel findTarget = updateDailyInfo.UpdateDailyTargetInfoList.Find(a =>
                    string.Equals(a.ID.ToString(), targetInspectData.ID));

                if (findTarget != null)
                {
                    // The cast does not check that the integer is a defined DefectType, so any
                    // value is stored. Targets with no matching update keep their existing user
                    // defect type and text.
                    targetInspectData.UserDefectType = (PelriBex.Navitir.Types.DefectType)findTarget.UserDefectType;
                    targetInspectData.UserDefectText = findTarget.UserDefectText;
                }
            }
        }
    }
}
