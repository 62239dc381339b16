using PelriBex.Navitir.Controller.VO.Main;

namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class DeviceVO
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// 测试点名称
        /// </summary>
        public string PointName { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// 位置名称
        /// </summary>
        public string LocationName { get; set; }

        /// <summary>
        /// 是否有模板
        /// </summary>
        public string HasTemplate { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public string CreateTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public string UpdateTime { get; set; }

        /// <summary>
        /// 模板是否有效
        /// </summary>
        public bool IsTemplateValid { get; set; }

        /// <summary>
        /// 模板状态
        /// </summary>
        public TemplateStatus TemplateStatus { get; set; }

        /// <summary>
        /// 测试点ID
        /// </summary>
        public string PointID { get; set; }
    }
}
