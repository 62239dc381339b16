/*
 * Provides a connection test and a database update, and forwards both calls to the database
 * service resolved from IoCHelper.
 */
namespace NORVAVAN.PdmIR.Application.DataBase
{
    using NORVAVAN.PdmIR.Domain;
    using NORVAVAN.PdmIR.Domain.Ledger.Entity;
    using NORVAVAN.PdmIR.Domain.Helper;
    using NORVAVAN.PdmIR.Domain.Ledger.Repository;
    using NORVAVAN.PdmIR.Domain.DataBase.Repository;
    using NORVAVAN.PdmIR.Domain.DataBase.Service;
    using NORVAVAN.PdmIR.Domain.DataBase.Entity;
    
    public class UpdateDataBaseService
    {
        /// <summary>
        /// The service is static and shared across instances. Each constructor call reassigns it,
        /// so both methods use the service from the latest construction.
        /// </summary>
        static IDataBaseService dataBaseService;

        public UpdateDataBaseService()
        {
            dataBaseService = IoCHelper.GetInstance<IDataBaseService>();
        }

        /// <summary>
        /// 测试连接
        /// </summary>
        /// <returns></returns>
        public bool TestConnection()
        {
           return dataBaseService.TestConnection();
        }

        /// <summary>
        /// 更新数据库
        /// </summary>
        public void UpdateDataBase() {
            dataBaseService.UpdateDataBase();
        }
    }
}
