/*
 * Imports a device ledger and then its point templates. Download validates the ledger with
 * ImportLedgerChecker and snapshots the matching local ledger through a JSON round-trip before
 * SaveLedger runs. It then saves, points the device ledger at the saved storage directory, and
 * hands the snapshot to DownloadDeviceTemplateService. This way template changes are judged
 * against the local points as they were before the import.
 */
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Service;

namespace NORVAVAN.PdmIR.Domain.Device.Service
{
	public class SynLedgerDomainService : SynLedgerDomainBaseService
	{

		/// <summary>
		/// 从设备下载设备台账
		/// </summary>
		/// <param name="deviceLedger"></param>
		/// <param name="deviceID"></param>
		/// <returns></returns>
		public Result<Ledger.Entity.Ledger> Download(Ledger.Entity.Ledger deviceLedger, DeviceID deviceID)
		{
			ImportLedgerChecker ledgerChecker = new ImportLedgerChecker();

			Result<Ledger.Entity.Ledger> checkResult = ledgerChecker.Check(deviceLedger);

			if (checkResult.IsSuccess)
			{
				Ledger.Entity.Ledger localLedger = checkResult.Data;

                Ledger.Entity.Ledger localPreLedger = null;

                if (localLedger != null)
                {
                    // The JSON round-trip yields a separate object, so changes SaveLedger makes to
                    // localLedger do not reach it.
                    localPreLedger = JsonUtil.FromJson<Ledger.Entity.Ledger>(JsonUtil.ToJson(localLedger, false));
                }

				Result<Ledger.Entity.Ledger> impotLedgerResult = SaveLedger(deviceLedger, localLedger);

				if(impotLedgerResult.IsSuccess){
					
					// Templates are copied into the directory of the saved ledger, not the device
					// ledger's original one.
					deviceLedger.StorageDirectory = impotLedgerResult.Data.StorageDirectory;
					DownloadDeviceTemplateService downloader = new DownloadDeviceTemplateService ();

					// The success flag comes from the template download, while Data is the saved
					// ledger in either case.
					return new Result<Ledger.Entity.Ledger>(downloader.Download (deviceLedger, localPreLedger, deviceID).IsSuccess){Data = impotLedgerResult.Data};

				}else{
					
					return impotLedgerResult;
				}

			}
			else
			{
				
				return checkResult;
			}


		}
	}
}
