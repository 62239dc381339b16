/*
 * Renames an inspection point's Part. BindView must be called before LoadData, Check or Save,
 * since all three use view. LoadData shows the current part, Check validates the edited text
 * against length, allowed characters and duplicates in the device's point list, and Save writes
 * the text back to the point in place. Save does no validation itself.
 */
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.NaviTiR.ViewModel.Ledger.Notice;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.LanguageUtils;
using System.Resources;

namespace PelriBex.NaviTiR.Controller.Ledger
{
	/// <summary>
	/// 测试点修改
	/// </summary>
	public class PointEditController
	{
		/// <summary>
		/// 编辑区域视图对象 
		/// </summary>
		private IEditPointViewModel view;

		/// <summary>
		/// 当前修改区域对象 
		/// </summary>
		private InspectionPointDTO inspectionPoint;

		/// <summary>
		/// 部件列表
		/// </summary>
		private List<InspectionPointDTO> inspectionPointList;

		/// <summary>
		/// 设备DTO
		/// </summary>
		DeviceDTO deviceDTO;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="inspectionPoint">修改的测试点对象</param>
		public PointEditController(InspectionPointDTO inspectionPoint, DeviceDTO deviceDTO)
		{
			this.inspectionPoint = inspectionPoint;
			this.deviceDTO = deviceDTO;
			// Duplicate checks use the device's own point list.
			this.inspectionPointList = deviceDTO.InspectionPointList;
		}

		/// <summary>
		/// 绑定视图对象 
		/// </summary>
		/// <param name="view">视图对象</param>
		public void BindView(IEditPointViewModel view)
		{
			this.view = view;
		}

		/// <summary>
		/// 加载数据到视图里
		/// </summary>
		public void LoadData()
		{
			view.EditPoint = inspectionPoint.Part;
		}

		/// <summary>
		/// 检查数据
		/// </summary>
		/// <returns></returns>
		public bool Check()
		{
			//部件名称长度验证
			if(TextUtil.GetTextLength(view.EditPoint.Trim()) > 12)
			{
				// Length is measured by TextUtil.GetTextLength on the trimmed text; the regex
				// below separately caps it at 12 characters.
				view.ShowMessage(LanguageUtil.GetLanguageStr("ResPartMust1To12Char"));
				return false;
			}

			//部件名称只输入大小写字母、数字以及汉字

			if(!Regex.IsMatch(view.EditPoint.Trim(), @"^[a-zA-Z0-9\u4e00-\u9fa5\s]{1,12}$", RegexOptions.IgnoreCase))
			{
				// The pattern allows ASCII letters, digits, ideographs from U+4E00 to U+9FA5 and
				// whitespace, 1 to 12 of them, so empty or all-space input fails after the trim.
				view.ShowMessage(LanguageUtil.GetLanguageStr("ResPartMust1To12Char"));
				return false;
			}

			//部件名称重复检查
			if(inspectionPoint.Part != view.EditPoint.Trim() && inspectionPointList.Find(a=>string.Equals(a.Part, view.EditPoint)) != null)
			{
				// A name equal to the current part skips the lookup; the lookup compares
				// view.EditPoint as typed.
				view.ShowMessage(LanguageUtil.GetLanguageStr("ResInspectPointExistInput"));
				return false;
			}
				
			return true;
		}


		/// <summary>
		/// 保存数据
		/// </summary>
		public void Save()
		{
			// Stores the text as typed, without the trim used by Check.
			inspectionPoint.Part = view.EditPoint;
		}
	}
}
