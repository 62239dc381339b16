/*
 * Resource key naming an image type for the record whose ID it carries; both are fixed at
 * construction.
 */
using PelriBex.Navitir.Types;
using System;

namespace NORVAVAN.PdmIR.Domain.Resource.Entity
{
    public class ResourceKey : BaseResourceKey
    {

        public FileImageType Type { get; private set; }

        public ResourceKey(string id, FileImageType fileImageType)
        {
            this.ID = id;
            this.Type = fileImageType;
        }
    }
}
