/*
 * Identifies one inspect record by its ledger, point and record ID strings.
 */
namespace NORVAVAN.PdmIR.Application.Daily.Request
{
    public class GetInspectDataRequest
    {
        public string LedgerID { get; set; }

        public string PointID { get; set; }

        public string InspectDataID { get; set; }
    }
}
