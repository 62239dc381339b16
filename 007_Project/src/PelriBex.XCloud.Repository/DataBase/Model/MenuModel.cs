/*
 * Row of PM_Menus keyed by integer ID, with a name and an integer Type.
 */
using PelriBex.XCloud.Repository.Base;
using System;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    public class MenuModel : BaseModel
    {
        public Int32 ID { get; set; }

        public String MenuName { get; set; }

        public Int32 Type { get; set; }
    }
}
