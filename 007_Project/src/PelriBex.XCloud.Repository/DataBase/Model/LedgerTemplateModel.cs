/*
 * Row of PM_EquipmentLedgerTemplate keyed by UUID, holding DC, IR and ORB file paths and a
 * LedgerId.
 */
using PelriBex.XCloud.Repository.Base;
using System;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    public class LedgerTemplateModel : BaseModel
    {
        public String UUID { get; set; }

        public String DCPath { get; set; }

        public String IRPath { get; set; }

        public String ORBPath { get; set; }

        public String LedgerId { get; set; }
    }
}
