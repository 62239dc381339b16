using Newtonsoft.Json;
using System;

namespace PelriBex.Navitir.Cloud.Model
{
    /// <summary>
    /// 异步回调返回的域中心域名基本信息
    /// </summary>
    public class DomainInfo
    {
        /// <summary>
        /// 域名
        /// </summary>
        [JsonProperty("domain")]
        public string Domain { get; set; }

        /// <summary>
        /// 公司名称
        /// </summary>
        [JsonProperty("companyName")]
        public string CompanyName { get; set; }

        /// <summary>
        /// 联系人
        /// </summary>
        [JsonProperty("contact")]
        public string Contact { get; set; }

        /// <summary>
        /// 邮箱
        /// </summary>
        [JsonProperty("mail")]
        public string Mail { get; set; }

        /// <summary>
        /// 联系电话
        /// </summary>
        [JsonProperty("phone")]
        public string Phone { get; set; }

        /// <summary>
        /// 状态 0锁定，1正常
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// 容量 单位GB
        /// </summary>
        [JsonProperty("capacity")]
        public Single Capacity { get; set; }

        /// <summary>
        /// 已用容量，单位G
        /// </summary>
        [JsonProperty("usedCapacity")]
        public Single UsedCapacity { get; set; }

        /// <summary>
        /// 有效期
        /// </summary>
        [JsonProperty("expireDate")]
        public string ExpireDate { get; set; }

        /// <summary>
        /// 存储服务器Host
        /// </summary>
        [JsonProperty("host")]
        public string Host { get; set; }

        /// <summary>
        /// 存储服务器Port
        /// </summary>
        [JsonProperty("port")]
        public int Port { get; set; }
    }
}
