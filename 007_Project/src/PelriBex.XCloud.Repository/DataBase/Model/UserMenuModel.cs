/*
 * Row of PM_UserMenu linking a UserCode to a MenuID; ID is database-generated.
 */
using PelriBex.XCloud.Repository.Base;
using System;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    public class UserMenuModel : BaseModel
    {
        public Int32 ID { get; set; }

        public String UserCode { get; set; }

        public Int32 MenuID { get; set; }
    }
}
