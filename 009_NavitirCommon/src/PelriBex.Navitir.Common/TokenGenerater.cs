/*
 * Issues and reads HMAC-SHA256 signed JWTs that carry a TokenModel's key-value pairs plus an
 * expiry time. Encode copies the model's pairs, adds the expiry under "timeout" and signs them
 * with a key made once per process. Decode checks the signature with that same key, then rebuilds
 * a TokenModel from the claims. Because the key is random at each start, tokens issued before a
 * restart are rejected after it.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using JWT;
using JWT.Serializers;
using JWT.Algorithms;
using PelriBex.XCloud.Infrastructure.Utils;

namespace PelriBex.Navitir.Common
{
    public class TokenGenerater
    {
        private static readonly String KEY = NewKey();//签名密钥：每次启动随机生成
        private const string TIMEOUT = "timeout";

        /// <summary>
        /// Fills 32 bytes from the cryptographic generator and uses their Base64 text as the HMAC
        /// secret.
        /// </summary>
        private static String NewKey()
        {
            byte[] key = new byte[32];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(key);
            }
            return Convert.ToBase64String(key);
        }
        /// <summary>
        /// 创建Token
        /// </summary>
        /// <param name="tokenModel">token存储的信息</param>
        /// <returns></returns>
        public String Encode(TokenModel tokenModel)
        {
            IJwtAlgorithm algorithm = new HMACSHA256Algorithm();
            IJsonSerializer serializer = new JsonNetSerializer();
            IBase64UrlEncoder base64UrlEncoder = new JwtBase64UrlEncoder();
            IJwtEncoder encoder = new JwtEncoder(algorithm, serializer, base64UrlEncoder);
            // Works on a copy, so adding the expiry does not change the model's own dictionary; a
            // model key named "timeout" is overwritten here.
            var dic = new Dictionary<string, Object>(tokenModel.Get());
            // The serializer writes the DateTime as text, which Decode reads back with
            // DateTime.TryParse.
            dic[TIMEOUT] = tokenModel.ExpiredTime;
            return encoder.Encode(dic, KEY);
        }

        /// <summary>
        /// 解析Token
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public TokenModel Decode(String token)
        {
            IJwtAlgorithm algorithm = new HMACSHA256Algorithm();
            IJsonSerializer serializer = new JsonNetSerializer();
            IDateTimeProvider provider = new UtcDateTimeProvider();
            // The validator checks only standard claims such as exp; "timeout" is not one, so
            // expiry is left to the caller through IsExpired.
            IJwtValidator jwtValidator = new JwtValidator(serializer, provider);
            IBase64UrlEncoder base64UrlEncoder = new JwtBase64UrlEncoder();
            IJwtDecoder decoder = new JwtDecoder(serializer, jwtValidator, base64UrlEncoder, algorithm);
            // With verify set to true, a token with a bad signature fails here instead of yielding
            // a dictionary.
            var dic = decoder.Decode(token, KEY, true).FromJson<Dictionary<String, Object>>();
            if (dic == null || !dic.ContainsKey(TIMEOUT))
            {
                return null;//解析失败
            }
            TokenModel tokenModel = TokenModel.Create();
            var timeout = dic[TIMEOUT];
            DateTime time;
            // An unreadable timeout returns an empty model with the default one-day expiry, not
            // null; otherwise every claim, "timeout" included, is copied back.
            if (timeout != null && DateTime.TryParse(timeout.ToString(), out time))
            {
                tokenModel.SetExpiredTime(time);
                foreach (var item in dic)
                {
                    tokenModel.Add(item.Key, item.Value);
                }
            }
            return tokenModel;
        }
    }
    /// <summary>
    /// Token存储
    /// </summary>
    public class TokenModel
    {
        private Dictionary<string, Object> keyValues = new Dictionary<string, Object>();

        /// <summary>
        /// 过期时间
        /// </summary>
        public DateTime ExpiredTime { get; private set; }
        private TokenModel()
        {
            // Uses local time, matching the DateTime.Now comparison in IsExpired.
            ExpiredTime = DateTime.Now.AddDays(1);//默认过期时间：1天
        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <returns></returns>
        public static TokenModel Create()
        {
            return new TokenModel();
        }
        /// <summary>
        /// 设置过期时间
        /// </summary>
        /// <param name="dateTime">过期时间</param>
        /// <returns></returns>
        public TokenModel SetExpiredTime(DateTime dateTime)
        {
            ExpiredTime = dateTime;
            return this;
        }

        /// <summary>
        /// 获取存储信息的Key-Value
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Object> Get()
        {
            // Returns the live dictionary, so a caller's changes alter this model.
            return keyValues;
        }

        /// <summary>
        /// 添加键值
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        /// <returns></returns>
        public TokenModel Add(String key, Object value)
        {
            // Null or empty keys are ignored without error.
            if (String.IsNullOrEmpty(key))
            {
                return this;
            }
            // A repeated key keeps the last value, so Add("id",1) then Add("id",2) stores 2.
            if (keyValues.ContainsKey(key))
            {
                keyValues[key] = value;
            }
            else
            {
                keyValues.Add(key, value);
            }
            return this;
        }

        /// <summary>
        /// 判断Token是否过期
        /// </summary>
        /// <returns></returns>
        public Boolean IsExpired()
        {
            if (ExpiredTime < DateTime.Now)
            {
                return true;
            }
            return false;
        }
    }
}
