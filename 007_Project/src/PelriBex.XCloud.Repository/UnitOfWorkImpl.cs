/*
 * Forwards Begin, Commit and Rollback unchanged to the DataContext given to its constructor, so
 * transactions on that context are driven through the IUnitOfWork interface.
 */
using PelriBex.XCloud.Repository.DataBase;
using NORVAVAN.PdmIR.Domain.Helper;

namespace PelriBex.XCloud.Repository
{
    public sealed class UnitOfWorkImpl : IUnitOfWork
    {
        private DataContext context;

        public UnitOfWorkImpl(DataContext context)
        {
            this.context = context;
        }

        public void Begin()
        {
            context.Begin();
        }

        public void Commit()
        {
            context.Commit();
        }

        public void Rollback()
        {
            context.Rollback();
        }
    }
}
