/*
 * Pairs a part name with a phase name; both stay settable after construction.
 */
using System;

namespace NORVAVAN.PdmIR.Domain.Ledger.ValObject
{
    public class PointName
    {
        public String Part { get; set; }

        public String Phase { get; set; }

        public PointName(String Part,String Phase)
        {
            this.Part = Part;
            this.Phase = Phase;
        }
    }
}
