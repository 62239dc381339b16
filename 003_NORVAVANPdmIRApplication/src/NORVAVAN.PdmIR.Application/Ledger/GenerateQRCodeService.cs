/*
 * Generates one QR code image for each device of a stored ledger, loaded by ID from the ledger
 * repository, and reports progress after each image. Locations are walked in order, and each
 * location's devices are found by LocationID. Images are saved under
 * exportDir/ledgerName/locationName, with slashes, backslashes and spaces in those names turned
 * into hyphens. PathUtil filters out any remaining invalid characters. The progress total is the
 * ledger's full device count.
 */
using System.IO;
using PelriBex.Utils;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.Ledger
{
    /// <summary>
    /// 二维码服务
    /// </summary>
    public class GenerateQRCodeService
    {
        private static GenerateQRCodeService instance;
        private readonly ILedgerRepository ledgerRepository;

        public static GenerateQRCodeService GetInstance()
        {
            if (instance == null)
            {
                instance = new GenerateQRCodeService();
            }
            return instance;
        }

        private GenerateQRCodeService()
        {
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        }

        public AppServiceResult Generate(GenerateQRCodeRequest request,TaskProcess process)
        {
            var ledger = ledgerRepository.GetLedger(new LedgerID(request.LedgerID));
            var index = 0;
            foreach (var location in ledger.LocationList)
            {
                var locationDirectory = Path.Combine(request.ExportDirectory, ReplaceInvalidNameChars(ledger.Name.Trim()),
                    ReplaceInvalidNameChars(location.Name.Trim()));
                var devices = ledger.DeviceList.FindAll(a => a.LocationID == location.ID);
                foreach (var device in devices)
                {
                    // The encoded text joins the trimmed ledger, location and device names with
                    // hyphens, for example "Plant-Hall A-Pump 3". Only the folder names get hyphen
                    // replacement, not this text.
                    var image = ZXingUtils.GenerateText(ledger.Name.Trim() +"-"+ location.Name.Trim()+"-"+device.Name.Trim(),400,400);
                    locationDirectory = PathUtil.FilterInvalidPathChars(locationDirectory);
                    string exportFileName = PathUtil.FilterInvalidFileNameChars(device.Name.Trim() + ".jpg");
                    var filePath = Path.Combine(locationDirectory, exportFileName);
                    if (!Directory.Exists(locationDirectory))
                    {
                        Directory.CreateDirectory(locationDirectory);
                    }
                    image.Save(filePath);
                    image.Dispose();
                    index++;
                    // index counts saved images across all locations, so a ledger with 5 devices
                    // reports 1/5 up to 5/5.
                    process.Progress.Report(new ProgressInfo(index,ledger.DeviceList.Count));
                }
            }
            return AppServiceResult.Successed();
        }

        /// <summary>
        /// Returns null or empty input unchanged. Otherwise it replaces '/', '\' and spaces with
        /// '-', so "Hall A/B" becomes "Hall-A-B".
        /// </summary>
        private string ReplaceInvalidNameChars(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            return path.Replace('/', '-').Replace('\\', '-').Replace(' ', '-');
        }
    }
}
