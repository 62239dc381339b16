/*
 * Mutable set of template parameters for one point: DC and IR file paths, the IR image size,
 * inspection targets and template state.
 */
using System;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Domain.Ledger.ValObject
{
    public class PointTemplateParams
    {
        public String DCFilePath { get; set; }

        public String IRFilePath { get; set; }

        public System.Drawing.Size IRSize { get; set; }

        public List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionTarget> InspectionTargetList { get; set; }

        public PelriBex.Navitir.Types.TemplateState TemplateState { get; set; }

    }
}
