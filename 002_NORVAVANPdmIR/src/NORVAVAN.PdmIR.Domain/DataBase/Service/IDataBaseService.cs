namespace NORVAVAN.PdmIR.Domain.DataBase.Service
{
    /// <summary>
    /// 数据库服务
    /// </summary>
    public interface IDataBaseService
    {
        /// <summary>
        /// 测试是否可以连接
        /// </summary>
        bool TestConnection();

        /// <summary>
        /// Takes no arguments and returns nothing, so failure can only surface as an exception.
        /// </summary>
        void UpdateDataBase();
    }
}
