/*
 * View contract for downloading daily data. It receives the list, then gets one success or failure
 * callback per item.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Controller.VO.Daily;

namespace PelriBex.Navitir.Controller.ViewModel.Daily
{
    public interface IDailyDownloadViewModel
    {
        List<DownloadDailyVO> DownloadList { set; }
        void OnSuccess(DownloadShowVO vo);
        void OnFailed(DownloadShowVO vo);
    }
}
