/*
 * Returns a new DAOBaseImpl for any BaseModel type through the IDAOBase interface; each call
 * creates a separate instance.
 */
using PelriBex.XCloud.Report.Base;
using PelriBex.XCloud.Report.DataBase.DAO;
using PelriBex.XCloud.Report.DataBase;
using NORVAVAN.PdmIR.Domain.Helper;

namespace PelriBex.XCloud.Report
{
    public static class DAOFactory<T> where T : BaseModel
    {
        public static IDAOBase<T> CreateDAO()
        {
            return new DAOBaseImpl<T>();
        }
    }
}
