/*
 * Row of PM_User keyed by UserCode, with domain, password, display name and a SuperUser flag.
 */
using System;
using PelriBex.XCloud.Repository.Base;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    public class UserModel : BaseModel
    {
        public String Domain { get; set; }

        public String UserCode { get; set; }

        public String Password { get; set; }

        public String UserName { get; set; }

        public Boolean SuperUser { get; set; }

        /// <summary>
        /// Domain starts as an empty string rather than null.
        /// </summary>
        public UserModel()
        {
            this.Domain = "";
        }
    }
}
