using System.Collections.Generic;
using NORVAVAN.PdmIR.Domain.User.Entity;
using NORVAVAN.PdmIR.Domain.User.ValObject;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Domain.User.Repository
{
    /// <summary>
    /// Repository for accessing users
    /// </summary>
    public interface IUserRepository
    {
        /// <summary>
        /// 从本地获取的用户
        /// </summary>
        LocalUser GetLocalUser(UserCode userCode);

        /// <summary>
        /// Menus are queried per local user.
        /// </summary>
        List<Menu> QueryMenu(LocalUser localUser);

        /// <summary>
        /// 从本地获取云端用户
        /// </summary>
        CloudUser GetCloudUser(LocalUser localUser);

        /// <summary>
        /// 删除云端用户
        /// </summary>
        Result DeleteCloudUser(LocalUser localUser);

        /// <summary>
        /// 保存云端用户
        /// </summary>
        void Save(CloudUser cloudUser);

        /// <summary>
        /// Saving a cloud user returns void, while saving a local user returns a Result.
        /// </summary>
        Result Save(LocalUser localUser);

        Result Delete(LocalUser localUser);

        List<LocalUser> Query();
    }
}
