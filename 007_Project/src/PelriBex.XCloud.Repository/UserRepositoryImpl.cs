/*
 * Stores local users with their menu permissions, and the cloud account linked to each local user,
 * through DAOs for users, menus, user-menu links, cloud users and preferences. Superusers get the
 * full menu list on read; other users get only the menus linked to them. Writes that touch both a
 * user and its links run inside the shared unit of work and report success through Result instead
 * of throwing. Menu names come from Consts.MenuTranslateModels, not from the menu table, in
 * Chinese or English depending on the LanguageType preference.
 */
#region using

using System.Collections.Generic;
using PelriBex.XCloud.Repository.Base;
using PelriBex.XCloud.Repository.DataBase.DAO;
using PelriBex.XCloud.Repository.DataBase.Model;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Helper;
using NORVAVAN.PdmIR.Domain.User.ValObject;
using NORVAVAN.PdmIR.Domain.User.Repository;
using NORVAVAN.PdmIR.Domain.User.Entity;
using PelriBex.XCloud.Repository.Model;
using PelriBex.LanguageUtils;

#endregion

namespace PelriBex.XCloud.Repository
{
    /// <summary>
    /// 用户数据仓库接口
    /// </summary>
    public class UserRepositoryImpl : IUserRepository
    {
        /// <summary>
        /// 用户数据库访问对象
        /// </summary>
        IDAOBase<UserModel> userDAO = DAOFactory<UserModel>.CreateDAO();

        /// <summary>
        /// 菜单数据库访问对象
        /// </summary>
        IDAOBase<MenuModel> menuDAO = DAOFactory<MenuModel>.CreateDAO();

        /// <summary>
        /// 用户菜单数据库访问对象
        /// </summary>
        IDAOBase<UserMenuModel> userMenuDAO = DAOFactory<UserMenuModel>.CreateDAO();

        /// <summary>
        /// 云中心用户数据库访问对象
        /// </summary>
        IDAOBase<CloudUserModel> cloudUserDAO = DAOFactory<CloudUserModel>.CreateDAO();

        /// <summary>
        /// 系统配置数据库访问对象
        /// </summary>
        private readonly IDAOBase<PreferencesModel> preferencesModelDAO = DAOFactory<PreferencesModel>.CreateDAO();

        // 数据事务接口
        private readonly IUnitOfWork unitOfWork = IoCHelper.GetInstance<IUnitOfWork>();

        /// <inheritdoc />
        public Result DeleteCloudUser(LocalUser localUser)
        {
            // The query filters on LocalUserCode, but its @UserCode parameter is given through the
            // model's UserCode property, set here to the local user's code.
            CloudUserModel cloudUserModel = cloudUserDAO.Get(" Where LocalUserCode=@UserCode",
            new CloudUserModel
            {
                UserCode = localUser.UserCode
            });
            if (cloudUserModel != null)
            {
                // A failed delete returns a localized database-error message; finding no cloud row
                // at all counts as success.
                if (cloudUserDAO.Delete(cloudUserModel))
                {
                    return new Result(true);
                }
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDataBaseOptionError") };
            }
            return new Result(true);
        }

        /// <inheritdoc />
        public CloudUser GetCloudUser(LocalUser localUser)
        {
            CloudUser cloudUser = null;
            // Here the parameter is @LocalUserCode, given through the model's LocalUserCode
            // property.
            CloudUserModel cloudUserModel = cloudUserDAO.Get(" Where LocalUserCode=@LocalUserCode", new CloudUserModel
            {
                LocalUserCode = localUser.UserCode
            });
            if (cloudUserModel != null)
            {
                // Returns null when no cloud account is linked to the local user.
                cloudUser = new CloudUser { DomainInfo = new UserDomainInfo { Domain = cloudUserModel.Domain }, UserCode = cloudUserModel.UserCode, Password = cloudUserModel.PassWord,LocalUserCode = localUser.UserCode };
            }
            return cloudUser;
        }
        public LocalUser GetLocalUser(UserCode userCode)
        {
            // The user code is the user table's primary key; an unknown code returns null.
            UserModel userModel = userDAO.GetByKey(userCode.Code);
            if (userModel != null)
            {
                return new LocalUser
                {
                    UserCode = userModel.UserCode,
                    Password = userModel.Password,
                    UserName = userModel.UserName,
                    SuperUser = userModel.SuperUser,
                    MenuList = userModel.SuperUser ? QueryMenu() : QueryMenu(userCode)
                };
            }
            return null;
        }

