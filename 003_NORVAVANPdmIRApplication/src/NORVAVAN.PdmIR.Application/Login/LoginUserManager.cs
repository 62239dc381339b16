/*
 * Process-wide cache of logged-in users keyed by token, with every operation guarded by one shared
 * lock. Add keeps the first entry for a token and ignores later ones. Get returns null for an
 * unknown token, and Remove does nothing for one.
 */
using NORVAVAN.PdmIR.Application.WebApp.Command;
using NORVAVAN.PdmIR.Application.WebApp.DTO;
using System;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Login
{
    public static class LoginUserManager
    {
        private static Dictionary<string, UserCacheModel> loginUserDic = new Dictionary<string, UserCacheModel>();
        private static readonly object syncRoot = new object();

        public static void Add(string token, string userCode)
        {
            lock (syncRoot)
            {
                // A duplicate token keeps its original user code even if a different code is
                // passed.
                if (!loginUserDic.ContainsKey(token))
                {
                    loginUserDic.Add(token, new UserCacheModel() { UserCode = userCode, Token = token });
                }
            }
        }

        public static UserCacheModel Get(string token)
        {
            lock (syncRoot)
            {
                if (loginUserDic.ContainsKey(token))
                {
                    return loginUserDic[token];
                }
                else
                {
                    return null;
                }
            }
        }

        public static UserCacheModel Get(UserCodeCommand userCode)
        {
            lock (syncRoot)
            {
                // Linear scan that returns the first entry whose user code matches; when one user
                // has several tokens, which entry is returned depends on dictionary enumeration
                // order.
                foreach (var item in loginUserDic)
                {
                    if (string.Equals(item.Value.UserCode, userCode.UserCode))
                    {
                        return item.Value;
                    }
                }
                return null;
            }
        }

        public static bool Exist(string token)
        {
            lock (syncRoot)
            {
                return loginUserDic.ContainsKey(token);
            }
        }

        public static void Remove(string token)
        {
            lock (syncRoot)
            {
                if (loginUserDic.ContainsKey(token))
                {
                    loginUserDic.Remove(token);
                }
            }
        }
    }
}
