/*
 * View contract for the daily main screen. The controller pushes the ledger tree, the test point
 * list and the statistics. It reads the date range and search text as raw strings, so any parsing
 * happens in the controller. It reports export results and asks the save dialog for a string,
 * given a suggested file name.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.VO.Daily;

namespace PelriBex.Navitir.Controller.ViewModel.Daily
{
    public interface IDailyMainViewModel
    {
        List<LedgerTreeVO> LegerTreeList { set; }
        List<DailyTestPointVO> DailyTestPointList { set; }
        StatisticalDataVO StatisticalData { set; }
        string BeginTime { get; }
        string EndTime { get; }
        string SearchContext { get; }
        DailyMainSelectVO DailyMainSelectData { get; set; }
        DailyTestPointVO SelectDailyTestPoint { get; set; }
        bool IsReadOnly { set; }

        bool DateIsVisible { set; }
       
        void ExportSucceed();

        void ExportFailed(string message);

        string ShowSaveFileDialog(string fileName);
    }
}
