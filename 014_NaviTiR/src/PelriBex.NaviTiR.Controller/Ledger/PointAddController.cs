/*
 * Backs adding inspection points to one device, identifying a point by its Part and Phase pair.
 * The point list is held by reference and extended in place. IsInspectionPointExist checks the
 * view's pending point against that pair. AddTemplatePort appends a point with a fresh ID and the
 * device's location and device IDs, and does nothing when the pair already exists.
 */
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using PelriBex.Navitir.Controller.VO.IR;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using PelriBex.LanguageUtils;
using System.Resources;
using PelriBex.Navitir.Controller.VO;

namespace PelriBex.NaviTiR.Controller.Ledger
{
	/// <summary>
	/// 测试点添加
	/// </summary>
	public class PointAddController : TestPointAddBaseController
	{
		/// <summary>
		/// 点位列表
		/// </summary>
		private List<InspectionPointDTO> inspectionPointList;
		/// <summary>
		/// 设备DTO
		/// </summary>
		private DeviceDTO deviceDTO;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="inspectionPointList">点位列表</param>
		public PointAddController(List<InspectionPointDTO> inspectionPointList,DeviceDTO deviceDTO)
		{
			this.inspectionPointList = inspectionPointList;
			this.deviceDTO = deviceDTO;
		}

		/// <summary>
		/// 点位是否已经存在
		/// </summary>
		public override bool IsInspectionPointExist
		{
			get
			{
				// Static string.Equals compares ordinally and treats two nulls as equal.
				return inspectionPointList.Find(a => string.Equals(a.Part, view.AddTestPoint.Part) && string.Equals(a.Phase,view.AddTestPoint.Phase)) != null;
			}
		}

		/// <summary>
		/// 添加红外模板接口
		/// </summary>
		/// <param name="phase">相位</param>
		/// <param name="part">部件</param>
		public override void AddTemplatePort(string phase,string part)
		{
			if(!inspectionPointList.Exists(a=> string.Equals(a.Part, part) && string.Equals(a.Phase, phase)))
			{
				// The ID is a new GUID in the 32-digit "N" format without hyphens; no template is
				// assigned here.
				InspectionPointDTO inspectionPointDTO = new InspectionPointDTO
				{
					ID = Guid.NewGuid().ToString("N"),
					LocationID = deviceDTO.LocationID,
					DeviceID = deviceDTO.ID,
					Part = part,
					Phase = phase

				};

				// The point is added to the caller's list, so whoever passed the list sees it.
				inspectionPointList.Add(inspectionPointDTO);
			}

		}
	}
}
