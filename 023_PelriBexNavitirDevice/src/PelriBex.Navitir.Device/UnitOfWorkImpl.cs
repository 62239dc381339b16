/*
 * Adapts a DataContext to IUnitOfWork by forwarding Begin, Commit and Rollback to it; the class
 * keeps no state beyond that context.
 */
using PelriBex.Navitir.Device.DataBase;

namespace PelriBex.Navitir.Device
{
    internal sealed class UnitOfWorkImpl : IUnitOfWork
    {
        public DataContext Context
        {
            get;
            set;
        }

        public UnitOfWorkImpl(DataContext context)
        {
            this.Context = context;
        }

        public void Begin()
        {
            this.Context.Begin();
        }

        public void Commit()
        {
            this.Context.Commit();
        }

        public void Rollback()
        {
            this.Context.Rollback();
        }
    }
}
