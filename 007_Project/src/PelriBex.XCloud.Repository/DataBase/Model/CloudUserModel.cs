/*
 * Row of PM_DomainServerUser holding a domain user's server, port, database and password; the key
 * is LocalUserCode, not UserCode.
 */
using PelriBex.XCloud.Repository.Base;
using System;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    public class CloudUserModel : BaseModel
    {
        public String Domain { get; set; }

        public String UserCode { get; set; }

        public String Server { get; set; }

        public Int32 Port { get; set; }

        public String Database { get; set; }

        public String PassWord { get; set; }

        public String LocalUserCode { get; set; }
    }
}
