/*
 * Maps domain ledger entities to flat LedgerInfoDTO rows for listing, one row per ledger in input
 * order.
 */
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;

namespace NORVAVAN.PdmIR.Application.Ledger.Assembler
{
    public class LedgerCloudAssembler
    {
        public static List<LedgerInfoDTO> ToLedgerInfoList(List<Domain.Ledger.Entity.Ledger> ledgers)
        {
            List<LedgerInfoDTO> result = new List<LedgerInfoDTO>();
            // A null list yields an empty list rather than null, so callers can iterate the result
            // without checking.
            if (ledgers != null)
            {
                foreach (var item in ledgers)
                {
                    // Fields copy across one to one, except that UserName is filled from the
                    // entity's UserCode.
                    LedgerInfoDTO ledgerInfoDTO = new LedgerInfoDTO
                    {
                        ID = item.ID,
                        Name = item.Name,
                        CreateDate = item.CreateDate,
                        ModifiedDate = item.ModifiedDate,
                        UserName = item.UserCode,
                        InspectPointCount = item.InspectPointCount,
                        TemplateInspectPointCount = item.TemplateInspectPointCount
                    };

                    result.Add(ledgerInfoDTO);
                }
            }
            return result;
        }
    }
}
