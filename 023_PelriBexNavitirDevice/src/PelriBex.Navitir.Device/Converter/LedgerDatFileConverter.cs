/*
 * Writes a ledger to its .dat file as JSON, creating the parent folder first. ToModel flattens the
 * ledger into a file model holding the site data and fixed default region and voltage values. It
 * adds one test point per inspection point, each enriched with the names of its location and
 * device, which are found by ID.
 */
using System.Collections.Generic;
using System.IO;
using PelriBex.Navitir.Device.File.Model;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;

namespace PelriBex.Navitir.Device.Converter
{
    public class LedgerDatFileConverter
    {
        public static bool ToDatFile(Ledger ledger, DatFilePath datFilePath)
        {
            // Directory.CreateDirectory also creates any missing intermediate folders.
            string dir = Path.GetDirectoryName(datFilePath.FilePath);
            if(!Directory.Exists(dir)){
                Directory.CreateDirectory(dir);
            }
            
            string json = JsonUtil.ToJson(ToModel(ledger), true);
            System.IO.File.WriteAllText(datFilePath.FilePath,json);
            return true;
            
        }

        static LedgerDatFileModel ToModel(Ledger ledger)
        {
            LedgerDatFileModel model = new LedgerDatFileModel
            {
                Id = ledger.ID,
                Site = ledger.Name,
                CreateDate = ledger.CreateDate,
                ModifyDate = ledger.ModifiedDate,
                RelationIDList = ledger.RelationIDList,
                Province = LedgerConstant.DEFAULT_PROVICE,
                City = LedgerConstant.DEFAULT_CITY,
                Unit = LedgerConstant.DEFAULT_UNIT,
                SiteVoltageLevel = LedgerConstant.DEFAULT_VOLTAGE_LEVEL,
                PointList = new List<TestPointModel>()
                
            };
            // A null InspectionPointList leaves PointList empty instead of adding points.
            ledger.InspectionPointList?.ForEach(inspectionPoint =>
            {
                // Find returns the first location and the first device whose ID matches the
                // point's.
                var location = ledger.LocationList.Find(a => a.ID == inspectionPoint.LocationID);
                var device = ledger.DeviceList.Find(a => a.ID == inspectionPoint.DeviceID);
                // SortNumber joins the location, device and point indices, each zero-padded to
                // three digits. For example, indices 2, 15 and 7 give 002015007, so string order
                // follows index order while every index stays below 1000. DatFile keeps only the
                // file name of the point's path.
                var testPointModel = new TestPointModel
                {
                    Id = inspectionPoint.ID,
                    Bay = location.Name,
                    Equipment = device.Name,
                    EquipmentNo = device.DeviceNo,
                    EquipmentInfo = new EquipmentInfoModel(),
                    PointPart = inspectionPoint.Part,
                    PointPhase = inspectionPoint.Phase,
                    SortNumber = location.Index.ToString().PadLeft(3,'0') + device.Index.ToString().PadLeft(3,'0') + inspectionPoint.Index.ToString().PadLeft(3,'0'),
                    DatFile = Path.GetFileName(inspectionPoint.DatFilePath),
                    UpdateTicks = inspectionPoint.UpdateTicks,
                    RelationIDList = inspectionPoint.RelationIDList,
                    CreateDate = inspectionPoint.CreateDate,
                    UpdateDate = inspectionPoint.UpdateDate
                    
                    
                };
                model.PointList.Add(testPointModel);
            });
            return model;
        }
    }
}
