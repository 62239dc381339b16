/*
 * Caches one DAOBaseImpl per model type and device ID in a concurrent dictionary, each built on a
 * new DataContext for that device. Later requests for the same pair reuse the same DAO and its
 * context.
 */
using System.Collections.Concurrent;
using PelriBex.Navitir.Device.Base;
using PelriBex.Navitir.Device.DataBase.DAO;
using PelriBex.Navitir.Device.Model;

namespace PelriBex.Navitir.Device
{
    internal static class DAOFactory<T> where T : BaseModel
    {
        private static readonly ConcurrentDictionary<string, IDAOBase<T>> DAODict = new ConcurrentDictionary<string, IDAOBase<T>>();

        public static IDAOBase<T> CreateDAO(DeviceModel deviceModel)
        {
            // The key is the type's full name, then '@', then the device ID.
            var keyName = typeof(T).FullName + "@" + deviceModel.ID;
            IDAOBase<T> daoBase;
            if(DAOFactory<T>.DAODict.TryGetValue(keyName, out daoBase))
            {
                return daoBase;
            }
            DAOBaseImpl<T> baseImpl = new DAOBaseImpl<T>(new DataBase.DataContext(deviceModel));
            DAOFactory<T>.DAODict.TryAdd(keyName, baseImpl);
            return baseImpl;
        }
    }
}