        /// <summary>
        /// 查询所有菜单
        /// </summary>
        /// <returns></returns>
        private List<Menu> QueryMenu()
        {
            // Every menu row is returned, with its name taken from the translation table rather
            // than from the row.
            List<MenuModel> menuModels = menuDAO.QueryList();
            List<Menu> menuList = new List<Menu>();
            foreach (var menu in menuModels)
            {
                menuList.Add(new Menu { ID = menu.ID, Name = GetMenuName(menu.ID) });
            }
            return menuList;
        }

        /// <summary>
        /// 根据菜单编号查询菜单名称
        /// </summary>
        /// <param name="menuId"></param>
        /// <returns></returns>
        private string GetMenuName(int menuId)
        {
            // The preference is read once per menu name, so a list of n menus costs n preference
            // lookups.
            var language = preferencesModelDAO.GetByKey("LanguageType");

            // A missing preference or the value "0" selects Chinese, and any other value selects
            // English. For a menu ID absent from MenuTranslateModels, Find returns null and
            // reading its name throws.
            if (language == null || language.DicValue == "0")
                return Consts.MenuTranslateModels.Find(p => p.MenuID == menuId).Chinese;
            else
                return Consts.MenuTranslateModels.Find(p => p.MenuID == menuId).English;
        }

        /// <summary>
        /// 根据用户编码查询菜单列表
        /// </summary>
        /// <returns></returns>
        private List<Menu> QueryMenu(UserCode userCode)
        {
            // Link rows whose menu no longer exists are skipped instead of failing the query.
            List<UserMenuModel> userMenuModels = userMenuDAO.QueryList(" where UserCode=@UserCode", new UserMenuModel { UserCode = userCode.Code });
            List<Menu> menuList = new List<Menu>();
            foreach (var userMenu in userMenuModels)
            {
                MenuModel menuModel = menuDAO.GetByKey(userMenu.MenuID.ToString());
                if (menuModel != null)
                {
                    menuList.Add(new Menu { ID = menuModel.ID, Name = GetMenuName(menuModel.ID) });
                }
            }
            return menuList;
        }

        /// <inheritdoc />
        public List<Menu> QueryMenu(LocalUser localUser)
        {
            // Branches on the superuser flag in the same way as GetLocalUser and Query.
            if (localUser.SuperUser)
            {
                return QueryMenu();
            }
            return QueryMenu(new UserCode(localUser.UserCode));
        }

        /// <inheritdoc />
        public void Save(CloudUser cloudUser)
        {
            CloudUserModel cloudUserModel = new CloudUserModel
            {
                Domain = cloudUser.DomainInfo.Domain,
                UserCode = cloudUser.UserCode,
                PassWord = cloudUser.Password,
                LocalUserCode = cloudUser.LocalUserCode
            };
            // An existing cloud row for the local user leads to an update, otherwise to an insert.
            // The lookup again passes the local code through UserCode.
            if (cloudUserDAO.Get(" Where LocalUserCode=@UserCode",
            new CloudUserModel
            {
                UserCode = cloudUser.LocalUserCode
            }) == null)
            {
                cloudUserDAO.Insert(cloudUserModel);
            }
            else
            {
                cloudUserDAO.Update(cloudUserModel);
            }
        }

        /// <inheritdoc />
        public Result Save(LocalUser localUser)
        {
            // Looks the user up by UserCode to choose between Insert and Update.
            UserModel userModel = userDAO.Get(" Where UserCode=@UserCode", new UserModel
            {
                UserCode = localUser.UserCode
            });

            if (userModel == null)
            {
                //新增
                return Insert(localUser);
            }
            else
            {
                //修改
                return Update(userModel, localUser);
            }

        }

        /// <summary>
        /// 添加用户
        /// </summary>
        /// <param name="localUser"></param>
        /// <returns></returns>
        private Result Insert(LocalUser localUser)
        {
            try
            {
                // The user row and all its menu links are written in one unit of work, so the
                // first failed link insert rolls back the whole user.
                unitOfWork.Begin();
                UserModel userModel = new UserModel();
                userModel.UserCode = localUser.UserCode;
                userModel.Password = localUser.Password;
                userModel.UserName = localUser.UserName;
                userModel.SuperUser = localUser.SuperUser;

                //添加用户
                if (userDAO.Insert(userModel))
                {
                    // A null MenuList creates the user with no menu links.
                    if (localUser.MenuList != null)
                    {
                        // 添加用户权限
                        foreach (Menu menu in localUser.MenuList)
                        {
                            UserMenuModel userMenu = new UserMenuModel();
                            userMenu.UserCode = userModel.UserCode;
                            userMenu.MenuID = menu.ID;
                            if (!userMenuDAO.Insert(userMenu))
                            {
                                unitOfWork.Rollback();
                                return new Result(false);
                            }
                        }
                    }


                    unitOfWork.Commit();
                    return new Result(true);
                }

                // When the user insert returns false, the unit is committed before failure is
                // reported.
                unitOfWork.Commit();
                return new Result(false);
            }
            catch
            {
                unitOfWork.Rollback();
                return new Result(false);
            }
        }

