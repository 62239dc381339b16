namespace NORVAVAN.PdmIR.Application.Ledger.DTO
{
    public class LocationDTO
    {
        /// <summary>
        /// id
        /// </summary>
        public string ID { set; get; }
        /// <summary>
        /// 地点名称
        /// </summary>
        public string Name { set; get; }
        /// <summary>
        /// 地点关联台账
        /// </summary>
        public string LedgerID { set; get; }
        /// <summary>
        /// 关联的地点id
        /// </summary>
        public string LocationID { set; get; }
        /// <summary>
        /// 地点下面的顺序
        /// </summary>
        public int Index { set; get; }

        /// <summary>
        /// 检测点数量
        /// </summary>
        public int InspectPointCount { get; set; }
        /// <summary>
        /// 模板检测点数量
        /// </summary>
        public int TemplateInspectPointCount { get; set; }
    }
}
