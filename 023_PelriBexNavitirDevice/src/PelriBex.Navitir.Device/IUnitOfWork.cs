/*
 * Declares parameterless begin, commit and rollback operations for a unit of work.
 */
namespace PelriBex.Navitir.Device
{
    public interface IUnitOfWork
    {
        void Begin();

        void Commit();

        void Rollback();
    }
}
