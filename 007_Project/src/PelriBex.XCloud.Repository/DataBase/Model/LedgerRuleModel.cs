/*
 * Row of PM_EquipmentLedgerRule keyed by UUID, with a TemplateROIId reference, an Enable flag, an
 * integer Level and the Rule text.
 */
using PelriBex.XCloud.Repository.Base;
using System;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    public class LedgerRuleModel : BaseModel
    {
        public String UUID { get; set; }

        public String TemplateROIId { get; set; }

        public String Description { get; set; }

        public Boolean Enable { get; set; }

        public Int32 Level { get; set; }

        public String Rule { get; set; }
    }
}
