/*
 * Represents a locally stored user account and checks its password. Login validates the entered
 * code and loads the stored user through the repository. It converts the entered password with
 * PasswordUtil unless IsEncryption is true, then compares it with the stored password. On a match
 * it copies the name, super-user flag and menus from the stored record. Save, Delete and
 * UpdatePassword pass this object to the repository.
 */
using System;
using System.Collections.Generic;
using PelriBex.Dependency;
using NORVAVAN.PdmIR.Domain.User.Repository;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.LanguageUtils;

namespace NORVAVAN.PdmIR.Domain.User.Entity
{
    public class LocalUser
    {
        private IUserRepository userRepository = DependencyContainer.Current.Resolve<IUserRepository>();
        public LocalUser()
        {
            MenuList = new List<Menu>();
        }

        public string UserCode { get; set; }

        public string Password { get; set; }

        public string UserName { get; set; }

        public bool SuperUser { get; set; }

        public List<Menu> MenuList { get; set; }

        public bool IsEncryption { get; set; }

        /// <summary>
        /// Fails with 1001 for an empty code and 1002 for an unknown user, with the code put in
        /// place of {0} in the message. It fails with 1003 for a wrong password; the comparison is
        /// ordinal, so case matters.
        /// </summary>
        public Result Login()
        {
            if(string.IsNullOrEmpty(UserCode))
            {
                return new Result(false)
                {
                    Code = 1001,
                    Message = LanguageUtil.GetLanguageStr("ResUserNullTip")
                };
            }
            var localUser = userRepository.GetLocalUser(new ValObject.UserCode(UserCode));
            if (localUser == null)
            {
                return new Result(false)
                {
                    Code = 1002,
                    Message = LanguageUtil.GetLanguageStr("ResUserNameNotExit").Replace("{0}",UserCode)
                };
            }
            var pswEncryption = Password;
            if(!IsEncryption)
            {
                pswEncryption = PasswordUtil.Encryption(Password);
            }
            if(!string.Equals(localUser.Password,pswEncryption))
            {
                return new Result(false)
                {
                    Code = 1003,
                    Message = LanguageUtil.GetLanguageStr("ResPswError")
                };
            }
            UserName = localUser.UserName;
            SuperUser = localUser.SuperUser;
            MenuList = localUser.MenuList;
            return Result.SuccessResult();
        }

        /// <summary>
        /// Sets Password exactly as passed, without calling PasswordUtil, and then saves the whole
        /// user.
        /// </summary>
        public Result UpdatePassword(string password)
        {
            Password = password;
            return userRepository.Save(this);
        }

        public Result Save()
        {
            return userRepository.Save(this);
        }

        public Result Delete()
        {
            return userRepository.Delete(this);
        }
    }

    public class Menu
    {
        public int ID { get; set; }

        public string Name { get; set; }
    }
}
