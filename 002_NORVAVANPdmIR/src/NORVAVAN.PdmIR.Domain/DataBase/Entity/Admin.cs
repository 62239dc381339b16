using NORVAVAN.PdmIR.Domain.DataBase.ValObject;
using System;

namespace NORVAVAN.PdmIR.Domain.DataBase.Entity {//基础属性表
    /// <summary>
    /// 数据库系统管理表实体
    /// </summary>
    public class Admin {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 数据库版本
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// 检测是否需要更新
        /// <para>返回true 需要更新数据库</para>
        /// </summary>
        /// <returns></returns>
        public bool CheckUpdate() {
            // An upgrade is needed only when the stored version is below DBVERSION. Stored 5
            // against 6 returns true; 6 or higher returns false.
            return DataBaseVersion.DBVERSION > this.Version;
        }
    }
}
