/*
 * Resolves the DC or IR path of a point's template. For a ResourceKey it gets a ledger ID from the
 * file resource repository, loads that ledger from the local ledger repository, takes the first
 * inspection point whose ID equals the key's ID and returns the matching path from that point's
 * Template. Other key types, a missing ledger ID, ledger or point, or another image type yield
 * null.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Repository;
using NORVAVAN.PdmIR.Domain.Resource.Repository;
using System;

namespace NORVAVAN.PdmIR.Domain.Resource.Entity
{
    public class FileTemplateResource : BaseResource
    {
        private readonly IFileResourceRepository fileResourceRepository;
        private readonly ILedgerRepository ledgerRepository;
        public FileTemplateResource()
        {
            fileResourceRepository = IoCHelper.GetInstance<IFileResourceRepository>();
            ledgerRepository = IoCHelper.GetInstance<ILedgerRepository>();
        }

        public override ResourceValue GetValue(BaseResourceKey baseKey)
        {
            if (baseKey is ResourceKey)
            {
                var key = baseKey as ResourceKey;
                var ledgerId = fileResourceRepository.GetTemplateResource(key);
                if (ledgerId != null)
                {
                    var ledger = ledgerRepository.GetLedger(ledgerId);
                    if (ledger != null)
                    {
                        // Only the first point with the key's ID is used.
                        var inspectPoint = ledger.InspectionPointList.Find(p => p.ID == key.ID);
                        if (inspectPoint != null)
                        {
                            switch (key.Type)
                            {
                                case FileImageType.DC:
                                    return new ResourceValue() { FilePath = inspectPoint.Template.DCPath };
                                case FileImageType.IR:
                                    return new ResourceValue() { FilePath = inspectPoint.Template.IRPath };
                            }
                        }
                    }
                }
            }
            return null;
        }
    }
}
