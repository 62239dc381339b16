/*
 * Pairs an ID with a data directory; both stay settable.
 */
using System;

namespace NORVAVAN.PdmIR.Domain.Ledger.ValObject
{
    public class TemplatePath
    {
        public String ID { get; set; }

        public String DatDir { get; set; }

        public TemplatePath(String id,String datDir)
        {
            ID = id;
            DatDir = datDir;
        }
    }
}
