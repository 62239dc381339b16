/*
 * Returns a new DAOBaseImpl for model type T on every CreateDAO call; nothing is shared.
 */
using PelriBex.XCloud.Repository.Base;
using PelriBex.XCloud.Repository.DataBase.DAO;

namespace PelriBex.XCloud.Repository
{
    public static class DAOFactory<T> where T : BaseModel
    {
        public static IDAOBase<T> CreateDAO()
        {
            return new DAOBaseImpl<T>();
        }


    }
}
