using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain.Storage;
using System.IO;
using FileMode = NORVAVAN.PdmIR.Domain.Storage.FileMode;

namespace PelriBex.Navitir.Device.Base
{
    public abstract class BaseModel
    {
        protected BaseModel()
        {
        }
    }
}
