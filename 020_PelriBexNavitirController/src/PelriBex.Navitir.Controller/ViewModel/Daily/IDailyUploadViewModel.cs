/*
 * View contract driven by DailyUploadController. It receives the list, then one OnSuccess or
 * OnFailed call per entry, identified by list index.
 */
using PelriBex.Navitir.Controller.VO.Daily;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.ViewModel.Daily
{
    public interface IDailyUploadViewModel
    {
        List<DailyLedgerVO> UploadList { set; }

        void OnSuccess(UploadShowVO vo);
        void OnFailed(UploadShowVO vo);
    }
}
