/*
 * Reports the version stored in the database, a fixed expected version, and whether an upgrade is
 * needed. The stored version and the upgrade check both read the admin record from the repository
 * on every call.
 */
namespace NORVAVAN.PdmIR.Application.DataBase
{
    using System;

    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using NORVAVAN.PdmIR.Domain.Helper;
    using NORVAVAN.PdmIR.Domain.Ledger.Repository;
    using NORVAVAN.PdmIR.Domain.DataBase.Repository;
    using NORVAVAN.PdmIR.Domain.DataBase.Service;
    using NORVAVAN.PdmIR.Domain.DataBase.Entity;
    /// <summary>
    /// 查询数据库版本
    /// </summary>
    public class QueryDabaBaseVersionService
    {
        /// <summary>
        /// The repository is static, so all instances share it. Each new instance reassigns it from
        /// IoCHelper.
        /// </summary>
        static IAdminRepository adminRepository;

        public QueryDabaBaseVersionService()
        {
            adminRepository = IoCHelper.GetInstance<IAdminRepository>();
        }

        /// <summary>
        /// 获取数据库版本
        /// </summary>
        /// <returns></returns>
        public int GetDataBaseVersion()
        {
            return adminRepository.Get().Version;
        }

        /// <summary>
        /// 获取系统数据库标准版本
        /// </summary>
        /// <returns></returns>
        public int GetDataBaseCurentVersion()
        {
            // This is a constant in code and is not read from the database.
            return 6;
        }

       /// <summary>
       /// 判断当前数据库是否需要升级
       /// </summary>
        /// <returns></returns>
        public bool CheckUpdate()
        {
            return adminRepository.Get().CheckUpdate();
        }
    }
}
