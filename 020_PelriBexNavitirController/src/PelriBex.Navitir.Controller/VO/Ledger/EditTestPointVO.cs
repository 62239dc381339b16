/*
 * Carries the editable phase and part names of a test point; unlike AddTestPointVO it has no
 * template type.
 */
namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class EditTestPointVO
    {
        /// <summary>
        /// 相位名
        /// </summary>
        public string Phase
        {
            get;
            set;
        }

        /// <summary>
        /// 部位名
        /// </summary>
        public string Part
        {
            get;
            set;
        }
    }
}
