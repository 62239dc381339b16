/*
 * Stores key-value preferences in the database behind a read-through cache keyed by the preference
 * key. GetPreferenceItem tries the cache first, then falls back to the DAO and caches what it
 * finds. Save writes to the database first and touches the cache only when that succeeds.
 */
using PelriBex.XCloud.Repository.Base;
using PelriBex.XCloud.Repository.DataBase.Model;
using NORVAVAN.PdmIR.Domain.Cache;
using NORVAVAN.PdmIR.Domain.Preference.Repository;
using NORVAVAN.PdmIR.Domain.Preference.ValObject;
using PreferenceItem = NORVAVAN.PdmIR.Domain.Preference.ValObject.PreferenceItem;

namespace PelriBex.XCloud.Repository.Repository
{
    public class PreferenceRepositoryImpl:IPreferenceRepository
    {
        private readonly ICacheProvider cacheProvider;
        readonly IDAOBase<PreferencesModel> preferencesModelDAO = DAOFactory<PreferencesModel>.CreateDAO();

        public PreferenceRepositoryImpl(ICacheProvider cacheProvider)
        {
            this.cacheProvider = cacheProvider;
        }

        public PreferenceItem GetPreferenceItem(PreferenceKey key)
        {
            var result = cacheProvider.Get<PreferenceItem>(new CacheDataKey(key.Key));
            // A cache hit skips the database entirely, so a row changed outside Save is not seen
            // while that entry stays cached.
            if (result != null) {
                return result;
            }
            PreferencesModel preferencesModel = preferencesModelDAO.GetByKey(key.Key);
            if (preferencesModel != null) {
                var preferenceItem = new PreferenceItem(preferencesModel.DicKey, preferencesModel.DicValue);
                cacheProvider.Add(preferenceItem, new CacheDataKey(key.Key));
                return preferenceItem;
            }
            // An absent key is not cached, so each lookup for it queries the database again.
            return null;
        }

        public bool Save(PreferenceItem preferenceItem)
        {
            var model = new PreferencesModel { DicKey = preferenceItem.Key, DicValue = preferenceItem.Value };
            if (preferencesModelDAO.Save(model)) {

                cacheProvider.Add(preferenceItem, new CacheDataKey(preferenceItem.Key));
                return true;
            }
            return false;
        }
    }
}
