/*
 * Picks the inspection points of a downloaded ledger whose templates need fetching, downloads them
 * from the cloud in batches of ten, and copies each point's files into the ledger's storage
 * directory. A point qualifies when its template is valid and either it has no local counterpart
 * or its UpdateTicks differ from the local one. Batches run one after another; a batch whose
 * download fails is skipped and none of its files are copied. The method returns nothing, so
 * callers learn of no failure.
 */
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.IO;

namespace NORVAVAN.PdmIR.Domain.Ledger.Service
{
    public class DownloadTemplateService
    {
        private readonly ICloudLedgerRepository cloudLedgerRepository;
        public DownloadTemplateService()
        {
            cloudLedgerRepository = IoCHelper.GetInstance<ICloudLedgerRepository>();
        }

        /// <summary>
        /// 下载模板
        /// </summary>
        /// <param name="downloadLedger"></param>
        /// <param name="localLedger"></param>
        /// <returns></returns>
        public void Download(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger downloadLedger, NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger localLedger)
        {

            List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint> needDownloadList = new List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint>();
            // With localLedger null every point takes the no-local-point branch, so each one with
            // a valid template is chosen.
            downloadLedger.InspectionPointList.ForEach(point =>
            {
                NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint localPoint = null;
                if (localLedger != null)
                {
                    localPoint = localLedger.GetInspectionPoint(new PelriBex.Navitir.Types.PointID(point.ID));
                }
                if (localPoint != null)
                {
                    //判断巡检点的更新日期是否发生改变
                    if (localPoint.UpdateTicks != point.UpdateTicks)
                    {
                        if (point.IsTemplateValid)
                        {
                            //判断模板是否有效
                            needDownloadList.Add(point);
                        }
                    }
                }
                else
                {
                    //本地设备未找到此巡检点
                    if (point.IsTemplateValid)
                    {
                        needDownloadList.Add(point);
                    }
                }
            });

            if (needDownloadList.Count > 0)
            {
                //巡检点信息拆分好几次批次下载
                List<List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint>> downPointsList = new List<List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint>>();
                const int batch = 10;
                int batchStart = batch;
                for (int i = 0; i < needDownloadList.Count; i = i + batch)
                {
                    List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint> subList = new List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint>();
                    // Take(batchStart).Skip(i) yields items i through i+9; with 23 points the
                    // batches are 0-9, 10-19 and 20-22, since Take(30) stops at the list's end.
                    subList = needDownloadList.Take(batchStart).Skip(i).ToList();
                    batchStart += batch;
                    downPointsList.Add(subList);
                }


                foreach (List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint> localList in downPointsList)
                {
                    Result result = cloudLedgerRepository.DownloadTemplate(downloadLedger, localList);
                    if (result.IsSuccess)
                    {
                        var dir = downloadLedger.StorageDirectory;
                        // Files go to the downloaded ledger's directory, falling back to the local
                        // ledger's when that is null or empty.
                        if (string.IsNullOrEmpty(dir)) dir = localLedger.StorageDirectory;
                        localList.ForEach(a =>
                        {
                            if (a.Template != null)
                            {
                                try
                                {
                                    // Each file keeps its own name and lands in dir; the sources
                                    // are the paths the point holds at this moment.
                                    String datDownFilePath = System.IO.Path.Combine(dir, System.IO.Path.GetFileName(a.DatFilePath));
                                    String dcDownFilePath = System.IO.Path.Combine(dir, System.IO.Path.GetFileName(a.Template.DCPath));
                                    String irDownFilePath = System.IO.Path.Combine(dir, System.IO.Path.GetFileName(a.Template.IRPath));
                                    String orbDownFilePath = System.IO.Path.Combine(dir, System.IO.Path.GetFileName(a.Template.ORBPath));
                                    // Copies overwrite existing files; an exception is swallowed
                                    // for this point only, so files copied before the failing one
                                    // stay and the remaining points still run.
                                    System.IO.File.Copy(a.DatFilePath, datDownFilePath, true);
                                    System.IO.File.Copy(a.Template.DCPath, dcDownFilePath, true);
                                    System.IO.File.Copy(a.Template.IRPath, irDownFilePath, true);
                                    System.IO.File.Copy(a.Template.ORBPath, orbDownFilePath, true);
                                }
                                catch
                                { }
                            }
                        });
                    }

                }

            }


        }
    }
}
