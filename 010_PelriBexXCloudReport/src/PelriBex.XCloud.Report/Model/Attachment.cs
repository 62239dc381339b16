namespace PelriBex.XCloud.Report.Model
{
    /// <summary>
    /// One attachment of a record. IRStoragePath and DCStoragePath carry no BookMark key, unlike
    /// the relative IRFilePath and DCFilePath, so they hold full storage paths without a template
    /// key.
    /// </summary>
    public class Attachment
    {
        /// <summary>
        /// 记录编号，自增ID
        /// </summary>
        [BookMark("Index")]
        public int Index { get; set; }
        /// <summary>
        /// 当前记录对应的红外图文件名
        /// </summary>
        [BookMark("IRFileName")]
        public string IRFileName { get; set; }
        /// <summary>
        /// 当前记录对应的红外温度数据文件名
        /// </summary>
        [BookMark("DCFileName")]
        public string DCFileName { get; set; }
        /// <summary>
        /// 当前记录对应的红外图文件相对路径
        /// </summary>
        [BookMark("IRFilePath")]
        public string IRFilePath { get; set; }
        /// <summary>
        /// 当前记录对应的红外温度数据相对路径
        /// </summary>
        [BookMark("DCFilePath")]
        public string DCFilePath { get; set; }
        /// <summary>
        /// 当前记录对应的红外图拍摄日期
        /// </summary>
        [BookMark("ShootDate")]
        public string ShootDate { get; set; }
        /// <summary>
        /// 红外文件完整路径
        /// </summary>
        public string IRStoragePath { get; set; }
        /// <summary>
        /// 温度数据文件完整路径
        /// </summary>
        public string DCStoragePath { get; set; }
    }
}
