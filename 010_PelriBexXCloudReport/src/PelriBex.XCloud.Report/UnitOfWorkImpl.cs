using NORVAVAN.PdmIR.Domain.Helper;

namespace PelriBex.XCloud.Report
{
    /// <summary>
    /// Sql声明类
    /// </summary>
    public sealed class UnitOfWorkImpl : IUnitOfWork
    {
        private DataBase.DataContext context = null;

        /// <summary>
        /// 初始化一个类型为UnitOfWorkImpl的新实例
        /// </summary>
        /// <param name="context"></param>
        public UnitOfWorkImpl(DataBase.DataContext context)
        {
            // All three transaction calls forward to this one context, so it must be the same
            // context that runs the unit's queries.
            this.context = context;
        }

        /// <summary>
        /// 开始事务
        /// </summary>
        public void Begin()
        {
            // No transaction state is kept here; it lives in the context.
            this.context.Begin();
            
        }

        /// <summary>
        /// 提交事务
        /// </summary>
        public void Commit()
        {
            this.context.Commit();
        }

        /// <summary>
        /// 回滚事务
        /// </summary>
        public void Rollback()
        {
            this.context.Rollback();
        }
    }
}
