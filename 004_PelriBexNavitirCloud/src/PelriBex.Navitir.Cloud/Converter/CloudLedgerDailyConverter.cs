/*
 * Converts cloud daily-inspection models to and from the domain's daily entities. A downloaded
 * ledger summary becomes a LedgerDailyView, with one per-point view for each point model, sorted
 * by SortNumber. For upload, a list of DailyInspectData becomes a main index model whose paths are
 * bare file names. A single DailyInspectData becomes a DailyInspectDataModel that carries its
 * environment, measurement and target values. The ephemeral storage provider is resolved through
 * IoCHelper on each call, so it must be registered before ToLedgerDailyView runs.
 */
using PelriBex.Navitir.Cloud.Model.Daily;
using PelriBex.Navitir.Cloud.Model.Task;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.ValObject;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using PelriBex.Navitir.Types;
namespace PelriBex.Navitir.Cloud.Converter
{
    internal static class CloudLedgerDailyConverter
    {
        /// <summary>
        /// Keeps only the last path segment of name and joins it to directory, so the result cannot
        /// leave directory; for example "x/../a.jpg" becomes directory joined with "a.jpg". A bare
        /// "." or ".." is rejected with ArgumentException.
        /// </summary>
        private static string CombineFileName(string directory, string name)
        {
            string fileName = Path.GetFileName(name);
            if (fileName == "." || fileName == "..")
                throw new ArgumentException("Invalid file name: " + name);
            return Path.Combine(directory, fileName);
        }
        /// <summary>
        /// Copies the site identity and the defect and normal counts into the view. Its point list
        /// starts empty, so a model with a null point list yields a view with no points rather than
        /// a null list.
        /// </summary>
        internal static LedgerDailyView ToLedgerDailyView(LedgerDailyViewModel model) {
            IEphemeralStorageProvider iEphemeralStorageProvider = IoCHelper.GetInstance<IEphemeralStorageProvider>();
            LedgerDailyView ledgerDailyView = new LedgerDailyView();
            ledgerDailyView.LedgerID = model.SiteId;
            ledgerDailyView.LedgerName = model.Site;
            ledgerDailyView.EmergencyDefectCount = model.Emergency;
            ledgerDailyView.GeneralDefectCount = model.General;
            ledgerDailyView.AttentitionCount = model.Attention;
            ledgerDailyView.CriticalDefectCount = model.Critical;
            ledgerDailyView.NormalCount = model.Normal;
            ledgerDailyView.PointDailyViewList = new List<PointDailyView>();
            // The daily data folder for a site is the cloud daily ephemeral storage root joined
            // with the site id, after the id has been reduced to a file name by CombineFileName.
            ledgerDailyView.DataDirectory = CombineFileName(iEphemeralStorageProvider.GetCloudDailyEphemeralStorage(), model.SiteId);
            ledgerDailyView.InspectPointCount = model.InspectPointCount;
            ledgerDailyView.TemplateInspectPointCount = model.TemplateInspectPointCount;
            if (model.PointDailyViewModelList != null)
            {
                // SortNumber is a string, so the order is by string comparison, not by number; for
                // example "10" sorts before "9".
                model.PointDailyViewModelList.OrderBy<PointDailyViewModel, String>(p =>p.SortNumber).ToList().ForEach(pm => {
                    ledgerDailyView.PointDailyViewList.Add(ToPointDailyView(pm));
                });
            }
            return ledgerDailyView;
        }
        private static PointDailyView ToPointDailyView(PointDailyViewModel model){
            PointDailyView pointDailyView = new PointDailyView();
            pointDailyView.PointID = model.PointId;
            pointDailyView.EmergencyDefectCount = model.Emergency;
            pointDailyView.GeneralDefectCount = model.General;
            pointDailyView.AttentitionCount = model.Attention;
            pointDailyView.CriticalDefectCount = model.Critical;
            pointDailyView.NormalCount = model.Normal;
            return pointDailyView;
        }

