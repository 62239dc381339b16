namespace NORVAVAN.PdmIR.Application.Ledger.Request
{
    /// <summary>
    /// 日期索引实体
    /// </summary>
    public class DailyID
    {
        /// <summary>
        /// 日期索引ID
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 构造DailyID
        /// </summary>
        public DailyID(string id)
        {
            ID = id;
        }
    }

    /// <summary>
    /// 台账名称请求
    /// </summary>
    public class LedgerName
    {
        /// <summary>
        /// 台账名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">台账名称</param>
        public LedgerName(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// 点位模板信息
    /// </summary>
    public class PointTemplateInfo
    {
        /// <summary>
        /// 构造PointTemplateInfo
        /// </summary>
        /// <param name="id">点位ID</param>
        /// <param name="datDir">点位目录</param>
        public PointTemplateInfo(string id, string datDir)
        {
            ID = id;
            DatDir = datDir;
        }

        /// <summary>
        /// 点位ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 点位目录
        /// </summary>
        public string DatDir { get; set; }
    }

    /// <summary>
    /// 点位模板请求信息
    /// </summary>
    public class PointTemplateRequest
    {
        /// <summary>
        /// 台账ID
        /// </summary>
        public string LedgerId { get; private set; }

        /// <summary>
        /// 点位ID
        /// </summary>
        public string PointId { get; private set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ledgerId">台账ID</param>
        /// <param name="pointId">点位ID</param>
        public PointTemplateRequest(string ledgerId, string pointId)
        {
            LedgerId = ledgerId;
            PointId = pointId;
        }
    }
}
