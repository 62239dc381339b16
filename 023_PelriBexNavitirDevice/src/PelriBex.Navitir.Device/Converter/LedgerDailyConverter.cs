/*
 * Builds the domain LedgerDailyData for one ledger from an aggregated device model, with each
 * point's daily inspection items nested under it. Two directory trees are laid out side by side:
 * an ephemeral one per device and ledger, and a permanent storage one per ledger. Each tree is
 * split by point ID and then by the item's creation day. Every item also gets its environment and
 * measurement values decoded from JSON, plus its image paths, timestamps and temperature targets.
 */
using System;
using System.IO;
using PelriBex.NaviT.DataBase.Device.Model;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain.Task.Entity;

namespace PelriBex.Navitir.Device.Converter
{
    internal class LedgerDailyConverter
    {
        internal static LedgerDailyData ToLedgerDailyData(AggregationLedgerDailyModel aggregationModel, DeviceID deviceID)
        {
            // Both providers are resolved from the IoC container on every call, so they must be
            // registered before conversion.
            var storageProvider = IoCHelper.GetInstance<IStorageProvider>();
            var tempStorageProvider = IoCHelper.GetInstance<IEphemeralStorageProvider>();

            LedgerDailyData ledgerDailyData = new LedgerDailyData() { LedgerID = aggregationModel.LedgerID };

            ledgerDailyData.DataDirectory = tempStorageProvider.GetDailyEphemeralStorage(deviceID,new LedgerID(aggregationModel.LedgerID));
            ledgerDailyData.StorageDirectory = storageProvider.GetDailyStorage(new LedgerID(aggregationModel.LedgerID));

            aggregationModel.PointDailyDataModelList.ForEach(pointDailyDataModel =>
            {
                PointDailyData pointDailyData = new PointDailyData();
                pointDailyData.PointID = pointDailyDataModel.PointID;
                // Point folders sit directly below the ledger folders in both trees and are named
                // by PointID.
                string pointDataDirectory = Path.Combine(ledgerDailyData.DataDirectory, pointDailyData.PointID);
                string pointStorageDirectory = Path.Combine(ledgerDailyData.StorageDirectory, pointDailyData.PointID);
                pointDailyDataModel.DailyItemDataList.ForEach(dataModel =>
                {
                    DailyInspectData dailyInspectData = new DailyInspectData();
                    dailyInspectData.ID = dataModel.DailyModel.ID;
                    // The item folder name is CreateDate formatted as yyyy-MM-dd, so all items of
                    // one point shot on the same day share a folder.
                    dailyInspectData.DataDirectory = Path.Combine(pointDataDirectory,Convert.ToDateTime(dataModel.DailyModel.CreateDate).ToString("yyyy-MM-dd"));
                    dailyInspectData.StorageDirectory = Path.Combine(pointStorageDirectory, Convert.ToDateTime(dataModel.DailyModel.CreateDate).ToString("yyyy-MM-dd"));
                    //解析数据
                    if(!string.IsNullOrEmpty(dataModel.DailyModel.Environment))
                    {
                        // Environment is stored as JSON text. When it is empty or deserializes to
                        // null, the weather fields keep their defaults. The readings use
                        // float.Parse, which throws on text that is not a number.
                        var environment = PelriBex.XCloud.Infrastructure.Utils.JsonUtil.FromJson<Model.Environment>(dataModel.DailyModel.Environment);
                        if (environment != null)
                        {
                            dailyInspectData.Weather = environment.Weather;
                            dailyInspectData.WindSpeed = float.Parse(environment.WindSpeed);
                            dailyInspectData.Temperature = float.Parse(environment.Temperature.ToString());
                            dailyInspectData.Humidity = float.Parse(environment.Humidity.ToString());
                        }
                    }

                    if (!string.IsNullOrEmpty(dataModel.DailyModel.Measure))
                    {
                        var irParameters = PelriBex.XCloud.Infrastructure.Utils.JsonUtil.FromJson<IRParameters>(dataModel.DailyModel.Measure);
                        if (irParameters != null)
                        {
                            dailyInspectData.Distance = irParameters.Distance;
                            dailyInspectData.Emissivity = irParameters.Emissivity;
                        }
                    }
                    //创建识图数据
                    dailyInspectData.IRPath = Path.Combine(dailyInspectData.DataDirectory, dataModel.DailyModel.IRPath);
                    // Both the IR and DC paths resolve inside the item's dated data folder.
                    // Path.Combine returns the second part unchanged if it is already rooted.
                    dailyInspectData.DCPath = Path.Combine(dailyInspectData.DataDirectory, dataModel.DailyModel.DCPath);
                    // ShotDateTime comes from CreateDate and ModifiedDateTime from UpdateDate, and
                    // UpdateTicks is copied as is.
                    dailyInspectData.ShotDateTime = Convert.ToDateTime(dataModel.DailyModel.CreateDate);
                    dailyInspectData.UpdateTicks = dataModel.DailyModel.UpdateTicks;
                    dailyInspectData.ModifiedDateTime = Convert.ToDateTime(dataModel.DailyModel.UpdateDate);
                    // PointID is taken from the item's LedgerItemID, not from the enclosing point
                    // model.
                    dailyInspectData.PointID = dataModel.DailyModel.LedgerItemID;
                    //Roi
                    var roiList = dataModel.TargetModels;
                    // TargetList is created only when the device sent targets; with a null list it
                    // keeps its default.
                    if (roiList != null)
                    {
                        dailyInspectData.TargetList = new System.Collections.Generic.List<TargetData>();
                        foreach (DailyItemROIModel roi in roiList)
                        {
                            TargetData target = new TargetData();
                            target.ID = roi.ID.ToString();
                            target.TaskItemID = roi.ItemDataId;
                            target.Name = roi.Name;
                            // Temperatures go through ToString and float.Parse, defect types are
                            // cast from their stored numbers, and target emissivity is always set
                            // to 0.
                            target.MaxTemperature = float.Parse(roi.MaxTemperature.ToString());
                            target.MinTemperature = float.Parse(roi.MinTemperature.ToString());
                            target.SystemDefectType = (DefectType)roi.SystemDefectType;
                            target.SystemDefectText = roi.SystemDefectText;
                            target.UserDefectType = (DefectType)roi.UserDefectType;
                            target.UserDefectText = roi.UserDefectText;
                            target.Emissivity = 0;

                            dailyInspectData.TargetList.Add(target);
                        }
                    }
                    // Each item is attached to its point, and the point is attached to the ledger
                    // once all its items are added.
                    pointDailyData.AddDailyItemData(dailyInspectData);

                });
                ledgerDailyData.AddPointDailyData(pointDailyData);
            });

            return ledgerDailyData;
        }

    }
}
