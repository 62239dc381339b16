/*
 * Renames a location in a ledger. BindView must precede the other calls. LoadData wraps the
 * current name in an EditBayVO, Check validates the trimmed name against length, allowed
 * characters and the ledger's other location names, and Save writes the trimmed name back to
 * locationDTO in place.
 */
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.LanguageUtils;
using System.Resources;

namespace PelriBex.NaviTiR.Controller.Ledger
{
	/// <summary>
    /// 区域修改
	/// </summary>
	public class RegionEditController
	{
		/// <summary>
        /// 编辑区域视图对象 
		/// </summary>
		private IEditBayViewModel view;

		/// <summary>
		/// 台账DTO
		/// </summary>
		private LedgerDTO ledgerDTO;

		/// <summary>
		/// 当前修改区域对象 
		/// </summary>
		private LocationDTO locationDTO;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="locationDTO">修改的区域对象</param>
		public RegionEditController(LedgerDTO ledgerDTO, LocationDTO locationDTO)
		{
            this.ledgerDTO = ledgerDTO;
			this.locationDTO = locationDTO;
		}

		/// <summary>
		/// 绑定视图对象 
		/// </summary>
		/// <param name="view">视图对象</param>
		public void BindView(IEditBayViewModel view)
		{
			this.view = view;
		}

		/// <summary>
		/// 加载数据到视图里
		/// </summary>
		public void LoadData()
		{
			// A new EditBayVO is built on each load, replacing whatever the view held.
			view.EditBay = new EditBayVO()
			{
                BayName = locationDTO.Name
			};
		}

		/// <summary>
		/// 检查数据
		/// </summary>
		/// <returns></returns>
		public bool Check()
		{
			//区域名称长度验证
			if(TextUtil.GetTextLength(view.EditBay.BayName.Trim()) > 32)
			{
				// Length is measured by TextUtil.GetTextLength on the trimmed text, with a limit
				// of 32.
				view.ShowMessage(LanguageUtil.GetLanguageStr("ResAreaFormatError"));
				return false;
			}

			//区域名称只输入大小写字母、数字以及汉字

			if(!Regex.IsMatch(view.EditBay.BayName.Trim(), @"^[a-zA-Z0-9\u4e00-\u9fa5\s]{1,32}$", RegexOptions.IgnoreCase))
			{
				// Same character rule as the length check, 1 to 32 letters, digits, ideographs or
				// whitespace, so blank input fails after the trim.
				view.ShowMessage(LanguageUtil.GetLanguageStr("ResAreaFormatError"));
				return false;
			}

			//区域名称重复检查
			if(locationDTO.Name != view.EditBay.BayName.Trim() && ledgerDTO.LocationList.Any(p => p.Name == view.EditBay.BayName.Trim()))
			{
				// An unchanged name skips the duplicate test. Otherwise any ledger location with
				// the trimmed name blocks the rename, and the message fills {0} with that name.
				view.ShowMessage(LanguageUtil.GetLanguageStr("ResAreaNameExist").Replace("{0}" ,view.EditBay.BayName.Trim()));
				return false;
			}
			return true;
		}


		/// <summary>
		/// 保存数据
		/// </summary>
		public void Save()
		{
            // The name is trimmed, matching the text that Check validated.
            locationDTO.Name = view.EditBay.BayName.Trim();
		}
	}
}
