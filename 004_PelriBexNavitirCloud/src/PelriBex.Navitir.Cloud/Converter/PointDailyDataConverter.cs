/*
 * Turns the cloud's daily inspection records for one point into a domain PointDailyData. Each
 * record's images are placed in the cloud daily ephemeral folder for the cloud ledger and point.
 * The record's storage folder is under the local ledger's daily storage, split by point and by
 * shot day. The storage providers are resolved through IoCHelper on each call.
 */
using PelriBex.Navitir.Cloud.Model.Daily;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using PelriBex.Navitir.Types;

namespace PelriBex.Navitir.Cloud.Converter
{
    public class PointDailyDataConverter
    {
        private static string CombineFileName(string directory, string name)
        {
            string fileName = Path.GetFileName(name);
            if (fileName == "." || fileName == "..")
                throw new ArgumentException("Invalid file name: " + name);
            return Path.Combine(directory, fileName);
        }
        /// <summary>
        /// ledgerID is the cloud-side id and names the download folder, while localLedgerID selects
        /// the local storage tree, so the two may differ. Every record is tagged with pointID,
        /// whatever point its model carries.
        /// </summary>
        public static PointDailyData ToPointDailyData(List<DailyInspectDataModel> dailyInspectDataModelList, LedgerID ledgerID, LedgerID localLedgerID, PointID pointID) {
            IStorageProvider iStorageProvider = IoCHelper.GetInstance<IStorageProvider>();
            IEphemeralStorageProvider iEphemeralStorageProvider = IoCHelper.GetInstance<IEphemeralStorageProvider>();
            PointDailyData pointDailyData = new PointDailyData();
            pointDailyData.PointID = pointID.ID;
            dailyInspectDataModelList.ForEach(model =>
            {
                DailyInspectData dailyInspectData = new DailyInspectData();
                dailyInspectData.ID = model.ID;
                dailyInspectData.PointID = pointID.ID;
                dailyInspectData.DataDirectory = Path.Combine(iEphemeralStorageProvider.GetCloudDailyEphemeralStorage(), ledgerID.ID, pointID.ID);
                // The day folder name is the shot date re-formatted as "yyyy-MM-dd", which groups
                // all shots taken on the same day together.
                dailyInspectData.StorageDirectory = Path.Combine(iStorageProvider.GetDailyStorage(localLedgerID), pointID.ID,DateTime.Parse(model.ShootDate).ToString("yyyy-MM-dd"));
                // Environment, Measure and TargetDataList are used without null checks, so each
                // model must carry all three or a NullReferenceException stops the conversion.
                dailyInspectData.WindSpeed = model.Environment.WindSpeed;
                dailyInspectData.Weather = model.Environment.Weather;
                dailyInspectData.Temperature = model.Environment.Temperature;
                dailyInspectData.Humidity = model.Environment.Humidity;
                dailyInspectData.Distance = model.Measure.Distance;
                dailyInspectData.UpdateTicks = model.UpdateTicks;
                // ShootDate is parsed with DateTime.Parse both here and above, so an unparsable
                // string throws FormatException.
                dailyInspectData.ShotDateTime = DateTime.Parse(model.ShootDate);
                // The IR and DC names are reduced to file names and joined to the ephemeral
                // DataDirectory set above, so DataDirectory must be assigned first.
                dailyInspectData.IRPath = CombineFileName(dailyInspectData.DataDirectory, model.IRPath);
                dailyInspectData.DCPath = CombineFileName(dailyInspectData.DataDirectory, model.DCPath);
                dailyInspectData.TargetList = new List<TargetData>();
                model.TargetDataList.ForEach(td =>
                {
                    TargetData targetData = new TargetData();
                    targetData.ID = td.ID.ToString();
                    targetData.Emissivity = td.Emissivity;
                    targetData.MaxTemperature = td.MaxTemperature;
                    targetData.MinTemperature = td.MinTemperature;
                    targetData.Name = td.Name;
                    targetData.SystemDefectText = td.SystemDefectText;
                    targetData.SystemDefectType = (DefectType)td.SystemDefectType;
                    targetData.UserDefectText = td.UserDefectText;
                    targetData.UserDefectType = (DefectType)td.UserDefectType;
                    dailyInspectData.TargetList.Add(targetData);
                });
                pointDailyData.AddDailyItemData(dailyInspectData);
            });
            return pointDailyData;
           
        }
    }
}