        /// <summary>
        /// Each DailyInspectData becomes one entry under the given ledger's id. DC and IR paths are
        /// cut down to file names, and the dat name is built from the record ID, so ID "abc" gives
        /// "abc.dat".
        /// </summary>
        internal static XCloudDailyMainDatModel ToXCloudDailyMainDatModel(this List<DailyInspectData> dailyInspectDatas, LedgerID ledgerID) {
            XCloudDailyMainDatModel xCloudDailyMainDatModel = new XCloudDailyMainDatModel();
            dailyInspectDatas.ForEach(daily => {
                xCloudDailyMainDatModel.DailyTasks.Add(new XCloudDailyDatPathModel {
                    ID = daily.ID,
                    SiteId = ledgerID.ID,
                    PointId = daily.PointID,
                    DCPath = Path.GetFileName(daily.DCPath),
                    IRPath = Path.GetFileName(daily.IRPath),
                    DatPath = daily.ID + ".dat"
                });
            });
            return xCloudDailyMainDatModel;
        }

        /// <summary>
        /// The site id comes from the ledgerID argument rather than from the record. TargetList is
        /// enumerated directly, so it must not be null.
        /// </summary>
        public static DailyInspectDataModel ToDailyInspectDataModel(this DailyInspectData dailyInspectData,LedgerID ledgerID) {
            DailyInspectDataModel dailyInspectDataModel = new DailyInspectDataModel();
            dailyInspectDataModel.ID = dailyInspectData.ID;
            dailyInspectDataModel.SiteId = ledgerID.ID;
            dailyInspectDataModel.PointId = dailyInspectData.PointID;
            dailyInspectDataModel.Environment = new EnvironmentModel();
            dailyInspectDataModel.Environment.Humidity = dailyInspectData.Humidity;
            dailyInspectDataModel.Environment.Temperature = dailyInspectData.Temperature;
            dailyInspectDataModel.Environment.Weather = dailyInspectData.Weather;
            dailyInspectDataModel.Environment.WindSpeed = dailyInspectData.WindSpeed;
            dailyInspectDataModel.Measure = new IRMeasureModel();
            dailyInspectDataModel.Measure.Distance = dailyInspectData.Distance;
            dailyInspectDataModel.Measure.Emissivity = dailyInspectData.Emissivity;
            dailyInspectDataModel.TargetDataList = new List<TargetDataModel>();
            foreach (TargetData target in dailyInspectData.TargetList) {
                TargetDataModel targetDataModel = new TargetDataModel();
                targetDataModel.UserDefectText = target.UserDefectText;
                targetDataModel.UserDefectType = (int)target.UserDefectType;
                //返回的模型数据中发射率如果为0则添加保存本地对象时会检查会导致异常
                targetDataModel.Emissivity = 0.98f;
                targetDataModel.IndependentEnable = false;
                targetDataModel.MaxTemperature = target.MaxTemperature;
                targetDataModel.MinTemperature = target.MinTemperature;
                targetDataModel.Name = target.Name;
                targetDataModel.SystemDefectType = (int)target.SystemDefectType;
                targetDataModel.SystemDefectText = target.SystemDefectText;
                dailyInspectDataModel.TargetDataList.Add(targetDataModel);
            }
            // The tick count is carried over as a 64-bit integer.
            dailyInspectDataModel.UpdateTicks = Convert.ToInt64(dailyInspectData.UpdateTicks);
            // Written in the same "yyyy-MM-dd HH:mm:ss" shape that PointDailyDataConverter reads
            // back with DateTime.Parse, on a 24-hour clock, so 2:05 PM is written as 14:05:00.
            dailyInspectDataModel.ShootDate = dailyInspectData.ShotDateTime.ToString("yyyy-MM-dd HH:mm:ss");
            return dailyInspectDataModel;
        }
    }


}
