/*
 * Shared base for ledger sync. It picks the imported points whose template must be downloaded, and
 * saves an imported ledger either as a new ledger or imported into the local one.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;

namespace NORVAVAN.PdmIR.Domain.Ledger.Service
{
	/// <summary>
	/// 同步台账基础领域服务
	/// </summary>
	public abstract class SynLedgerDomainBaseService
	{

		/// <summary>
		/// 获取需要同步的点
		/// </summary>
		/// <param name="importLedger"></param>
		/// <returns></returns>
		public List<InspectionPoint> FindNeedDownloadTemplateInspectPoint(Entity.Ledger importLedger, Entity.Ledger localLedger)
		{
			List<InspectionPoint> needDownloadList = new List<InspectionPoint>();
			importLedger.InspectionPointList.ForEach(point =>
			{
				InspectionPoint localPoint = null;
				if (localLedger != null)
				{
					localPoint = localLedger.GetInspectionPoint(new PointID(point.ID));
				}

				if (localPoint != null)
				{
					
					// A known point is picked only when its tick stamp differs from the local one
					// and it has a dat path. A new point needs only the dat path.
					if (localPoint.UpdateTicks != point.UpdateTicks && point.IsTemplateValid)
					{
						needDownloadList.Add(point);
					}
				}
				else
				{
					if (point.IsTemplateValid)
					{
						needDownloadList.Add(point);
					}
				}
			});

			return needDownloadList;
		}

		/// <summary>
		/// 保存台账领域服务
		/// </summary>
		/// <param name="ledger"></param>
		/// <returns></returns>
		public Result<Entity.Ledger>  SaveLedger(Entity.Ledger importLedger, Entity.Ledger localLedger)
		{
			// The clone, not importLedger, is what gets saved or passed to Import, with template
			// state cleared on every point.
			Entity.Ledger ledger = GetImportLedger(importLedger);
			if (localLedger == null)
			{
				return ledger.Save();
			}
			else
			{
				localLedger.Import(ledger);
				return localLedger.Save();
			}
		}

		/// <summary>
		/// 获取导入的台账
		/// </summary>
		/// <returns></returns>
		private Entity.Ledger GetImportLedger(Entity.Ledger importLedger)
		{
			Entity.Ledger ledger = importLedger.CloneLedger();
			for (int i = 0; i < ledger.InspectionPointList.Count; i++)
			{
				// If these values are stored, the zero ticks differ from any nonzero imported
				// stamp. A later check then picks the point again whenever it has a dat path.
				ledger.InspectionPointList[i].DatFilePath = "";
				ledger.InspectionPointList[i].UpdateTicks = 0;
			}
			return ledger;
		}
	}
}
