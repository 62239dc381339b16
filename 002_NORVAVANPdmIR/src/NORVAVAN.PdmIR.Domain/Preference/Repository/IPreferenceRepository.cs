/*
 * Reads one PreferenceItem by PreferenceKey and saves an item, reporting success as a bool.
 */
using NORVAVAN.PdmIR.Domain.Preference.ValObject;

namespace NORVAVAN.PdmIR.Domain.Preference.Repository
{
    public interface IPreferenceRepository
    {
        PreferenceItem GetPreferenceItem(PreferenceKey key);
        bool Save(PreferenceItem preferenceItem);
    }
}
