namespace PelriBex.Navitir.Device.Service
{
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;

    /// <summary>
    /// 同步模板
    /// </summary>
    public interface ISynTemplateListener
    {
        /// <summary>
        /// 同步成功操作
        /// </summary>
        /// <param name="insepctionPoint"></param>
        void OnSynSuccess(InspectionPoint insepctionPoint);

        /// <summary>
        /// 同步失败操作
        /// </summary>
        /// <param name="insepctionPoint"></param>
        void OnSynFailed(InspectionPoint insepctionPoint, string message);
    }
}
