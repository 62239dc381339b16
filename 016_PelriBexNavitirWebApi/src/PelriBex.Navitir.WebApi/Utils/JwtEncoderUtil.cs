/*
 * Creates and checks HS256 JSON Web Tokens with the JWT library, using the built-in key unless the
 * caller passes one. Encoder stamps a timeout one day ahead into the payload. Decode verifies the
 * signature, then compares that timeout with the local clock. Decode reports problems through its
 * message out-parameter, whose exact texts ApiAuthAttribute matches to pick an error code.
 */
using JWT;
using JWT.Algorithms;
using JWT.Exceptions;
using JWT.Serializers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
namespace PelriBex.Navitir.WebApi.Utils
{
    internal class JwtEncoderUtil
    {
        private static readonly string KEY = "YOUR_JWT_SIGNING_KEY";

        public static string Encoder(Dictionary<string, object> payload, string key = null)
        {
            if (string.IsNullOrEmpty(key))
            {
                key = KEY;
            }
            IJwtAlgorithm algorithm = new HMACSHA256Algorithm();
            IJsonSerializer serializer = new JsonNetSerializer();
            IBase64UrlEncoder urlEncoder = new JwtBase64UrlEncoder();
            IJwtEncoder encoder = new JwtEncoder(algorithm, serializer, urlEncoder);
            // Added straight into the caller's dictionary, so encoding the same dictionary twice
            // throws on the duplicate timeout key. The value is local time, one day from now.
            payload.Add("timeout", DateTime.Now.AddDays(1));
            var jwt = encoder.Encode(payload, key);
            return jwt;
        }

        public static Dictionary<string, object> Decode(string jwtStr, out string message, string key = null)
        {
            try
            {             
                message = string.Empty;
                if (string.IsNullOrEmpty(key))
                {
                    key = KEY;
                }
                try
                {
                    IJwtAlgorithm algorithm = new HMACSHA256Algorithm();
                    IJsonSerializer serializer = new JsonNetSerializer();
                    IDateTimeProvider provide = new UtcDateTimeProvider();
                    IJwtValidator validator = new JwtValidator(serializer, provide);
                    IBase64UrlEncoder urlEncoder = new JwtBase64UrlEncoder();
                    IJwtDecoder decoder = new JwtDecoder(serializer, validator, urlEncoder, algorithm);
                    // Passing true makes the decoder verify the signature; the validator also
                    // checks a standard exp claim when one is present.
                    var json = decoder.Decode(jwtStr, key, true);
                    var pay = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
                    // Json.NET turns the date string back into a DateTime when reading into
                    // object. A payload without timeout, or with a non-date value, throws here and
                    // lands in the outer catch as a format error.
                    var timeout = (DateTime)pay["timeout"];
                    // Compared in local time, the same clock Encoder used to write it.
                    if (timeout < DateTime.Now)
                    {
                        message = "token已经过期，请重新登陆";
                        // An expired payload is still returned, minus timeout, so callers must
                        // treat a non-empty message as failure.
                        pay.Remove("timeout");
                    }
                    return pay;
                }
                catch (TokenExpiredException)
                {
                    message = "token已经过期，请重新登陆";
                }
                catch (SignatureVerificationException)
                {
                    message = "token签名无效";
                }
                // Reached only through one of the two catches above; the message then says why.
                return null;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a malformed token string, ends here with this
                // message, a log entry and a null result.
                message = "解密异常,请输入合法的Jwt字符";
                PelriBex.XCloud.Infrastructure.Log.Logger.Error(ex.ToString());
                return null;
            }
        }
    }
}
