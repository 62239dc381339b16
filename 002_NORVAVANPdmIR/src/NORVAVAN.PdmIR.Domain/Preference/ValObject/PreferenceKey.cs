/*
 * Wraps the key string that names one preference; it cannot change after construction.
 */
namespace NORVAVAN.PdmIR.Domain.Preference.ValObject
{
    public class PreferenceKey
    {
        public string Key { get; private set; }

        public PreferenceKey(string key)
        {
            Key = key;
        }
    }

    
}
