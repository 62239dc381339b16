/*
 * Row of PM_UserPermission identified by Domain, UserCode and PermissionID together, with an
 * integer PermissionType.
 */
using PelriBex.XCloud.Repository.Base;
using System;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    public class UserPermissionModel : BaseModel
    {
        public String Domain { get; set; }

        public String UserCode { get; set; }

        public String PermissionID { get; set; }

        public Int32 PermissionType { get; set; }
    }
}
