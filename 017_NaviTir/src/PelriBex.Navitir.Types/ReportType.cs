/*
 * Wraps an integer report type code in its own class.
 */
using System;

namespace PelriBex.Navitir.Types
{
    public class ReportType
    {
        public int Type { set; get; }

        public ReportType(int type)
        {
            this.Type = type;
        }
    }
}
