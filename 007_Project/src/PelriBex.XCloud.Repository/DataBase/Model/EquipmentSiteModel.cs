using PelriBex.XCloud.Repository.Base;
using System;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    /// <summary>
    /// 电气厂站
    /// </summary>
    public class EquipmentSiteModel : BaseModel
    {
        /// <summary>
        /// 域
        /// </summary>
        public String Domain { get; set; }
        /// <summary>
        /// 账本版本
        /// </summary>
        public int Version { get; set; }
        /// <summary>
        /// 账本模式
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        ///  UUID
        /// </summary>
        public String UUID { get; set; }

        /// <summary>
        /// 省份
        /// </summary>
        public String Province { get; set; }
        /// <summary>
        /// 地区
        /// </summary>
        public String City { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public String Unit { get; set; }
        /// <summary>
        /// 电气厂站-电压等级
        /// </summary>
        public String SiteVoltageLevel { get; set; }
        /// <summary>
        /// 电气厂站
        /// </summary>
        public String Site { get; set; }
        /// <summary>
        /// 账本编辑至定稿的人员
        /// </summary>
        public String UserName { get; set; }
        /// <summary>
        /// 账本编辑至定稿的时间
        /// </summary>
        public String ModifiedDate { get; set; }
        /// <summary>
        /// 创建ID:电气厂站基础+电压等级+电气厂站
        /// </summary>
        public String CID { get; set; }
        /// <summary>
        /// 所在文件路径
        /// </summary>
        public String FilePath { get; set; }
    }
}
