/*
 * Holds the location, device and point names of one ledger entry and tests them against a search
 * text or an exact name.
 */
using System;
using System.Linq;

namespace NORVAVAN.PdmIR.Application.Ledger.DTO
{
    public class LedgerSearch
    {
        public string LocationName { get; set; }
        public string DeviceName { get; set; }
        public string PointName { get; set; }

        public bool Find(string content)
        {
            // Null or empty search text matches every entry.
            if (string.IsNullOrEmpty(content))
            {
                return true;
            }

            // Case-sensitive substring match on any of the three names: "Pump" matches DeviceName
            // "Pump 2" but not "pump 2".
            return this.LocationName.Contains(content) ||
                this.DeviceName.Contains(content) ||
                this.PointName.Contains(content);
        }

        /// <summary>
        /// Exact, case-sensitive match on the name field chosen by ledgerType. Any type other than
        /// Location or Device gives false.
        /// </summary>
        public bool Find(Request.LedgerType ledgerType, string name)
        {
             if (ledgerType == Request.LedgerType.Location)
            {
                return string.Equals(this.LocationName,name);

            }else if(ledgerType == Request.LedgerType.Device)
            {
                return string.Equals(this.DeviceName,name);
            }

            return false;
        }
    }
}
