/*
 * Carries the single input, a bay name, when editing a bay.
 */
namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class EditBayVO
    {
        /// <summary>
        /// 间隔
        /// </summary>
        public string BayName
        {
            get;
            set;
        }
    }
}
