using PelriBex.Navitir.Controller.VO.IR;

namespace PelriBex.NaviTiR.ViewModel.Ledger.Model
{
    /// <summary>
    /// Pairs a display name with an IRMode value, with no change notification.
    /// </summary>
    public class IRViewModeItemVO
    {
        public string Name { get; set; }

        public IRMode Mode { get; set; }
    }
}
