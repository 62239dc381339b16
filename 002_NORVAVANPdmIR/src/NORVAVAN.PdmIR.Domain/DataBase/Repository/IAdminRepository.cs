using NORVAVAN.PdmIR.Domain.DataBase.Entity;

namespace NORVAVAN.PdmIR.Domain.DataBase.Repository {//系统仓储
    /// <summary>
    /// 基础属性数据库仓储接口
    /// </summary>
    public interface IAdminRepository {
        /// <summary>
        /// 查询数据库版本
        /// </summary>
        /// <returns></returns>
        Admin Get();
    }
}
