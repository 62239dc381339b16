/*
 * Resolves a DC or IR image path for a daily inspection record. Only ResourceKey is handled; for
 * any other key, or when any lookup on the way comes back empty, it returns null. The search runs
 * from the key to a ledger ID, to the ledger, to its daily data, and then through every point's
 * inspection records for one whose ID equals the key's ID.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Resource.Repository;
using System;

namespace NORVAVAN.PdmIR.Domain.Resource.Entity
{
    public class FileDailyResource : BaseResource
    {
        private readonly IFileResourceRepository fileResourceRepository;
        private readonly ILedgerDailyRepository ledgerDailyRepository;
        private readonly ILedgerRepository ledgerRepository;

        public FileDailyResource()
        {
            fileResourceRepository = IoCHelper.GetInstance<IFileResourceRepository>();
            ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        }

        public override ResourceValue GetValue(BaseResourceKey baseKey)
        {
            if (baseKey is ResourceKey)
            {
                var key = baseKey as ResourceKey;
                var ledgerId = fileResourceRepository.GetDailyResource(key);
                if (ledgerId != null)
                {
                    var ledger = ledgerRepository.GetLedger(ledgerId);
                    if (ledger != null)
                    {
                        var ledgerDaily = ledgerDailyRepository.GetLedgerDailyData(ledger);
                        // The first point holding a matching record wins; if the key type is
                        // neither DC nor IR, the switch returns nothing and the search moves on to
                        // the next point, ending in null.
                        foreach (var pointDaily in ledgerDaily.PointDailyDataList)
                        {
                            var inspectData = pointDaily.InspectDataList.Find(p => p.ID == key.ID);
                            if (inspectData != null)
                            {
                                switch (key.Type)
                                {
                                    case FileImageType.DC:
                                        return new ResourceValue() { FilePath = inspectData.DCPath };
                                    case FileImageType.IR:
                                        return new ResourceValue() { FilePath = inspectData.IRPath };
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }
    }
}