        /// <summary>
        /// 更新用户
        /// </summary>
        /// <param name="userModel"></param>
        /// <param name="localUser"></param>
        /// <returns></returns>
        private Result Update(UserModel userModel, LocalUser localUser)
        {
            try
            {
                unitOfWork.Begin();
                // Only the password and name change; the stored user code and superuser flag are
                // kept.
                userModel.Password = localUser.Password;
                userModel.UserName = localUser.UserName;

                // 修改用户
                if (userDAO.Update(userModel))
                {
                    // Menu links are replaced only for non-superusers; a superuser's existing
                    // links are left as they are.
                    if (!localUser.SuperUser)
                    {
                        // The delete runs only when at least one linked menu is found, and every
                        // MenuList entry is then inserted. For example, links {1,2} with MenuList
                        // {2,3} become {2,3}.
                        if (QueryMenu(new UserCode(localUser.UserCode)).Count > 0)
                        {
                            if (!userMenuDAO.Delete(" where UserCode=@UserCode", new UserMenuModel { UserCode = localUser.UserCode }))
                            {
                                unitOfWork.Rollback();
                                return new Result(false);
                            }
                        }

                        if (localUser.MenuList != null)
                        {
                            // 添加用户权限
                            foreach (Menu menu in localUser.MenuList)
                            {
                                UserMenuModel userMenu = new UserMenuModel();
                                userMenu.UserCode = localUser.UserCode;
                                userMenu.MenuID = menu.ID;
                                if (!userMenuDAO.Insert(userMenu))
                                {
                                    unitOfWork.Rollback();
                                    return new Result(false);
                                }
                            }
                        }
                    }
                    unitOfWork.Commit();
                    return new Result(true);
                }

                // A failed user update rolls back and reports false.
                unitOfWork.Rollback();
                return new Result(false);
            }
            catch
            {
                unitOfWork.Rollback();
                return new Result(false);
            }
        }

        /// <summary>
        /// 查询用户列表
        /// </summary>
        /// <returns></returns>
        public List<LocalUser> Query()
        {
            // Each user costs one menu query, plus one preference lookup per menu.
            List<UserModel> list = userDAO.QueryList();
            List<LocalUser> localUserList = new List<LocalUser>();
            foreach (var userModel in list)
            {
                LocalUser user = new LocalUser
                {
                    UserCode = userModel.UserCode,
                    UserName = userModel.UserName,
                    Password = userModel.Password,
                    SuperUser = userModel.SuperUser,
                    MenuList = userModel.SuperUser ? QueryMenu() : QueryMenu(new UserCode(userModel.UserCode))
                };
                localUserList.Add(user);
            }
            return localUserList;
        }

        /// <summary>
        /// 删除用户
        /// </summary>
        /// <param name="localUser"></param>
        /// <returns></returns>
        public Result Delete(LocalUser localUser)
        {
            //用户不存在
            if (userDAO.GetByKey(localUser.UserCode) == null)
            {
                // An unknown user code yields false before any unit of work is opened.
                return new Result(false);
            }

            // Links are deleted before the user row in one unit of work, and a failure in either
            // rolls both back. Whether links are deleted depends on the caller's MenuList count,
            // not on the stored links.
            unitOfWork.Begin();
            //查询删除用户菜单
            if (localUser.MenuList.Count > 0)
            {
                if (!userMenuDAO.Delete(" where UserCode=@UserCode",
                   new UserMenuModel
                   {
                       UserCode = localUser.UserCode
                   }))
                {
                    unitOfWork.Rollback();
                    return new Result(false);
                }
            }

            // 删除用户
            if (!userDAO.Delete(" where UserCode=@UserCode",
                new UserModel
                {
                    UserCode = localUser.UserCode
                }))
            {
                unitOfWork.Rollback();
                return new Result(false);
            }

            unitOfWork.Commit();
            return new Result(true);
        }
    }
}
