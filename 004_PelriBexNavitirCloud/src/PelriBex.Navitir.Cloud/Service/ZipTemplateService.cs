/*
 * Zips inspection templates on a background task, one point per archive, and reports each result
 * to a listener. Start creates a fresh GUID-named folder under the system temp path. For each
 * point it then either reports a missing template or calls ToZip, which builds a one-point ledger
 * model, writes it as ledger.dat into that folder and zips it with the point's template files.
 * Stop sets a flag that the loop checks before each point. Unlike ZipTemplateFileService, an
 * unmatched location or device is returned as a failed Result rather than surfacing as an
 * exception.
 */
using PelriBex.Navitir.Cloud.Converter;
using PelriBex.Navitir.Cloud.Model;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Storage;
using System;
using PelriBex.LanguageUtils;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO;

namespace PelriBex.Navitir.Cloud.Service
{
    public class ZipTemplateService
    {
        private bool isStop = false;
        private ZipTemplateFileService zipTemplateFileService = new ZipTemplateFileService();
        public void Start(Ledger ledger, List<InspectionPoint> insepctionPoints, IZipTemplateListener zipTemplateListener)
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                //创建压缩目录
                string toZipDir = Path.GetTempPath() + "\\" + Guid.NewGuid().ToString();
                Directory.CreateDirectory(toZipDir);
                foreach (InspectionPoint point in insepctionPoints)
                {
                    // Stopping ends the loop before the next point, and points not yet reached get
                    // neither callback.
                    if (isStop)
                    {
                        return;
                    }
                    // A null template is reported with its own message and ToZip is skipped. A
                    // non-null template can still produce an archive holding only ledger.dat when
                    // IsTemplateValid is false.
                    if (point.Template != null)
                    {
                        Result<string> result = ToZip(ledger, point, toZipDir);
                        if (result.IsSuccess)
                        {
                            zipTemplateListener.OnZipSuccess(point, new ZipFilePath(result.Data));
                        }
                        else
                        {
                            zipTemplateListener.OnZipFailed(point, LanguageUtil.GetLanguageStr("ResGenerateCompressionError"));
                        }
                    }
                    else
                    {
                        zipTemplateListener.OnZipFailed(point, LanguageUtil.GetLanguageStr("ResNoHaveInspectTemplate"));
                    }
                }
            });
        }

        /// <summary>
        /// 停止当前压缩任务
        /// </summary>
        public void Stop()
        {
            isStop = true;
        }

        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="inspectionPoint"></param>
        /// <param name="toZipDir"></param>
        /// <returns></returns>
        private Result<string> ToZip(Ledger ledger, InspectionPoint inspectionPoint, string toZipDir)
        {
            //创建上传文件
            LedgerModel ledgerModel = new LedgerModel();
            ledgerModel.Province = "";
            ledgerModel.City = "";
            ledgerModel.Unit = "";
            ledgerModel.Site = ledger.Name;
            ledgerModel.SiteVoltageLevel = "";
            ledgerModel.Id = ledger.ID;
            ledgerModel.RelationIdList = ledger.RelationIDList;
            ledgerModel.ModifyDate = ledger.ModifiedDate;
            ledgerModel.CreateDate = ledger.CreateDate;

            Location location = ledger.LocationList.Find(a => string.Equals(a.ID, inspectionPoint.LocationID));
            var device = ledger.DeviceList.Find(d => string.Equals(d.ID, inspectionPoint.DeviceID));
            // Returning a failed Result here keeps a missing location or device from being
            // dereferenced; the listener then gets the generic compression error.
            if (location == null || device == null)
            {
                return new Result<string>(false);
            }

            InspectionPointModel inspectionPointModel = new InspectionPointModel();
            inspectionPointModel.Id = inspectionPoint.ID;
            inspectionPointModel.RelationIdList = inspectionPoint.RelationIDList;
            inspectionPointModel.Bay = location.Name;
            inspectionPointModel.BayVoltageLevel = "";
            inspectionPointModel.EquipmentName = device.Name;
            inspectionPointModel.EquipmentVoltageLevel = "";
            inspectionPointModel.PointPart = inspectionPoint.Part;
            inspectionPointModel.PointPhase = inspectionPoint.Phase;
            inspectionPointModel.EquipmentNo = device.DeviceNo;
            inspectionPointModel.TemplateUpdateTicks = inspectionPoint.UpdateTicks;
            inspectionPointModel.DatFile = Path.GetFileName(inspectionPoint.DatFilePath);
            inspectionPointModel.UpdateDate = inspectionPoint.UpdateDate;
            ledgerModel.PointList.Add(inspectionPointModel);

            //序列化数据
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                DateFormatString = "yyyy-MM-dd HH:mm:ss",
                NullValueHandling = NullValueHandling.Ignore
            };
            string ledgerJson = JsonConvert.SerializeObject(ledgerModel, Formatting.None, settings);

            string ledgerDataJsonPath = Path.Combine(toZipDir, "ledger.dat");
            File.WriteAllText(ledgerDataJsonPath, ledgerJson);

            List<String> fileList = new List<string>();
            fileList.Add(ledgerDataJsonPath);
            // A valid template adds four paths after ledger.dat, so the archive lists five files.
            if (inspectionPoint.IsTemplateValid)
            {
                //添加数据文件
                fileList.Add(inspectionPoint.DatFilePath);
                fileList.Add(inspectionPoint.Template.IRPath);
                fileList.Add(inspectionPoint.Template.DCPath);
                fileList.Add(inspectionPoint.Template.ORBPath);
            }

            // Archives are named by point id rather than ledger id, so each point gets its own
            // archive: point id 9 gives 9_UploadTemplate.zip in the ledger's data directory.
            String zipName = String.Format("{0}_UploadTemplate.zip", inspectionPoint.ID);
            string zipPath = Path.Combine(ledger.DataDirectory,zipName);
            // ZipHelper's boolean maps directly onto the Result, and the path is set only on
            // success.
            if (PelriBex.XCloud.Infrastructure.Helper.ZipHelper.Zip(fileList, zipPath, false))
            {
                return new Result<string>(true) { Data = zipPath };
            }else
            {
                return new Result<string>(false);
            }
        }
    }
}
