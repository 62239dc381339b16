/*
 * Packs the inspection templates of one ledger into a single upload zip. A ledger model is filled
 * from the ledger and gets one entry per inspection point, with the bay and equipment names looked
 * up through the point's location and device ids. The model is serialized to ledger.dat in a
 * temporary directory keyed by the ledger id. That file is zipped into the ledger's data directory
 * together with, for each point whose template is valid, the point's data file and the template's
 * IR, DC and ORB files. The archive path is returned, or null on failure, and the temporary
 * directory is deleted in either case.
 */
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.Navitir.Cloud.Converter;
using PelriBex.Navitir.Cloud.Model;
using PelriBex.Navitir.Types;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PelriBex.Navitir.Cloud.Service
{
    class ZipTemplateFileService
    {
        /// <summary>
        /// 压缩
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="inspectionPointList"></param>
        /// <returns></returns>
        public String Zip(Ledger ledger, List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint> inspectionPointList)
        {
            IEphemeralStorageProvider ephemeralStorageProvider = IoCHelper.GetInstance<IEphemeralStorageProvider>();
            String tempLabelIconDir = ephemeralStorageProvider.GetUploadEphemeralStorage(new LedgerID(ledger.ID));

            try
            {

                //创建Ledger数据对应的模板对象
                LedgerModel ledgerModel = new LedgerModel();
                // Province, city, unit and voltage level have no source in the ledger and are sent
                // as empty strings, which NullValueHandling.Ignore does not drop.
                ledgerModel.Province = "";
                ledgerModel.City = "";
                ledgerModel.Unit = "";
                ledgerModel.Site = ledger.Name;
                ledgerModel.SiteVoltageLevel = "";
                ledgerModel.Id = ledger.ID;
                ledgerModel.RelationIdList = ledger.RelationIDList;
                ledgerModel.ModifyDate = ledger.ModifiedDate;
                ledgerModel.CreateDate = ledger.CreateDate;
                foreach(var point in inspectionPointList)
                {
                    // If no location or device matches, the Name reads below throw, and the catch
                    // makes the whole method return null, so a single unmatched point fails the
                    // entire archive.
                    NORVAVAN.PdmIR.Domain.Ledger.Entity.Location location = ledger.LocationList.Find(a => string.Equals(a.ID, point.LocationID));
                    NORVAVAN.PdmIR.Domain.Ledger.Entity.Device device = ledger.DeviceList.Find(d => string.Equals(d.ID, point.DeviceID));

                    InspectionPointModel inspectionPointModel = new InspectionPointModel();
                    inspectionPointModel.Id = point.ID;
                    inspectionPointModel.RelationIdList = point.RelationIDList;
                    inspectionPointModel.Bay = location.Name;
                    inspectionPointModel.BayVoltageLevel = "";
                    inspectionPointModel.EquipmentName = device.Name;
                    inspectionPointModel.EquipmentVoltageLevel = "";
                    inspectionPointModel.PointPart = point.Part;
                    inspectionPointModel.PointPhase = point.Phase;
                    inspectionPointModel.EquipmentNo = device.DeviceNo;
                    inspectionPointModel.TemplateUpdateTicks = point.UpdateTicks;
                    // Only the file name of the point's data file is stored here, not its
                    // directory.
                    inspectionPointModel.DatFile = Path.GetFileName(point.DatFilePath);
                    inspectionPointModel.UpdateDate = point.UpdateDate;
                    ledgerModel.PointList.Add(inspectionPointModel);
                }

                //序列化数据
                JsonSerializerSettings settings = new JsonSerializerSettings
                {
                    DateFormatString = "yyyy-MM-dd HH:mm:ss",
                    NullValueHandling = NullValueHandling.Ignore
                };
                string ledgerJson = JsonConvert.SerializeObject(ledgerModel, Formatting.None, settings);

                //实现压缩包的创建
                if (!Directory.Exists(tempLabelIconDir))
                {
                    Directory.CreateDirectory(tempLabelIconDir);
                }
                string ledgerDataJsonPath = Path.Combine(tempLabelIconDir, "ledger.dat");
                File.WriteAllText(ledgerDataJsonPath, ledgerJson);

                List<String> fileList = new List<string>();
                fileList.Add(ledgerDataJsonPath);

                // Points whose template is not valid still appear in ledger.dat but add no files.
                // Each valid point adds four paths, so three valid points give 1 + 12 = 13
                // entries. These paths are used as stored and are not combined with a data
                // directory.
                inspectionPointList.ForEach(point =>
                {
                    //添加图形文件
                    if (point.IsTemplateValid)
                    {
                        //添加数据文件
                        fileList.Add(point.DatFilePath);
                        fileList.Add(point.Template.IRPath);
                        fileList.Add(point.Template.DCPath);
                        fileList.Add(point.Template.ORBPath);
                    }
                });

                // A ledger id of 5 gives 5_UploadTemplate.zip in the ledger's data directory,
                // outside the temporary directory that is removed below.
                String zipName = String.Format("{0}_UploadTemplate.zip", ledger.ID);
                string zipPath = Path.Combine(ledger.DataDirectory, zipName);
                if (ZipHelper.Zip(fileList, zipPath, false))
                {
                    return zipPath;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            finally
            {
                if (Directory.Exists(tempLabelIconDir))
                {
                    Directory.Delete(tempLabelIconDir, true);
                }
            }
            return null;
        }
    }
}
