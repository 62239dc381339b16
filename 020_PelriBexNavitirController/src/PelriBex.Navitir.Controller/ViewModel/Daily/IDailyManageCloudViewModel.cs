/*
 * View contract for managing cloud daily data. The controller reads the search text, the current
 * site and the checked sites, and pushes the site list and login state. ShowConfirmDialog and
 * ShowCloudLoginForm return bools the controller can branch on before opening the download or
 * synchronization forms.
 */
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.VO.Daily;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Daily
{
    public interface IDailyManageCloudViewModel
    {
        bool LoginState { set; }
        string SearchContext { get; }
        DailyLedgerVO SelectCloud { get;}
        List<DailyLedgerVO> SelectCheckCloudSites { get;}
        List<DailyLedgerVO> DailyLedgerList { set; }
        bool ShowConfirmDialog(string confirmText);
        void ShowErrorMessage(string message);
        void ShowNotifyMessage(string message);
        void ShowDownloadForm(DailyDownloadController controller);
        /// <summary>
        /// 显示云端登陆界面
        /// </summary>
        /// <returns>返回是否登陆成功</returns>
        bool ShowCloudLoginForm();
        void ShowSynDailyForm(SynDailyBaseController controller);
    }
}
