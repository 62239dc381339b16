/*
 * Pairs a preference key with its value. The key is fixed at construction, while the value can
 * change.
 */
namespace NORVAVAN.PdmIR.Domain.Preference.ValObject
{
    public class PreferenceItem
    {
        public string Key { get; private set; }

        public string Value { get; set; }

        public PreferenceItem(string key)
        {
            Key = key;
        }

        public PreferenceItem(string key,string value)
        {
            Key = key;
            Value = value;
        }
    }
}
