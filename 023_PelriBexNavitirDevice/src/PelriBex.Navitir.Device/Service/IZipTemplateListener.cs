namespace PelriBex.Navitir.Device.Service
{
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using NORVAVAN.PdmIR.Domain.Ledger.ValObject;

    /// <summary>
    /// 简要描述：测点压缩监听
    /// 创建日期：2021/06/30
    /// </summary>
    public interface IZipTemplateListener
    {
        /// <summary>
        /// 测点压缩成功回调.
        /// </summary>
        /// <param name="insepctionPoint">测点.</param>
        /// <param name="zipFilePath">压缩文件路径.</param>
        void OnZipSuccess(InspectionPoint insepctionPoint, ZipFilePath zipFilePath);

        /// <summary>
        /// 测点压缩失败回调.
        /// </summary>
        /// <param name="insepctionPoint">测点.</param>
        void OnZipFailed(InspectionPoint insepctionPoint, string message);
    }
}
