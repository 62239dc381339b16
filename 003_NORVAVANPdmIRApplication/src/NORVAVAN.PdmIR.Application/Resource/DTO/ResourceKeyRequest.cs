namespace NORVAVAN.PdmIR.Application.Resource.DTO
{
    /// <summary>
    /// 资源KEY请求对象
    /// </summary>
    public class ResourceKeyRequest
    {
        /// <summary>
        /// 区分ID
        /// </summary>
        public string ID { get; set; }
    }
}
