/*
 * Saves an edited ledger inside a unit of work, first carrying over the template and sync fields
 * of each kept point from the stored copy. After a successful commit it removes the task items,
 * daily inspection records and template files tied to points the edit dropped. That cleanup runs
 * in a second unit of work, and its failure does not change the save result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using NORVAVAN.PdmIR.Domain.Task.Repository;

namespace NORVAVAN.PdmIR.Domain.Ledger.Service
{
	/// <summary>
	/// 保存台账领域服务
	/// </summary>
	public class SaveLedgerService
	{
		private readonly ILedgerRepository ledgerRepository;

		private readonly ITaskRepository taskRepository;

		private readonly ILedgerDailyRepository ledgerDailyRepository;

		/// <summary>
		/// Shared by Save and DeleteData. Each calls Begin and then Commit or Rollback, and
		/// DeleteData starts only after Save has committed.
		/// </summary>
		private IUnitOfWork unitWork = IoCHelper.GetInstance<IUnitOfWork>();

		public SaveLedgerService()
		{
			ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
			taskRepository = IoCHelper.GetInstance<ITaskRepository>();
			ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();
		}

		/// <summary>
		/// 保存台账
		/// </summary>
		/// <param name="ledger"></param>
		/// <returns></returns>
		public Result Save(Entity.Ledger ledger)
		{
			Entity.Ledger oldLeger = ledgerRepository.GetLedger(new LedgerID(ledger.ID));
			if (oldLeger != null)
			{
				// Points are matched by ID. For a kept point, the stored values replace whatever
				// the edited point carries. A point new in the edit keeps its own fields.
				ledger.InspectionPointList.ForEach(point =>
				{
					InspectionPoint oldPoint = oldLeger.InspectionPointList.Find(p => string.Equals(p.ID, point.ID));
					if (oldPoint != null)
					{
						point.RelationIDList = oldPoint.RelationIDList;
						point.UpdateTicks = oldPoint.UpdateTicks;
						point.DatFilePath = oldPoint.DatFilePath;
						point.Template = oldPoint.Template;
					}
				});
				ledger.RelationIDList = oldLeger.RelationIDList;
				ledger.DataDirectory = oldLeger.DataDirectory;
			}
			unitWork.Begin();
			Result<Entity.Ledger> result = ledger.Save();

			if (result.IsSuccess)
			{
				unitWork.Commit();
				// Runs outside the save's transaction. When oldLeger is null, as for a ledger not
				// yet stored, nothing is removed.
				DeleteData(ledger, oldLeger);//非事务
				return Result.SuccessResult();
			}
			else
			{
				unitWork.Rollback();
			}
			// Only the failure path returns the save result with its message. The success path has
			// already returned a plain success, dropping Data.
			return result;
		}

		/// <summary>
		/// 删除受影响检测点对应的数据
		/// </summary>
		private void DeleteData(Entity.Ledger ledger, Entity.Ledger oldLeger)
		{
			try
			{
				unitWork.Begin();
				List<TaskData> taskList = taskRepository.QueryList(new LedgerID(ledger.ID));
				LedgerDailyData ledgerDailyData = ledgerDailyRepository.GetLedgerDailyData(ledger);
				oldLeger?.InspectionPointList.ForEach(inspectionPoint =>
				{
					// Only points present in the stored ledger but absent from the edit are
					// cleaned up. Task items and daily records match by the point's ID or any of
					// its relation IDs.
					if (ledger.InspectionPointList.Find(tp => string.Equals(tp.ID, inspectionPoint.ID)) == null)
					{
						// An exception, for example from a file delete, skips the rest of this
						// point's steps, but the remaining points are still processed.
						try
						{
							//删除任务里的检测点
							if (taskList != null)
							{
								foreach (TaskData task in taskList)
								{
									List<TaskItemData> deleteTask = task.TaskItemDataList?.FindAll(a => string.Equals(a.PointID, inspectionPoint.ID) || (inspectionPoint.RelationIDList != null && inspectionPoint.RelationIDList.Exists(b => string.Equals(b, a.PointID))));
									if (deleteTask != null)
									{
										foreach (TaskItemData taskItem in deleteTask)
										{
											taskRepository.Delete(task, taskItem);
										}
									}
								}
							}


							//删除日常日志中的检测点
							if (ledgerDailyData != null && ledgerDailyData.PointDailyDataList != null)
							{
								foreach (PointDailyData pointDailyData in ledgerDailyData.PointDailyDataList)
								{
									List<DailyInspectData> deleteDailyPointList = pointDailyData.InspectDataList?.FindAll(a => string.Equals(a.PointID, inspectionPoint.ID) || (inspectionPoint.RelationIDList != null && inspectionPoint.RelationIDList.Exists(b => string.Equals(b, a.PointID))));
									if (deleteDailyPointList != null)
									{
										foreach (DailyInspectData daily in deleteDailyPointList)
										{
											ledgerDailyRepository.Delete(daily, new LedgerID(ledger.ID));
										}
									}
								}
							}

							//删除模板相关数据
							if (!string.IsNullOrEmpty(inspectionPoint.DatFilePath) && inspectionPoint.Template != null)
							{
								//delete template

								System.IO.File.Delete(inspectionPoint.Template.DCPath);
								System.IO.File.Delete(inspectionPoint.Template.IRPath);
								System.IO.File.Delete(inspectionPoint.Template.ORBPath);
								System.IO.File.Delete(inspectionPoint.DatFilePath);
							}

						}
						catch
						{
							//ignore
						}
					}
				});
				// Commits even when some points failed inside their own catch. Only errors outside
				// those blocks, such as from the two queries, reach the Rollback below.
				unitWork.Commit();
			}
			catch
			{
				unitWork.Rollback();
			}
		}
	}
}
