/*
 * Holds a site ledger with its locations, devices and inspection points, along with the operations
 * on it. A point can be found by its own ID or by a related ID. The ledger is persisted through an
 * ILedgerRepository resolved from IoCHelper, copied deeply through a JSON round trip, and merged
 * with an imported ledger. Save and SavePointTemplate both hand the work to the repository, and
 * Save then takes the storage directory the repository reports. Import takes the imported
 * structure as a whole but carries over local point IDs and template data where points match. It
 * depends on GetInspectionPoint still searching the local list, which is replaced only at its end.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;

namespace NORVAVAN.PdmIR.Domain.Ledger.Entity
{
	/// <summary>
	/// 台账（站点）：位置（间隔）、设备、检测点
	/// </summary>
	public class Ledger
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public Ledger() : this(DataSourceType.LOCAL)
		{
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="dataSourceType">数据来源类型</param>
		public Ledger(DataSourceType dataSourceType)
		{
			// Every list starts empty, so callers can add items without null checks. The
			// parameterless constructor comes here with DataSourceType.LOCAL.
			DataSourceType = dataSourceType;
			RelationIDList = new List<string>();
			LocationList = new List<Location>();
			DeviceList = new List<Device>();
			InspectionPointList = new List<InspectionPoint>();
		}

		/// <summary>
		/// ID
		/// </summary>
		public string ID { get; set; }
		/// <summary>
		/// 名称
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// 创建时间
		/// </summary>
		public string CreateDate { get; set; }
		/// <summary>
		/// 修改时间
		/// </summary>
		public string ModifiedDate { get; set; }
		/// <summary>
		/// 用户编码
		/// </summary>
		public string UserCode { get; set; }
		/// <summary>
		/// 数据文件夹
		/// </summary>
		public string DataDirectory { get; set; }
		/// <summary>
		/// 存储文件夹
		/// </summary>
		public string StorageDirectory { get; set; }
		/// <summary>
		/// 数据来源类型
		/// </summary>
		public DataSourceType DataSourceType { get; set; }
		/// <summary>
		/// 关联ID集合
		/// </summary>
		public List<string> RelationIDList { get; set; }
		/// <summary>
		/// 位置列表
		/// </summary>
		public List<Location> LocationList { get; set; }
		/// <summary>
		/// 设备列表
		/// </summary>
		public List<Device> DeviceList { get; set; }
		/// <summary>
		/// 检测点列表
		/// </summary>
		public List<InspectionPoint> InspectionPointList { get; set; }
		/// <summary>
		/// 检测点个数（云端台账）
		/// </summary>
		public int InspectPointCount { get; set; }
		/// <summary>
		/// 已有模板的检测点个数（云端台账）
		/// </summary>
		public int TemplateInspectPointCount { get; set; }

		/// <summary>
		/// 按ID或关联ID获取检测点
		/// </summary>
		public InspectionPoint GetInspectionPoint(PointID pointID)
		{
			// A direct ID match wins over a relation match, even if another point lists the same
			// key among its relations. The result is null when the list is null or nothing
			// matches.
			return InspectionPointList?.Find(p => string.Equals(p.ID, pointID.ID))
				?? InspectionPointList?.Find(p => p.RelationIDList != null && p.RelationIDList.Contains(pointID.ID));
		}

		/// <summary>
		/// 保存台账
		/// </summary>
		public Result<Ledger> Save()
		{
			Result<SaveResult> result = IoCHelper.GetInstance<ILedgerRepository>().Save(this);
			if (!result.IsSuccess)
			{
				// On failure the repository's message is passed on and no property of this ledger
				// changes.
				return new Result<Ledger>(false) { Message = result.Message };
			}
			// The repository decides the storage folder. DataDirectory falls back to it only when
			// it was empty, so an existing data folder is kept.
			StorageDirectory = result.Data.StorageDirectory;
			if (string.IsNullOrEmpty(DataDirectory))
			{
				DataDirectory = StorageDirectory;
			}
			return new Result<Ledger>(true) { Data = this };
		}

		/// <summary>
		/// 复制台账
		/// </summary>
		public Ledger CloneLedger()
		{
			// Only members that Json.NET serializes are carried over, and the copy shares no lists
			// with this instance.
			return JsonConvert.DeserializeObject<Ledger>(JsonConvert.SerializeObject(this));
		}

		/// <summary>
		/// 导入台账：结构取导入的台账，同一检测点（ID或关联ID相同）保留本地ID与模板
		/// </summary>
		public void Import(Ledger ledger)
		{
			Name = ledger.Name;
			ModifiedDate = ledger.ModifiedDate;
			// When the IDs differ, the imported ledger's ID is recorded as related. Union keeps a
			// single copy if that ID is already present.
			if (!string.Equals(ID, ledger.ID))
			{
				RelationIDList = (RelationIDList ?? new List<string>()).Union(new[] { ledger.ID }).ToList();
			}
			ledger.InspectionPointList.ForEach(point =>
			{
				// The lookup searches the local InspectionPointList, which is replaced only after
				// this loop. Example: an imported point "B" that local point "A" lists as related
				// takes ID "A", then gains "B" and A's relations.
				InspectionPoint localPoint = GetInspectionPoint(new PointID(point.ID));
				if (localPoint != null)
				{
					string importID = point.ID;
					point.ID = localPoint.ID;
					point.AddRelationID(new List<string> { importID });
					point.AddRelationID(localPoint.RelationIDList);
					// The local dat file path, update ticks and template are carried over only
					// when the imported point has no dat file of its own. Otherwise the imported
					// values stay.
					if (string.IsNullOrEmpty(point.DatFilePath))
					{
						point.DatFilePath = localPoint.DatFilePath;
						point.UpdateTicks = localPoint.UpdateTicks;
						point.Template = localPoint.Template;
					}
				}
			});
			// The lists are assigned by reference, so this ledger and the argument share them
			// afterwards.
			LocationList = ledger.LocationList;
			DeviceList = ledger.DeviceList;
			InspectionPointList = ledger.InspectionPointList;
		}

		/// <summary>
		/// 获取检测点的模板
		/// </summary>
		public PointTemplate GetPointTemplate(PointID pointID)
		{
			return GetInspectionPoint(pointID)?.Template;
		}

		/// <summary>
		/// 保存检测点的模板
		/// </summary>
		public Result SavePointTemplate(PointID pointID, PointTemplateParams pointTemplateParams)
		{
			InspectionPoint point = GetInspectionPoint(pointID);
			// A missing point and a failed repository save both return the same localized
			// save-error message.
			if (point == null || !IoCHelper.GetInstance<ILedgerRepository>().SavePointTemplate(this, point, pointTemplateParams))
			{
				return new Result(false) { Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResSaveError") };
			}
			return Result.SuccessResult();
		}
	}
}
