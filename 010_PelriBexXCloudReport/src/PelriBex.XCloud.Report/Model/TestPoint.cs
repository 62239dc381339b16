/*
 * Text description of one measured point, with BookMark-tagged fields for reports and a helper
 * that builds a short display name.
 */
namespace PelriBex.XCloud.Report.Model
{
    public class TestPoint
    {
        /// <summary>
        /// 测温点编号
        /// </summary>
        [BookMark("Index")]
        public int Index { get; set; }
        /// <summary>
        /// 测温点ID
        /// </summary>
        [BookMark("ID")]
        public string ID { get; set; }
        /// <summary>
        /// 测温点位置
        /// </summary>
        [BookMark("Location")]
        public string Location { get; set; }
        /// <summary>
        /// 测量点隶属的设备
        /// </summary>
        [BookMark("Device")]
        public string Device { get; set; }
        /// <summary>
        /// 测量点相
        /// </summary>
        [BookMark("Phase")]
        public string Phase { get; set; }
        /// <summary>
        /// 测量点部件
        /// </summary>
        [BookMark("Part")]
        public string Part { get; set; }
        /// <summary>
        /// 测量点设备编号
        /// </summary>
        [BookMark("DeviceNo")]
        public string DeviceNo { get; set; }
        /// <summary>
        /// 测量点的创建用户
        /// </summary>
        [BookMark("UserName")]
        public string UserName { get; set; }
        /// <summary>
        /// 最近修改时间
        /// </summary>
        [BookMark("ModifiedDate")]
        public string ModifiedDate { get; set; }


        /// <summary>
        /// Joins Phase and Part with a hyphen, e.g. Phase "A" and Part "Joint" give "A-Joint"; a
        /// null or empty Phase returns Part alone, which may itself be null, while a space-only
        /// Phase still gives " -Joint".
        /// </summary>
        public string GetTestPointName()
        {
            if (string.IsNullOrEmpty(Phase))
            {
                return Part;
            }
            return Phase + "-" + Part;
        }
    }
}
