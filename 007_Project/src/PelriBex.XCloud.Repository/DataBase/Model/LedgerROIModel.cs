/*
 * Row of PM_EquipmentLedgerROI keyed by UUID and tied to a template by TemplateID; it stores a
 * rectangle as X, Y, Width and Height, an emissivity, and ItemROIs as one string.
 */
using PelriBex.XCloud.Repository.Base;
using System;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    public class LedgerROIModel : BaseModel
    {
        public String UUID { get; set; }

        public String TemplateID { get; set; }

        public Single Emissivity { get; set; }

        public Boolean IndependentEnable { get; set; }

        public String Name { get; set; }

        public String ItemROIs { get; set; }

        public Single Width { get; set; }

        public Single Height { get; set; }

        public Single X { get; set; }

        public Single Y { get; set; }
    }
}
