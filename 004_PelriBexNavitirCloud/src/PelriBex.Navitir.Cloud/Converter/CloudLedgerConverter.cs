/*
 * Converts between the cloud LedgerModel, with its flat list of points, and the domain Ledger,
 * with separate location, device and inspection point lists. ToLedger sorts points by OrderId and
 * groups them into locations by bay name and into devices by equipment name within a location,
 * giving each new location and device a fresh GUID. Dat files are placed under the ledger's cloud
 * ephemeral storage directory. ToModel flattens the lists back into points and rebuilds each
 * OrderId from the point's position among its location, device and point lists.
 */
namespace PelriBex.Navitir.Cloud.Converter
{
    using PelriBex.Navitir.Cloud.Model;
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using NORVAVAN.PdmIR.Domain.Storage;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    internal class CloudLedgerConverter
    {
        /// <summary>
        /// Returns null for a null model; ModifiedDate falls back to CreateDate when the cloud
        /// model has no ModifyDate.
        /// </summary>
        internal static Ledger ToLedger(LedgerModel ledgerModel)
        {
            if (ledgerModel == null)
            {
                return null;
            }

            var ledger =
                new Ledger(DataSourceType.CLOUD)
                {
                    ID = ledgerModel.Id,
                    Name = ledgerModel.Site,
                    CreateDate = ledgerModel.CreateDate,
                    ModifiedDate =
                        ledgerModel.ModifyDate == null
                            ? ledgerModel.CreateDate
                            : ledgerModel.ModifyDate,
                    LocationList = new List<Location>(),
                    DeviceList = new List<Device>(),
                    InspectionPointList = new List<InspectionPoint>(),
                    InspectPointCount = ledgerModel.InspectPointCount,
                    TemplateInspectPointCount = ledgerModel.TemplateInspectPointCount,
                    RelationIDList = ledgerModel.RelationIdList
                };

            // The directory comes from the IoC container and must be set before the loop below,
            // because each point's DatFilePath is built on it.
            var storageProvider = IoCHelper.GetInstance<IEphemeralStorageProvider>();
            ledger.DataDirectory =
                storageProvider.GetCloudLedgerEphemeralStorage(new Types.LedgerID(ledgerModel.Id));

            if (ledgerModel.PointList != null && ledgerModel.PointList.Count > 0)
            {
                // Sorting by OrderId first fixes the order in which locations, devices and points
                // are added, which ToModel later turns back into OrderId numbers.
                var inspectPointModels =
                    ledgerModel.PointList.OrderBy(a => a.OrderId).ToList();

                var notDLDeviceInfo =
                    new Dictionary<string, List<InspectionPoint>>();

                foreach (var point in inspectPointModels)
                {
                    // Locations are matched by bay name alone, so all points with the same Bay
                    // share one location; since IDs come from Guid.NewGuid, converting the same
                    // model twice gives different location and device IDs.
                    var location = ledger.LocationList.Find(l => string.Equals(point.Bay, l.Name));
                    if (location == null)
                    {
                        location =
                            new Location
                            {
                                ID = Guid.NewGuid().ToString("N"),
                                Name = point.Bay,
                                LocationID = "",
                                LedgerID = ledger.ID
                            };

                        ledger.LocationList.Add(location);
                    }

                    // Devices are matched by name within the current location only, so the same
                    // equipment name under two bays yields two devices.
                    var device =
                        ledger.DeviceList.Find(
                            d => string.Equals(point.EquipmentName, d.Name) &&
                                 string.Equals(d.LocationID, location.ID));

                    if (device == null)
                    {
                        device =
                            new Device
                            {
                                ID = Guid.NewGuid().ToString("N"),
                                Name = point.EquipmentName,
                                DeviceNo = point.EquipmentNo,
                                LocationID = location.ID
                            };

                        ledger.DeviceList.Add(device);
                        notDLDeviceInfo.Add(device.ID, new List<InspectionPoint>());
                    }

                    var list = notDLDeviceInfo[device.ID];
                    // A null or empty dat file name is kept as is; otherwise the name, cleaned by
                    // FixedFileName, is joined to DataDirectory.
                    var inspectionPoint =
                        new InspectionPoint
                        {
                            ID = point.Id,
                            CloudID = point.Id,
                            Part = point.PointPart,
                            Phase = point.PointPhase,
                            LocationID = location.ID,
                            DeviceID = device.ID,
                            DatFilePath =
                                string.IsNullOrEmpty(point.DatFile)
                                    ? point.DatFile
                                    : Path.Combine(ledger.DataDirectory, FixedFileName(point.DatFile)),
                            UpdateTicks = point.TemplateUpdateTicks,
                            CreateDate = point.CreateDate,
                            UpdateDate = point.UpdateDate,
                            HaveTemplate = point.HaveModel,
                            RelationIDList = point.RelationIdList
                        };

                    ledger.InspectionPointList.Add(inspectionPoint);
                }

                foreach (var a in notDLDeviceInfo)
                {
                    ledger.InspectionPointList.AddRange(a.Value);
                }
            }

            return ledger;
        }

        /// <summary>
        /// Removes every character the platform forbids in file names, directory separators
        /// included, so sub/x.dat becomes subx.dat and the file lands directly in DataDirectory.
        /// </summary>
        private static string FixedFileName(string fileName)
        {
            var invalidFileChars = Path.GetInvalidFileNameChars();
            var builder = new StringBuilder(fileName);
            foreach (var c in invalidFileChars)
            {
                builder.Replace(c.ToString(), string.Empty);
            }

            return builder.ToString();
        }

        internal static LedgerModel ToModel(Ledger ledger)
        {
            var ledgerModel = new LedgerModel();
            ledgerModel.Province = "";
            ledgerModel.City = "";
            ledgerModel.Unit = "";
            ledgerModel.Site = ledger.Name;
            ledgerModel.SiteVoltageLevel = "";
            ledgerModel.Id = ledger.ID;
            ledgerModel.RelationIdList = ledger.RelationIDList;
            ledgerModel.ModifyDate = ledger.ModifiedDate;
            ledgerModel.CreateDate = ledger.CreateDate;

            foreach (InspectionPoint point in ledger.InspectionPointList)
            {
                // Each point's LocationID and DeviceID must match an entry in the ledger's lists;
                // otherwise location or device is null and reading its ID below throws.
                var location =
                    ledger.LocationList.Find(a => string.Equals(a.ID, point.LocationID));

                var locationNumber = ledger.LocationList.IndexOf(location);

                var device =
                    ledger.DeviceList.Find(d => string.Equals(d.ID, point.DeviceID));

                // The device number counts only devices of the same location, and the point number
                // only points of the same device, both zero-based in list order.
                int deviceNumber =
                    ledger.DeviceList.FindAll(d => string.Equals(d.LocationID, location.ID))
                        .IndexOf(device);

                var pointNumber =
                    ledger.InspectionPointList.FindAll(p => string.Equals(p.DeviceID, device.ID))
                        .IndexOf(point);

                // DatFile keeps only the file name, the inverse of the directory join in ToLedger.
                // OrderId pads the three indexes to 3, 3 and 4 digits: location 2, device 0, point
                // 11 gives 0020000011, so sorting these strings in ToLedger restores list order
                // while each index fits its width.
                var pointModel =
                    new InspectionPointModel
                    {
                        Id = point.ID,
                        RelationIdList = point.RelationIDList,
                        Bay = location.Name,
                        BayVoltageLevel = "",
                        EquipmentName = device.Name,
                        EquipmentVoltageLevel = "",
                        PointPart = point.Part,
                        PointPhase = point.Phase,
                        EquipmentNo = device.DeviceNo,
                        TemplateUpdateTicks = point.UpdateTicks,
                        DatFile = Path.GetFileName(point.DatFilePath),
                        UpdateDate = point.UpdateDate,
                        OrderId = $"{locationNumber:D3}{deviceNumber:D3}{pointNumber:D4}"
                    };

                ledgerModel.PointList.Add(pointModel);
            }

            return ledgerModel;
        }
    }
}
