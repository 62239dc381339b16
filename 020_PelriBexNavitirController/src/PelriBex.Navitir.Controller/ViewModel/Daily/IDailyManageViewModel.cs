/*
 * View contract for managing local daily data. The controller reads the search text, the current
 * site and the checked sites, and pushes the site list. AskYesORNo, ShowUnLoginNotify and
 * ShowLoginForm return bools the controller can use to stop or continue. The upload form and the
 * synchronization form each take the controller that will drive them.
 */
using PelriBex.Navitir.Controller.Controller.Daily;
using PelriBex.Navitir.Controller.Daily;
using PelriBex.Navitir.Controller.VO.Daily;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Daily
{
    public interface IDailyManageViewModel
    {
        string SearchContext { get; }
        List<DailyLedgerVO> DailyLedgerList { set; }

        /// <summary>
        /// 获取当前选中的站点
        /// </summary>
        DailyLedgerVO SelectDaily { get; }

        List<DailyLedgerVO> SelectDailyLedgerList { get; }

        bool AskYesORNo(string message);
        void ShowInformation(string message);

        bool ShowUnLoginNotify();

        bool ShowLoginForm();
        /// <summary>
        /// 显示上传界面
        /// </summary>
        void ShowUploadForm(DailyUploadController controller);
        /// <summary>
        /// 显示批量替换界面
        /// </summary>
        void ShowSynDailyForm(UploadDailyController controller);
    }
}
