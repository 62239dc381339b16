/*
 * Validates the site name typed into the add-site view and, when it passes, hands it to the ledger
 * detail controller as the selected site. Save checks the trimmed name's length, then its allowed
 * characters, then whether a ledger with that name already exists. The first failing check shows
 * an error and returns false.
 */
using System;
using System.Text.RegularExpressions;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.Request;

namespace PelriBex.Navitir.Controller.Ledger
{
    /// <summary>
    /// 区域添加控制器
    /// </summary>
    public class SiteAddController : SiteBaseController
    {
        /// <summary>
        /// 台账详细添加控制器
        /// </summary>
        private LedgerDetailAddController controller;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="controller">台账详细添加视图控制器</param>
        public SiteAddController(LedgerDetailAddController controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public override void LoadData()
        {
            this.view.Title = LanguageUtil.GetLanguageStr("ResNewSite");
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns>成功或失败</returns>
        public override bool Save()
        {

            //判断长度
            if (TextUtil.GetTextLength(this.view.AddSite.SiteName.Trim()) > 48)
            {
                this.view.ShowErrorMessage(LanguageUtil.GetLanguageStr("ResSiteNameErrorFormat"));
                return false;
            }
            //判断命名格式是否正确
            if (!Regex.IsMatch(this.view.AddSite.SiteName.Trim(), @"^[a-zA-Z0-9\u4e00-\u9fa5\s]{1,48}$", RegexOptions.IgnoreCase))
            {
                this.view.ShowErrorMessage(LanguageUtil.GetLanguageStr("ResSiteNameErrorFormat"));
                return false;
            }

            //判断命名是否重复
            if (new VerifyLocalLedgerService().ExistLedger(new LedgerName(this.view.AddSite.SiteName.Trim())))
            {
                this.view.ShowErrorMessage(LanguageUtil.GetLanguageStr("ResSiteNameExist"));
                return false;
            }
            // The name is passed on untrimmed, even though every check above used the trimmed
            // value.
            this.controller.SetSelectSite(this.view.AddSite.SiteName);
            return true;
        }
    }
}
