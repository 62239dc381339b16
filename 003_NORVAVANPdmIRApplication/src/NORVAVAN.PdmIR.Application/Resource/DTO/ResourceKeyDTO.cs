namespace NORVAVAN.PdmIR.Application.Resource.DTO
{
    /// <summary>
    /// 资源KEY传输对象
    /// </summary>
    public class ResourceKeyDTO
    {
        /// <summary>
        /// 可见光资源KEY
        /// </summary>
        public string DCKey { get; set; }
        /// <summary>
        /// 红外资源KEY
        /// </summary>
        public string IRKey { get; set; }
    }
}
