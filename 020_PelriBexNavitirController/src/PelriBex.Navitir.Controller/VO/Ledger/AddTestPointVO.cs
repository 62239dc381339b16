/*
 * Collects the inputs for adding a test point: a template type chosen by the caller plus phase and
 * part names as free text.
 */
namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class AddTestPointVO
    {
        /// <summary>
        /// 点类型-相位
        /// </summary>
        public EnumPortTemplateType PointTemplateType
        {
            get;
            set;
        }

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
