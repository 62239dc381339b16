/*
 * Converts ledgers from the device database shape to the domain entity, and from the domain entity
 * to the API shape. ToLedger rebuilds the location, device and inspection point hierarchy from
 * flat ledger item rows by grouping on bay and then on equipment name and number, giving each new
 * location and device a fresh GUID. ToLedgerModel walks that hierarchy back out, nesting devices
 * under locations and points under devices by matching those generated IDs.
 */
using PelriBex.Navitir.Device.Api.Model;
using PelriBex.Navitir.Types;
using PelriBex.NaviT.DataBase.Device.Model;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Storage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.Navitir.Device.Converter
{
    public static class LedgerConverter
    {
        public static NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ToLedger(PelriBex.NaviT.DataBase.Device.Model.LedgerModel ledgerModel, List<PelriBex.NaviT.DataBase.Device.Model.LedgerItemModel> ledgerItemModels, DeviceID deviceID, IEphemeralStorageProvider ephemeralStorageProvider)
        {
            // RelationID is stored as a JSON array of strings and parsed here; the three lists
            // start empty and are filled from the item rows below.
            var ledger = new NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger(DataSourceType.LOCAL)
            {
                ID = ledgerModel.ID,
                Name = ledgerModel.Site,
                CreateDate = ledgerModel.CreateDate,
                ModifiedDate = ledgerModel.UpdateDate,
                DataDirectory =  ephemeralStorageProvider.GetLedgerEphemeralStorage(deviceID, new LedgerID(ledgerModel.ID)),
                RelationIDList = JsonUtil.FromJson<List<String>>(ledgerModel.RelationID),
                UserCode = "",
                LocationList = new List<NORVAVAN.PdmIR.Domain.Ledger.Entity.Location>(),
                DeviceList = new List<NORVAVAN.PdmIR.Domain.Ledger.Entity.Device>(),
                InspectionPointList = new List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint>()
            };
            var newLedgerItems = ledgerItemModels;
            // Sorting first puts locations, devices and points in SortNumber order, since GroupBy
            // and Where keep source order; SortNumber is a string, so unpadded values sort as
            // text, "10" before "9".
            newLedgerItems = newLedgerItems.OrderBy(a => a.SortNumber).ToList();
            // Each distinct Bay value, null included, becomes one Location.
            var bays = newLedgerItems.GroupBy(p => p.Bay).ToList();
            if (bays != null) {
                foreach(var bay in bays) {
                    var location = new NORVAVAN.PdmIR.Domain.Ledger.Entity.Location
                    {
                        ID = Guid.NewGuid().ToString("N"),
                        Name = bay.Key,
                        LocationID = "",
                        LedgerID = ledger.ID
                    };
                    ledger.LocationList.Add(location);
                    // Rows are grouped by the pair of equipment name and number, so two devices
                    // with the same name but different numbers become separate Device entries.
                    var equips = newLedgerItems.Where(p => string.Equals(p.Bay, bay.Key)).GroupBy(p => new { p.Equipment, p.EquipmentNo }).ToList();
                    if(equips != null) { 
                        foreach(var equip in equips) {
                            var device = new NORVAVAN.PdmIR.Domain.Ledger.Entity.Device
                            {
                                ID = Guid.NewGuid().ToString("N"),
                                Name = equip.Key.Equipment,
                                DeviceNo = equip.Key.EquipmentNo,
                                LocationID = location.ID
                            };
                            ledger.DeviceList.Add(device);
                            // Selects the same rows as the equip group, in sorted order.
                            var items = newLedgerItems.Where(p => string.Equals(p.Bay, bay.Key) && string.Equals(p.Equipment, equip.Key.Equipment) && string.Equals(p.EquipmentNo, equip.Key.EquipmentNo));
                            if(items != null)
                            {
                                foreach (var item in items)
                                {
                                    var inspectionPoint = new NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint
                                    {
                                        ID = item.ID,
                                        Part = item.Part,
                                        Phase = item.Phase,
                                        LocationID = location.ID,
                                        DeviceID = device.ID,
                                        CreateDate = "",
                                        UpdateDate = item.UpdateDate,
                                        RelationIDList = JsonUtil.FromJson<List<String>>(item.RelationID)
                                    };
                                    // SortNumber is left-padded with zeros to 9 characters and
                                    // read as three 3-digit fields; "1002015" becomes "001002015",
                                    // giving 1, 2 and 15. A null SortNumber yields 0 for all
                                    // three, a value longer than 9 characters is read only in its
                                    // first 9, and non-digits throw FormatException.
                                    int index1 = Convert.ToInt32(item.SortNumber?.PadLeft(9, '0').Substring(0, 3));
                                    int index2 = Convert.ToInt32(item.SortNumber?.PadLeft(9, '0').Substring(3, 3));
                                    int index3 = Convert.ToInt32(item.SortNumber?.PadLeft(9, '0').Substring(6, 3));
                                    // Each point overwrites the location and device Index, so they
                                    // end with the values from the last row of the group.
                                    location.Index = index1;
                                    device.Index = index2;
                                    inspectionPoint.Index = index3;
                                    ledger.InspectionPointList.Add(inspectionPoint);
                                }
                            }                   
                        }
                    }
                }
            }
            return ledger;
        }
        public static Api.Model.LedgerModel ToLedgerModel(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger)
        {
            var ledgerModel = new Api.Model.LedgerModel
            {
                ID = ledger.ID,
                Name = ledger.Name,
                CreateDate = ledger.CreateDate,
                UpdateDate = ledger.ModifiedDate,
                LocationList = new List<LocationModel>()
            };
            // A null relation list leaves RelationIdList null on the model instead of an empty
            // array.
            if (ledger.RelationIDList != null)
            {
                ledgerModel.RelationIdList = ledger.RelationIDList.ToArray();
            }
            ledger.LocationList.ForEach(location =>
            {
                var locationModel = new LocationModel
                {
                    ID = location.ID,
                    Name = location.Name,
                    DeviceList = new List<Api.Model.DeviceModel>()
                };
                // Devices and points are attached only where their LocationID or DeviceID matches,
                // so entries whose parent is not in the lists are left out of the model.
                ledger.DeviceList.FindAll(a => string.Equals(a.LocationID, location.ID)).ForEach(device =>
                {
                    var deviceModel = new Api.Model.DeviceModel
                    {
                        ID = device.ID,
                        Name = device.Name,
                        LocationId = location.ID,
                        LnspectionPointList = new List<InspectPointModel>()
                    };
                    ledger.InspectionPointList.FindAll(a => string.Equals(a.DeviceID, device.ID)).ForEach(inspectPoint =>
                    {
                        var inspectPointModel = new InspectPointModel
                        {
                            ID = inspectPoint.ID,
                            Name = inspectPoint.GetPointName(),
                            CreateDate = inspectPoint.CreateDate,
                            UpdateDate = inspectPoint.UpdateDate
                        };
                        // Only a reference is emitted: the template's ID is the point's ID and its
                        // update date is the point's UpdateTicks formatted as text.
                        if (inspectPoint.Template!=null)
                        {
                            inspectPointModel.Template = new Api.Model.TemplateModel
                            {
                                ID = inspectPoint.ID,
                                UpdateDate = TimeTicksUtil.TicksToTime(inspectPoint.UpdateTicks).ToString("yyyy-MM-dd HH:mm:ss")
                            };
                        }
                        if (inspectPoint.RelationIDList != null)
                        {
                            inspectPointModel.RelationIdList = inspectPoint.RelationIDList.ToArray();
                        }
                        deviceModel.LnspectionPointList.Add(inspectPointModel);
                    });
                    locationModel.DeviceList.Add(deviceModel);
                });
                ledgerModel.LocationList.Add(locationModel);
            });
            return ledgerModel;
        }
    }
}
