using Newtonsoft.Json;
using System.Collections.Generic;

namespace PelriBex.Navitir.Cloud.Model.Task
{
    /// <summary>
    /// 下载（和上传）的数据任务
    /// </summary>
    public class CloudTaskModel
    {
        public CloudTaskModel() {
            TaskItemList = new List<CloudTaskDataItemModel>();
        }

        /// <summary>
        /// 地市
        /// </summary>
        [JsonProperty("city")]
        public string City { get; set; }

        /// <summary>
        /// 任务创建时间
        /// </summary>
        [JsonProperty("createDate")]
        public string CreateDate { get; set; }

        /// <summary>
        /// 任务名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 省
        /// </summary>
        [JsonProperty("province")]
        public string Province { get; set; }

        /// <summary>
        /// 站点
        /// </summary>
        [JsonProperty("site")]
        public string Site { get; set; }

        /// <summary>
        /// 站点电压等级
        /// </summary>
        [JsonProperty("voltageGrade")]
        public string SiteVoltageGrade { get; set; }

        /// <summary>
        /// 点检记录集合
        /// </summary>
        [JsonProperty("taskItems")]
        public List<CloudTaskDataItemModel> TaskItemList { get; set; }

        /// <summary>
        /// 单位，可能为空
        /// </summary>
        [JsonProperty("unit")]
        public string Unit { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        [JsonProperty("userName")]
        public string UserName { get; set; }

        /// <summary>
        /// 任务ID
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// 站点ID
        /// </summary>
        [JsonProperty("siteId")]
        public string SiteId { get; set; }
    }
}
