namespace NORVAVAN.PdmIR.Application.Resource.DTO
{
    /// <summary>
    /// 资源附件KEY请求对象
    /// </summary>
    public class ResourceAttachKeyRequest
    {
        /// <summary>
        /// 区分ID
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 可见光路径
        /// </summary>
        public string DCPath { get; set; }
        /// <summary>
        /// 红外路径
        /// </summary>
        public string IRPath { get; set; }
    }
}
