/*
 * Holds fixed defaults for the repository layer: placeholder province, city and unit names, a
 * voltage level text, and a menu list that the static constructor fills once, before the class is
 * first used.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Repository.Base;
using PelriBex.XCloud.Repository.DataBase;
using PelriBex.XCloud.Repository.DataBase.DAO;
using PelriBex.XCloud.Repository.DataBase.Model;
using PelriBex.XCloud.Repository.File;
using PelriBex.XCloud.Repository.Model;

namespace PelriBex.XCloud.Repository
{
    class Consts
    {
        public static readonly string DefaultProvice = "默认省级";
        public static readonly string DefaultCity = "默认市级";
        public static readonly string DefaultUnit = "默认单位";

        public static readonly string VoltageLevel = "220kV";

        public static List<MenuTranslateModel> MenuTranslateModels;

        static Consts()
        {
            // Each entry pairs a menu number with its source-language label and its English label.
            MenuTranslateModels = new List<MenuTranslateModel>()
            {
                new MenuTranslateModel(1, "用户管理", "User Management"),
                new MenuTranslateModel(2, "台账管理", "Ledger Management"),
                new MenuTranslateModel(3, "任务管理", "Task Management")
            };
        }
    }
}
