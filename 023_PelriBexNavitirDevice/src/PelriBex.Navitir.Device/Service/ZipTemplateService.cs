using PelriBex.Navitir.Config;
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.Navitir.Device.Converter;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Device.Service
{
    public class ZipTemplateService
    {
        private bool isStop = false;
        /// <summary>
        /// Static, so every new instance reloads it and all instances share the latest value.
        /// </summary>
        private static IConfiguration configuration;
        public ZipTemplateService()
        {
            ZipTemplateService.configuration = IoCHelper.GetInstance<PelriBex.Navitir.Config.IConfiguration>();
        }


        public void Start(List<InspectionPoint> insepctionPoints, IZipTemplateListener zipTemplateListener)
        {

            // Each run gets its own GUID-named temp folder, so zips named by point ID cannot
            // collide with those of another run.
            string tempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
            System.IO.Directory.CreateDirectory(tempPath);
            // Start returns at once. Points are zipped one after another on a background task, and
            // the listener is called from that task.
            Task.Factory.StartNew(() =>
            {
                foreach (var insepctionPoint in insepctionPoints)
                {
                    // Checked before each point. After a stop, no further callbacks are raised for
                    // the remaining points.
                    if (isStop)
                    {
                        return;
                    }
                    List<string> templateFiles = new List<string>();
                    if (insepctionPoint.Template != null)
                    {
                        templateFiles.Add(insepctionPoint.DatFilePath);
                        // Batch templates under the NaviTiR configuration send only the dat file.
                        // All other cases also add the IR, DC and ORB files.
                        if (insepctionPoint.Template.State != TemplateState.BatchTemplate || !(configuration is PelriBex.Navitir.Config.NaviTiR.NaviTiRConfiguration))
                        {
                            templateFiles.Add(insepctionPoint.Template.IRPath);
                            templateFiles.Add(insepctionPoint.Template.DCPath);
                            templateFiles.Add(insepctionPoint.Template.ORBPath);
                        }
                        string zipPath = System.IO.Path.Combine(tempPath, insepctionPoint.ID) + ".zip";

                        if (PelriBex.XCloud.Infrastructure.Helper.ZipHelper.Zip(templateFiles, zipPath))
                        {
                            zipTemplateListener.OnZipSuccess(insepctionPoint, new ZipFilePath(zipPath));
                        }
                        else
                        {
                            zipTemplateListener.OnZipFailed(insepctionPoint, LanguageUtil.GetLanguageStr("ResGenerateCompressionError"));      
                        }

                    }
                    else
                    {
                        // A point without a template is reported as a zip failure, so it still
                        // counts toward completion.
                        zipTemplateListener.OnZipFailed(insepctionPoint, LanguageUtil.GetLanguageStr("ResNoHaveInspectTemplate"));
                    }
                }

            });
        }

        public void Stop()
        {
            isStop = true;
        }
    }
}
