using PelriBex.Navitir.Types ;

namespace NORVAVAN.PdmIR.Application.Login.DTO
{
    /// <summary>
    /// 云端账户
    /// </summary>
    public class CloudUserDTO
    {
        /// <summary>
        /// 域名
        /// </summary>
        public string Domain { get; set; }
        /// <summary>
        /// 工号
        /// </summary>
        public string UserCode { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 公司
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 到期时间
        /// </summary>
        public string DueDate { get; set; }

        /// <summary>
        /// 容量
        /// </summary>
        public float Capacity { get; set; }

        /// <summary>
        /// 已使用容量
        /// </summary>
        public float UsedCapacity { get; set; }

    }
}
