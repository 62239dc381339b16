/*
 * Empty abstract base for models; its protected constructor limits construction to subclasses.
 */
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain.Storage;
using System.IO;

namespace PelriBex.Navitir.Device.Base
{
    public abstract class BaseModel
    {
        protected BaseModel()
        {
        }
    }
}
