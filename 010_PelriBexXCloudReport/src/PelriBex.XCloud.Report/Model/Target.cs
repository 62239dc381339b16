namespace PelriBex.XCloud.Report.Model
{
    using System;

    /// <summary>
    /// 测温数据
    /// </summary>
    public class Target
    {
        /// <summary>
        /// 记录编号，自增ID
        /// </summary>
        [BookMark("Index")]
        public int Index { get; set; }
        /// <summary>
        /// 记录在服务端保存的ID 
        /// </summary>
        [BookMark("ID")]
        public int ID { get; set; }
        /// <summary>
        /// 当前记录测温区域名称
        /// </summary>
        [BookMark("Name")]
        public String Name { get; set; }
        /// <summary>
        /// 当前测温区域最大温度
        /// </summary>
        [BookMark("Max")]
        public float Max { get; set; }
        /// <summary>
        /// 当前测温区域最小温度
        /// </summary>
        [BookMark("Min")]
        public float Min { get; set; }
        /// <summary>
        /// 当前记录的工程类型
        /// </summary>
        [BookMark("SystemDefect")]
        public string SystemDefectType { get; set; }
        /// <summary>
        /// 当前记录的工程类型
        /// </summary>
        [BookMark("UserDefect")]
        public string UserDefectType { get; set; }
        /// <summary>
        /// 当前记录的工程类型描述
        /// </summary>
        [BookMark("UserDefectText")]
        public string UserDefectText { get; set; }
    }
}
