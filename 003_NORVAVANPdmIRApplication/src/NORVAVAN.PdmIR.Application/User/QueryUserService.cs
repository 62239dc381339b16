/*
 * Lazily created singleton that reads local users from the user repository. It reports whether any
 * user exists and builds the user list for the logged-in user, hiding super users unless that user
 * is one.
 */
using System.Collections.Generic;
using NORVAVAN.PdmIR.Domain.User.Repository;
using NORVAVAN.PdmIR.Domain.User.Entity;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.User.ValObject;
using NORVAVAN.PdmIR.Application.User.DTO;
using NORVAVAN.PdmIR.Application.User.Assembler;
using System.Linq;

namespace NORVAVAN.PdmIR.Application.User
{
    /// <summary>
    /// 用户查询服务
    /// </summary>
    public class QueryUserService
    {
        private static QueryUserService instance;

        /// <summary>
        /// 用户仓储
        /// </summary>
        private readonly IUserRepository userRepository = IoCHelper.GetInstance<IUserRepository>();

        /// <summary>
        /// 私有构造函数
        /// </summary>
        private QueryUserService()
        { 
        }

        /// <summary>
        /// 获取实例对象
        /// </summary>
        /// <returns>单例对象</returns>
        public static QueryUserService GetInstance()
        {
            // The instance, and with it the repository, is created on the first call and reused
            // afterwards.
            if (instance == null)
            {
                instance = new QueryUserService();
            }

            return instance;
        }

        /// <summary>
        /// 检查用户账户是否存在
        /// </summary>
        /// <returns>用户账户是否存在</returns>
        public bool IsSuperUserExist()
        {
           // This counts users of every kind, not only super users, so true means at least one
           // user of any type exists.
           return userRepository.Query().Count() > 0;
        }

        /// <summary>
        /// 获取用户列表
        /// </summary>
        /// <returns>用户列表</returns>
        public List<UserDTO> GetUserList()
        {
            var userList = this.userRepository.Query();

            List<UserDTO> resultList = new List<UserDTO>();

            var loginUser = LoginStatusService.GetInstance().LoggedUser;

            foreach (var user in userList)
            {
                // Example: a super user sees every user, while an ordinary user sees only users
                // whose SuperUser is false. LoggedUser and its LocalUser are dereferenced, so a
                // user must be logged in.
                if (loginUser.LocalUser.SuperUser || !user.SuperUser)
                {
                    resultList.Add(UserDTOAssembler.ToUserDTO(user));
                }
            }

            return resultList;
        }
    }
}
