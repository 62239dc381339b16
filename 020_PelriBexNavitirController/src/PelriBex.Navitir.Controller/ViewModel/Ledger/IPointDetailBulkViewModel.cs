/*
 * Extends the point detail view with an editable test point list and with progress reporting
 * through ProgressBegin, ProgressUpdate and ProgressEnd.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.VO.Ledger;

namespace PelriBex.Navitir.Controller.ViewModel.Ledger
{
    using PelriBex.Navitir.Controller.Ledger;
    using System.Collections.Generic;

    /// <summary>
    /// 测温点编辑批量接口
    /// </summary>
    public interface IPointDetailBulkViewModel : IPointDetailViewModel
    {
        List<LedgerTestPointVO> TestPointList
        {
            get;
            set;
        }

        void ProgressBegin();

        void ProgressEnd();

        void ProgressUpdate(int value);
    }
}
