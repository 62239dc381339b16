/*
 * Uploads point template data to the cloud repository, which decides which points need sync. The
 * listener overload loads the ledger by ID and hands the whole list to the repository in one call.
 * The other overload takes the ledger and uploads in batches of ten, stopping at the first failed
 * batch.
 */
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;

namespace NORVAVAN.PdmIR.Domain.Ledger.Service
{
	/// <summary>
	/// 上传台账领域服务
	/// </summary>
	public class UploadLedgerDomainService
	{
		private readonly ICloudLedgerRepository cloudLedgerRepository;
		private readonly ILedgerRepository ledgerRepository;

		public UploadLedgerDomainService()
		{
			cloudLedgerRepository = IoCHelper.GetInstance<ICloudLedgerRepository>();
			ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
		}

		/// <summary>
		/// 上传台账模板
		/// </summary>
		/// <param name="ledgerID">台账ID</param>
		/// <param name="synLedgerListener">进度监听器</param>
		public void Upload(LedgerID ledgerID, ISynLedgerListener synLedgerListener)
		{

			synLedgerListener.OnBegin(ledgerID);
			Entity.Ledger localLedger = FindLedger(ledgerID);
			Result<List<InspectionPoint>> result = FindNeedDownloadTemplateInspectPoint(localLedger);
			if (result.IsSuccess)
			{
				List<InspectionPoint> needUploadList = result.Data;
				// With nothing to upload, the listener still gets OnComplate with two empty
				// point-ID lists, so every OnBegin is followed by an end.
				if (needUploadList.Count > 0)
				{
					cloudLedgerRepository.UploadTemplate(localLedger, needUploadList, synLedgerListener);
				}
				else
				{
					synLedgerListener.OnComplate(ledgerID, new List<PointID>(), new List<PointID>());
				}
			}
			else
			{
				synLedgerListener.OnFailed(ledgerID, result.Message);
			}
		}

		/// <summary>
		/// 获取需要上传的检测点
		/// </summary>
		/// <returns></returns>
		private Result<List<InspectionPoint>> FindNeedDownloadTemplateInspectPoint(Entity.Ledger localLedger)
		{
			return cloudLedgerRepository.GetNeedSynInspectPoints(localLedger);
		}

		/// <summary>
		/// 查询台账
		/// </summary>
		/// <returns></returns>
		private Entity.Ledger FindLedger(LedgerID ledgerID)
		{
			return ledgerRepository.GetLedger(ledgerID);
		}


		/// <summary>
		/// 上传模板
		/// </summary>
		/// <param name="ledger"></param>
		/// <returns></returns>
		public Result Upload(Entity.Ledger ledger)
		{
			Result<List<InspectionPoint>> result = cloudLedgerRepository.GetNeedSynInspectPoints(ledger);
			if (result.IsSuccess)
			{
				List<InspectionPoint> inspectionPointList = result.Data;
				if (inspectionPointList != null && inspectionPointList.Count > 0)
				{
					List<List<InspectionPoint>> lstList = new List<List<InspectionPoint>>();

					// nextNum always equals i + 10, so Take(nextNum).Skip(i) yields items i to
					// i+9. For example, 23 points give batches of 10, 10 and 3.
					int nextNum = 10;
					for (int i = 0; i < inspectionPointList.Count; i += 10)
					{
						//每次上传10个
						List<InspectionPoint> tempList = new List<InspectionPoint>();
						tempList = inspectionPointList.Take(nextNum).Skip(i).ToList();
						nextNum += 10;
						lstList.Add(tempList);
					}
					// Batches are sent one at a time. A failed batch returns its message at once,
					// and earlier batches are not undone here.
					foreach (List<InspectionPoint> temp in lstList)
					{
						Result resul = cloudLedgerRepository.UploadTemplate(ledger, temp);
						if (!resul.IsSuccess)
						{
							Result returmResult = new Result(false);
							returmResult.Message = resul.Message;
							return returmResult;
						}
					}
				}
				// Also reached when no point needs upload, which counts as success.
				return new Result(true);
			}
			else
			{
				Result returnresult = new Result(false);
				returnresult.Message = result.Message;
				return returnresult;
			}
		}
	}
}
