/*
 * Initializes the database mappers of the repository, device and report modules in that order, and
 * a failure in one skips the remaining initializations and is rethrown to the caller.
 */
namespace PelriBex.Navitir.Common
{
    using System;

    /// <summary>
    /// 数据Mapper管理
    /// </summary>
    public class DataBaseMapperManager
    {
        /// <summary>
        /// 数据Mapper初始化
        /// </summary>
        public static void InitMapper()
        {
            try
            {
                XCloud.Repository.DataBase.MapperManager.Init();
                PelriBex.Navitir.Device.DataBase.MapperManager.Init();
                XCloud.Report.DataBase.MapperManager.Init();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
