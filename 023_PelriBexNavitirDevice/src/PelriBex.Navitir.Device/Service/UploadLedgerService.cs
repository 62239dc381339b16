/*
 * Chooses an upload handler from the device's config and hands the ledger to it. A device missing
 * from the registry, or one with no config, returns a localized "disconnected" failure.
 */
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Service.Handler;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using System;

namespace PelriBex.Navitir.Device.Service
{
    class UploadLedgerService
    {
      

        public Result Upload(Ledger ledger,DeviceID deviceID)
        {
            DeviceModel deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if (deviceModel == null || deviceModel.Config == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }

            IUploadLedgerHandler uploadLedgerHandler;
            if (deviceModel.Config.EnableUpLoadZip) //是否是支持上传zip
            {
                // Used only for zip-capable devices. Version 1 or lower, or a version that does
                // not parse, uses V1; 2 uses V2; 3 uses V3. Any other number, such as 4, fails
                // with "unsupport config version, version=4".
                if (int.TryParse(deviceModel.Config.Version, out int version))
                {
                    if (version <= 1)
                    {
                        uploadLedgerHandler = new UploadLedgerV1Handler();
                    }
                    else if (version == 2)
                    {
                        uploadLedgerHandler = new UploadLedgerV2Handler();
                    }
                    else if(version == 3)
                    {
                        uploadLedgerHandler = new UploadLedgerV3Handler();
                    }
                    else
                    {
                        return new Result(false) { Message = "unsupport config version, version="+version.ToString() };
                    }
                }
                else
                {
                    uploadLedgerHandler = new UploadLedgerV1Handler();
                }
            }
            else
            {
                uploadLedgerHandler = new UploadLedgerHandler();
            }

          return   uploadLedgerHandler.Upload(ledger, deviceID);
        }
    }




}
