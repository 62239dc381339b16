/*
 * Writes QR code images for the devices of a ledger DTO carried in the request, but only for
 * devices that own at least one point in the request's point list. GetInstance shares one lazily
 * created instance. Each image encodes the location and device names. It is saved as a JPEG under
 * the export directory, a localized folder name and the location name.
 */
using System.IO;
using System.Linq;
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.Ledger 
{
    /// <summary>
    /// 二维码服务
    /// </summary>
    public class GenerateQRCode2Service
    {
        private static GenerateQRCode2Service instance;
        private readonly ILedgerRepository ledgerRepository;

        /// <summary>
        /// Creates the instance on the first call and returns that same instance on every later
        /// call.
        /// </summary>
        public static GenerateQRCode2Service GetInstance()
        {
            if (instance == null)
            {
                instance = new GenerateQRCode2Service();
            }
            return instance;
        }
      
        private GenerateQRCode2Service()
        {
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        }

        public AppServiceResult Generate(GenerateDeviceQRCodeRequest request)
        {
            var ledgerDto = request.LedgerDto;
            foreach (var device in ledgerDto.DeviceList)
            {
                // Devices with no matching point are skipped, so an empty point list writes no
                // images but still returns success.
                if (request.PointList.Any(p => p.DeviceID == device.ID))
                {
                    LocationDTO location = ledgerDto.LocationList.Find(p => p.ID == device.LocationID);
                    //存储目录
                    string storePath = Path.Combine(request.ExportDirectory, LanguageUtil.GetLanguageStr("ResDeviceStore"), location.Name);
                    // The encoded text joins location and device name with a hyphen, for example
                    // "Hall A-Pump 3", rendered at 400 by 400.
                    var image = ZXingUtils.GenerateText(location.Name + "-" + device.Name, 400, 400);
                    if (!Directory.Exists(storePath))
                    {
                        Directory.CreateDirectory(storePath);
                    }
                    // Two devices with the same name in one location map to the same path, so the
                    // later image is written over the earlier one.
                    var filePath = Path.Combine(storePath, device.Name + ".jpg");
                    image.Save(filePath);
                    image.Dispose();
                }
            }
            return AppServiceResult.Successed();
        }
    }
}
