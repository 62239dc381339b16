/*
 * Row of the PM_Admin table, keyed by ID, carrying a Version number.
 */
using PelriBex.XCloud.Repository.Base;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    public class AdminModel : BaseModel
    {
        public int ID { get; set; }

        public int Version { get; set; }
    }
}
