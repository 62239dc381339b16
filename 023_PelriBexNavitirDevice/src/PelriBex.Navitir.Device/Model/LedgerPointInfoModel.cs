using NORVAVAN.PdmIR.Domain.Ledger.Entity;

namespace PelriBex.Navitir.Device.Model
{
    /// <summary>
    /// 检测点对象和检测点模板对象信息
    /// </summary>
    public class LedgerPointInfoModel
    {
        /// <summary>
        /// 检测点模板对象
        /// </summary>
        public PointTemplate PointTemplate { get; set; }

        /// <summary>
        /// 检测点对象
        /// </summary>
        public InspectionPoint InspectionPoint { get; set; }
    }
}
