/*
 * Downloads inspection point templates from a device into local storage. Download compares each
 * device point with the local ledger's point of the same ID. It keeps points whose template is
 * valid and that are either new locally or have different UpdateTicks. The device ledger
 * repository then fetches those points, and each point's dat and template files are copied into
 * the ledger directory. Finally the point's ticks are recorded through the ledger repository.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Types;

using NORVAVAN.PdmIR.Domain.Device;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using System.IO;

namespace NORVAVAN.PdmIR.Domain.Device.Service
{
	/// <summary>
	/// 从设备树下载模型
	/// </summary>
	public class DownloadDeviceTemplateService
	{
		private readonly IDeviceLedgerRepository deviceLedgerRepository;
		private readonly ILedgerRepository ledgerRepository;

		public DownloadDeviceTemplateService()
		{
			this.deviceLedgerRepository = IoCHelper.GetInstance<IDeviceLedgerRepository>();
			this.ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
		}

		public Result Download(Ledger.Entity.Ledger downloadLedger, Ledger.Entity.Ledger localLedger,DeviceID deviceID)
		{
			List<InspectionPoint> needDownloadList = new List<InspectionPoint>();

			downloadLedger.InspectionPointList.ForEach((point) => {

				InspectionPoint localPoint = null;

				// Without a local ledger, every point with a valid template counts as new.
				if(localLedger != null){

					localPoint = localLedger.GetInspectionPoint(new PointID(point.ID));

				}

				if(localPoint != null){
				
					// Ticks are compared for inequality, so an older device version also triggers
					// a download.
					if( localPoint.UpdateTicks != point.UpdateTicks && point.IsTemplateValid){
						
						needDownloadList.Add(point);
					}

				}else if(point.IsTemplateValid){
					
					needDownloadList.Add (point);
				}

			});

			if (needDownloadList.Count > 0)
			{

				Result result = deviceLedgerRepository.DownloadTemplate(downloadLedger, needDownloadList, deviceID);

				if (result.IsSuccess)
				{
                    // Files go into the existing local ledger's directory when there is one,
                    // otherwise into the device ledger's directory.
                    string savePath = downloadLedger.StorageDirectory;
                    if (localLedger != null)
                    {
                        savePath = localLedger.StorageDirectory;
                    }

					needDownloadList.ForEach((a) => {

						if (a.Template != null)
						{
							// An exception from a copy or tick update is swallowed. The remaining
							// points are still processed, and the returned result stays the
							// repository's.
							try
							{
								string datPath = Path.Combine(savePath, Path.GetFileName(a.DatFilePath));
								string orbPath = Path.Combine(savePath, Path.GetFileName(a.Template.DCPath));
								string dccPath = Path.Combine(savePath, Path.GetFileName(a.Template.IRPath));
								string irbPath = Path.Combine(savePath, Path.GetFileName(a.Template.ORBPath));

								File.Copy(a.DatFilePath, datPath, true);
								File.Copy(a.Template.DCPath, orbPath, true);
								File.Copy(a.Template.IRPath, dccPath, true);
								File.Copy(a.Template.ORBPath, irbPath, true);

                                ledgerRepository.UpadtePointDatTicks(new LedgerID(downloadLedger.ID), a);
							}
							catch
							{ }
						}

					});

				}

				return result;


			}
			else
			{
				// Having nothing to fetch counts as success.
				return new Result(true);
			}



		}

	}
}
