/*
 * Builds the in-memory Ledger hierarchy of locations, devices and inspection points from three
 * sources: database rows, a parsed dat-file model and spreadsheet rows. It also turns a Ledger
 * back into a site row for storage. The database and dat-file overloads share one algorithm: sort
 * rows by a nine-digit order string, group by bay into locations, then by equipment name and
 * number into devices, and make one point per row. Each point's three-digit indexes are decoded
 * from that order string. The spreadsheet overload instead creates locations and devices on first
 * sight by name, with fresh IDs. ToEquipmentSiteModel stores the parent of the ledger's storage
 * folder, matching the FilePath/UUID layout the first overload reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelriBex.LanguageUtils;
using PelriBex.Utils;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.XCloud.Repository.DataBase.Model;
using PelriBex.XCloud.Repository.File.Model;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Storage;

namespace PelriBex.XCloud.Repository.Converter
{
    public static class LedgerConverter
    {
        /// <summary>
        /// Keeps only rows that belong to this site and have IsEnabled equal to 1. The site row
        /// supplies identity, name and base folder, and both DataDirectory and StorageDirectory
        /// become FilePath joined with the UUID.
        /// </summary>
        public static Ledger ToLedger(EquipmentSiteModel equipmentSite,
            List<EquipmentLedgerModel> equipmentLedgerList)
        {
            // CreateDate reuses the site's ModifiedDate, and CID is parsed as a JSON array of
            // relation IDs.
            var ledger = new Ledger()
            {
                ID = equipmentSite.UUID,
                Name = equipmentSite.Site,
                CreateDate = equipmentSite.ModifiedDate,
                ModifiedDate = equipmentSite.ModifiedDate,
                
                DataDirectory = Path.Combine(equipmentSite.FilePath, equipmentSite.UUID),
                StorageDirectory = Path.Combine(equipmentSite.FilePath, equipmentSite.UUID),
                RelationIDList = JsonUtil.FromJson<List<string>>(equipmentSite.CID),
                UserCode = "",
                LocationList = new List<Location>(),
                DeviceList = new List<Device>(),
                InspectionPointList = new List<InspectionPoint>()
            };

            var list = equipmentLedgerList?.FindAll(a => string.Equals(a.EquipmentSiteUUID, ledger.ID) && (a.IsEnabled) == 1);

            // OrderID is a string, so this is text order, not numeric order; the two agree only
            // when IDs have equal length, such as zero-padded nine-digit values.
            list = list.OrderBy(a => a.OrderID).ToList();

            // GroupBy yields bays in the order each first appears in the sorted list, so locations
            // come out in order-ID order.
            var bayList = list.GroupBy(p => p.Bay).ToList();
            if (bayList != null)
            {
                foreach (var bay in bayList)
                {
                    // Location IDs are fresh 32-character hex GUIDs, so they differ on every
                    // conversion of the same rows.
                    var location = new Location()
                    {
                        ID = Guid.NewGuid().ToString("N"),
                        Name = bay.Key,
                        LocationID = "",
                        LedgerID = ledger.ID,
                    };

                    ledger.LocationList.Add(location);

                    // Devices are keyed by equipment name plus number within the bay, so one name
                    // with two numbers gives two devices.
                    var deviceList = list.Where(p => string.Equals(p.Bay, bay.Key))
                        .GroupBy(p => new {p.Equipment, p.EquipmentNo})
                        .ToList();
                    if (deviceList != null)
                    {
                        foreach (var equip in deviceList)
                        {
                            var device = new Device()
                            {
                                ID = Guid.NewGuid().ToString("N"),
                                Name = equip.Key.Equipment,
                                DeviceNo = equip.Key.EquipmentNo,
                                LocationID = location.ID,
                            };
                            ledger.DeviceList.Add(device);

                            // Re-filters the whole sorted list for each device; Where keeps the
                            // sorted order, so points are added in order-ID order.
                            var orderEquipList = list.Where(p => string.Equals(p.Bay, bay.Key) &&
                                                                 string.Equals(p.Equipment, equip.Key.Equipment) &&
                                                                 string.Equals(p.EquipmentNo, equip.Key.EquipmentNo));
                            foreach (var orderModel in orderEquipList)
                            {
                                // DatFilePath stays null or empty when the row has none; otherwise
                                // the name, with invalid file-name characters filtered out by
                                // PathUtil, is placed under the ledger's data directory.
                                var p = new InspectionPoint()
                                {
                                    ID = orderModel.UUID,
                                    Part = orderModel.Part,
                                    Phase = orderModel.Phase,
                                    LocationID = location.ID,
                                    DeviceID = device.ID,
                                    DatFilePath = string.IsNullOrEmpty(orderModel.DatPath) ? orderModel.DatPath : (Path.Combine(ledger.DataDirectory, PathUtil.FilterInvalidFileNameChars(orderModel.DatPath))),
                                    CreateDate = "",
                                    UpdateDate = orderModel.ModifiedDate,
                                    UpdateTicks = orderModel.UpdateTicks,
                                    RelationIDList = JsonUtil.FromJson<List<string>>(orderModel.CID),
                                };

                                // OrderID is left-padded to nine characters and read as three
                                // 3-digit fields: "12034005" becomes "012034005", giving location
                                // 12, device 34, point 5. A null OrderID passes null to
                                // Convert.ToInt32, which yields 0. Longer IDs use only their first
                                // nine characters, and non-digit text throws FormatException.
                                var localIndex = Convert.ToInt32((orderModel.OrderID?.PadLeft(9, '0').Substring(0, 3)));
                                var deviceIndex = Convert.ToInt32((orderModel.OrderID?.PadLeft(9, '0').Substring(3, 3)));
                                var pIndex = Convert.ToInt32((orderModel.OrderID?.PadLeft(9, '0').Substring(6, 3)));

                                // Location and device indexes are overwritten by each of their
                                // points, so the last point in sort order decides them.
                                location.Index = localIndex;
                                device.Index = deviceIndex;
                                p.Index = pIndex;

                                ledger.InspectionPointList.Add(p);
                            }
                        }
                    }
                }
            }

            return ledger;
        }


        /// <summary>
        /// Same grouping as the database overload, driven by SortNumber. A null model returns an
        /// empty ledger carrying only the data source type; DataDirectory is the given folder, and
        /// StorageDirectory is not set here.
        /// </summary>
        public static Ledger ToLedger(LedgerDatFileModel ledgerDatFileModel, string fileDirectory,
            DataSourceType dataSourceType)
        {
            Ledger ledger = new Ledger(dataSourceType);
            if (ledgerDatFileModel == null)
            {
                return ledger;
            }

            ledger = new Ledger(dataSourceType)
            {
                ID = ledgerDatFileModel.Id,
                Name = ledgerDatFileModel.Site,
                DataDirectory = fileDirectory,
                CreateDate = ledgerDatFileModel.CreateDate,
                ModifiedDate = ledgerDatFileModel.CreateDate,
                RelationIDList = ledgerDatFileModel.RelationIDList,
                LocationList = new List<Location>(),
                DeviceList = new List<Device>(),
                InspectionPointList = new List<InspectionPoint>()
            };
            // PointList is used as given, with no enabled-flag filter; sorting and grouping follow
            // the first overload.
            var list = ledgerDatFileModel.PointList;

            list = list.OrderBy(a => a.SortNumber).ToList();

            var bayList = list.GroupBy(p => p.Bay).ToList();
            if (bayList != null)
            {
                foreach (var bay in bayList)
                {
                    var location = new Location()
                    {
                        ID = Guid.NewGuid().ToString("N"),
                        Name = bay.Key,
                        LocationID = "",
                        LedgerID = ledger.ID,
                    };

                    ledger.LocationList.Add(location);

                    var deviceList = list.Where(p => string.Equals(p.Bay, bay.Key))
                        .GroupBy(p => new {p.Equipment, p.EquipmentNo})
                        .ToList();
                    if (deviceList != null)
                    {
                        foreach (var equip in deviceList)
                        {
                            var device = new Device()
                            {
                                ID = Guid.NewGuid().ToString("N"),
                                Name = equip.Key.Equipment,
                                DeviceNo = equip.Key.EquipmentNo,
                                LocationID = location.ID,
                            };
                            ledger.DeviceList.Add(device);

                            var orderEquipList = list.Where(p => string.Equals(p.Bay, bay.Key) &&
                                                                 string.Equals(p.Equipment, equip.Key.Equipment) &&
                                                                 string.Equals(p.EquipmentNo, equip.Key.EquipmentNo));
                            foreach (var orderModel in orderEquipList)
                            {
                                // Point IDs come from the file, so they stay stable across loads;
                                // the point's CreateDate fills both date fields.
                                var p = new InspectionPoint()
                                {
                                    ID = orderModel.Id,
                                    Part = orderModel.PointPart,
                                    Phase = orderModel.PointPhase,
                                    LocationID = location.ID,
                                    DeviceID = device.ID,
                                    DatFilePath = string.IsNullOrEmpty(orderModel.DatFile) ? orderModel.DatFile : (Path.Combine(ledger.DataDirectory, PathUtil.FilterInvalidFileNameChars(orderModel.DatFile))),
                                    CreateDate = orderModel.CreateDate,
                                    UpdateDate = orderModel.CreateDate,
                                    UpdateTicks = orderModel.UpdateTicks,
                                    RelationIDList = orderModel.RelationIDList,
                                };

                                // Same nine-digit split as OrderID above: "7001002" pads to
                                // "007001002", giving location 7, device 1, point 2.
                                var locationNumber = Convert.ToInt32((orderModel.SortNumber?.PadLeft(9, '0').Substring(0, 3)));
                                var deviceNumber = Convert.ToInt32((orderModel.SortNumber?.PadLeft(9, '0').Substring(3, 3)));
                                var pNumber = Convert.ToInt32((orderModel.SortNumber?.PadLeft(9, '0').Substring(6, 3)));
                                location.Index = locationNumber;
                                device.Index = deviceNumber;
                                p.Index = pNumber;

                                ledger.InspectionPointList.Add(p);
                            }
                        }
                    }
                }
            }

            return ledger;
        }


        /// <summary>
        /// Builds a new ledger from spreadsheet rows. Every ID and date is new, so importing the
        /// same sheet twice yields two distinct ledgers. Null or empty input returns an empty EXCEL
        /// ledger.
        /// </summary>
        public static Ledger ToLedger(List<LedgerExcelFileRowModel> rowModelList)
        {
            Ledger ledger = new Ledger(DataSourceType.EXCEL);
            if (rowModelList == null || rowModelList.Count == 0)
            {
                return ledger;
            }

            // The ledger name comes from the first row only; LedgerName in later rows is not read.
            var firstRow = rowModelList[0];

            ledger = new Ledger(DataSourceType.EXCEL)
            {
                ID = Guid.NewGuid().ToString("N"),
                Name = firstRow.LedgerName,
                CreateDate = DateTime.Now.ToString("G"),
                ModifiedDate = DateTime.Now.ToString("G"),
                RelationIDList = new List<string>(),
                LocationList = new List<Location>(),
                DeviceList = new List<Device>(),
                InspectionPointList = new List<InspectionPoint>()
            };
            var dic = new Dictionary<string, List<InspectionPoint>>();

            foreach (var rowModel in rowModelList)
            {
                // Locations are matched by exact name with a linear search for each row.
                var location = ledger.LocationList.Find(loc => string.Equals(loc.Name, rowModel.LocationName));
                if (location == null)
                {
                    location = new Location()
                    {
                        ID = Guid.NewGuid().ToString("N"),
                        Name = rowModel.LocationName,
                        LocationID = "",
                        LedgerID = ledger.ID,
                    };
                    ledger.LocationList.Add(location);
                }

                // Devices match on name within the location, and DeviceNo is not compared. Rows
                // that differ only in DeviceNo share the device created by the first of them.
                var device = ledger.DeviceList.Find(d =>
                    string.Equals(d.Name, rowModel.DeviceName) && string.Equals(d.LocationID, location.ID));
                if (device == null)
                {
                    device = new Device()
                    {
                        ID = Guid.NewGuid().ToString("N"),
                        Name = rowModel.DeviceName,
                        DeviceNo = rowModel.DeviceNo,
                        LocationID = location.ID,
                    };
                    ledger.DeviceList.Add(device);

                    // Each device gets its point bucket when it is created, so the dictionary
                    // lookup below finds one for every row.
                    dic.Add(device.ID, new List<InspectionPoint>());
                }

                var pointList = dic[device.ID];

                // Spreadsheet points get no DatFilePath or Index, and UpdateTicks starts at 0.
                var insPoint = new InspectionPoint()
                {
                    ID = Guid.NewGuid().ToString("N"),
                    Part = rowModel.Part,
                    Phase = rowModel.Phase,
                    LocationID = location.ID,
                    DeviceID = device.ID,
                    CreateDate = DateTime.Now.ToString("G"),
                    UpdateDate = DateTime.Now.ToString("G"),
                    UpdateTicks = 0,
                    RelationIDList = new List<string>()
                };

                pointList.Add(insPoint);
                dic[device.ID] = pointList;
            }

            // Points are appended bucket by bucket, so a device's points stay together even when
            // its rows were scattered through the sheet.
            foreach (var kvp in dic)
            {
                ledger.InspectionPointList.AddRange(kvp.Value);
            }

            return ledger;
        }

        /// <summary>
        /// Maps a ledger back to a site row. A storage directory that is not rooted, whether
        /// relative, null or empty, is replaced by the provider's folder for this ledger ID.
        /// </summary>
        public static EquipmentSiteModel ToEquipmentSiteModel(Ledger ledger, IStorageProvider storageProvider)
        {
            var storageDirectory = ledger.StorageDirectory;
            if (!Path.IsPathRooted(storageDirectory))
            {
                 storageDirectory = storageProvider.GetLedgerStorage(new PelriBex.Navitir.Types.LedgerID(ledger.ID));
            }
            // FilePath is the parent of the storage folder, undoing the FilePath/UUID join in the
            // first overload. ModifiedDate is the current time, Status 1 and Version 0 are fixed,
            // and the region and voltage fields take Consts defaults.
            return new EquipmentSiteModel()
            {
                UUID = ledger.ID,
                Site = ledger.Name,
                ModifiedDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                FilePath = Path.GetDirectoryName(storageDirectory),
                CID = JsonUtil.ToJson(ledger.RelationIDList, false),
                UserName = ledger.UserCode,
                Status = 1,
                Province = Consts.DefaultProvice,
                City = Consts.DefaultCity,
                Unit = Consts.DefaultUnit,
                SiteVoltageLevel = Consts.VoltageLevel,
                Version = 0,
                Domain = ""
            };
        }
    }
}
