/*
 * Statistics dashboard: the controller sets the overall and per-ledger statistics and the current
 * date text, and reads the selected ledger row.
 */
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;

namespace PelriBex.Navitir.Controller.ViewModel.Main
{
    using System.Collections.Generic;

    public interface IMainViewModel3
    {
        MainStatisticalDataVO MainStatisticalDataVO
        {
            set;
        }

        List<LedgerStatisticalDataVO> LedgerStatisticalDataList
        {
            set;
        }

        LedgerStatisticalDataVO SelectLedgerStatisticalDataVO
        {
            get;
        }

        /// <summary>
        /// CurentDate takes a string, so the date is formatted before it is set.
        /// </summary>
        string CurentDate
        {
            set;
        }

    }
}
