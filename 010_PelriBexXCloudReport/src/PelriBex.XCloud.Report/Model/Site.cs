namespace PelriBex.XCloud.Report.Model
{
    using System.Collections.Generic;

    /// <summary>
    /// 测温点
    /// </summary>
    public class Site
    {
        /// <summary>
        /// TestPoints starts empty so points can be added at once. Dates are kept as preformatted
        /// strings, and ID is a string, unlike Target.ID.
        /// </summary>
        public Site()
        {
            TestPoints = new List<TestPoint>();
        }
        /// <summary>
        /// 测温点ID
        /// </summary>
        [BookMark("ID")]
        public string ID { get; set; }
        /// <summary>
        /// 测温点名称
        /// </summary>
        [BookMark("Name")]
        public string Name { get; set; }
        /// <summary>
        ///创建者名称 
        /// </summary>
        [BookMark("UserName")]
        public string UserName { get; set; }
        /// <summary>
        /// 测温点创建时间
        /// </summary>
        [BookMark("CreateDate")]
        public string CreateDate { get; set; }
        /// <summary>
        /// 测温点的最近修改时间
        /// </summary>
        [BookMark("ModifiedDate")]
        public string ModifiedDate { get; set; }
        /// <summary>
        /// 当前测温点下，测量的集合
        /// </summary>
        [BookMark("TestPoints")]
        public List<TestPoint> TestPoints { get; set; }
    }
}
