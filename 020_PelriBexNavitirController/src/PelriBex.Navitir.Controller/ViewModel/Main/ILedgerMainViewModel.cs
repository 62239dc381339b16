/*
 * Ledger main screen. The controller pushes the tree list, task item rows and statistics. It reads
 * the selected row, tree node, tree selection, time range and search text, and opens trend and
 * record forms with a controller.
 */
using PelriBex.Navitir.Controller.Main;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;

namespace PelriBex.Navitir.Controller.ViewModel.Main
{
    using System;
    using System.Collections.Generic;

    public interface ILedgerMainViewModel
    {
        List<LedgerTreeVO> LegerTreeList
        {
            set;
        }

        /// <summary>
        /// VO.Main.LedgerTestPointVO is written in full because VO.Ledger is imported too and also
        /// defines LedgerTestPointVO.
        /// </summary>
        List<VO.Main.LedgerTestPointVO> LedgerTaskItemList
        {
            set;
        }

        VO.Main.LedgerTestPointVO SelectLedgerTestPoint
        {
            get;
        }

        /// <summary>
        /// BeginTime and EndTime come back as strings, so the interface does no parsing or range
        /// checking.
        /// </summary>
        string BeginTime
        {
            get;
        }

        string EndTime
        {
            get;
        }

        string SearchContext
        {
            get;
        }

        StatisticalDataVO StatisticalData
        {
            set;
        }

        TreeNodeTag SelectedTreeNodeTag
        {
            get;
        }

        SelectLedgerTreeVO SelectLedgerTree
        {
            get;
        }

        void ShowSuccedMessage(string message);

        string ShowSaveFileDialog(string path);

        void ShowWaitForm(Action action, string title);

        void OpenTargetTrendForm(Target2Controller controller);

        void OpenTaskItemRecordForm(TaskItemRecord2Controller controller);
    }
}
