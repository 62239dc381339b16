/*
 * Writes a ledger and its inspection points to disk as one JSON data file. ToDatFile creates the
 * target directory if needed, flattens the ledger through ToModel, then serializes it in one
 * write. ToModel copies ledger fields and fills region and voltage fields from constants. It joins
 * each point to its location and device to build one point record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PelriBex.XCloud.Repository.File.Model;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;

namespace PelriBex.XCloud.Repository.Converter
{
    public class LedgerDatFileConverter
    {
        /// <summary>
        /// Points are added in list order, and a null point list yields an empty PointList.
        /// </summary>
        private static LedgerDatFileModel ToModel(Ledger ledger)
        {
            var model = new LedgerDatFileModel()
            {
                Id = ledger.ID,
                Site = ledger.Name,
                CreateDate = ledger.CreateDate,
                ModifyDate = ledger.ModifiedDate,
                RelationIDList = ledger.RelationIDList,
                Province = Consts.DefaultProvice,
                City = Consts.DefaultCity,
                Unit = Consts.DefaultUnit,
                SiteVoltageLevel = Consts.VoltageLevel,
                PointList = new List<TestPointModel>()
            };

            ledger.InspectionPointList?.ForEach(a =>
            {
                // Both lookups expect an entry whose ID matches the point's LocationID or
                // DeviceID.
                var location = ledger.LocationList.Find(b => b.ID == a.LocationID);
                var device = ledger.DeviceList.Find(b => b.ID == a.DeviceID);
                // SortNumber joins the location, device and point indexes, each zero-padded to
                // three digits, so 2, 15 and 7 give "002015007"; an index above 999 is not cut and
                // lengthens the key.
                var testPointModel = new TestPointModel()
                {
                    Id = a.ID,
                    Bay = location.Name,
                    Equipment = device.Name,
                    EquipmentNo = device.DeviceNo,
                    EquipmentInfo = new EquipmentInfoModel(),
                    PointPart = a.Part,
                    PointPhase = a.Phase,
                    DatFile = System.IO.Path.GetFileName(a.DatFilePath),
                    SortNumber = location.Index.ToString().PadLeft(3,'0')+ device.Index.ToString().PadLeft(3,'0')+ a.Index.ToString().PadLeft(3,'0'),
                    UpdateTicks = a.UpdateTicks,
                    RelationIDList = a.RelationIDList,
                    CreateDate = a.CreateDate,
                    UpdateDate = a.UpdateDate
                };
                model.PointList.Add(testPointModel);
            });

            return model;
        }

        /// <summary>
        /// Overwrites any existing file; I/O failures surface as exceptions, so the result is only
        /// ever true.
        /// </summary>
        public static bool ToDatFile(Ledger ledger,DatFilePath datFilePath)
        {
            var directory = Path.GetDirectoryName(datFilePath.FilePath);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            LedgerDatFileModel model = ToModel(ledger);

            // Dates are written as year-month-day hour:minute:second, and null properties are left
            // out.
            var settings = new JsonSerializerSettings()
            {
                DateFormatString = "yyyy-MM-dd HH:mm:ss",
                NullValueHandling = NullValueHandling.Ignore
            };
            var jsonStr = JsonConvert.SerializeObject(model, Formatting.None, settings);
            System.IO.File.WriteAllText(datFilePath.FilePath, jsonStr);

            return true;
        }

    }
}
