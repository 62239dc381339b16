namespace NORVAVAN.PdmIR.Domain.DataBase.ValObject {
    /// <summary>
    /// 数据版本号常量
    /// </summary>
    public class DataBaseVersion {
        /// <summary>
        /// 数据库Version
        /// </summary>
        public const int DBVERSION = 6;
    }
}
