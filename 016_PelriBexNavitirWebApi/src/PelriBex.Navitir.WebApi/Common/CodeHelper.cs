/*
 * Loads an error-code-to-text table once, from code.config in the application base directory, and
 * turns codes into localized messages for ApiResult.IsFailed.
 */
using PelriBex.LanguageUtils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
namespace PelriBex.Navitir.WebApi.Common
{
    public class CodeHelper
    {
        private static Dictionary<int, string> CodeResources;
        public static string GetMessage(int code)
        {
            // A code missing from the table falls back to its own number, so 10004 with no entry
            // gives "10004". A missing file leaves the table empty, so every code falls back this
            // way.
            if (CodeResources.ContainsKey(code))
            {
                return LanguageUtil.GetLanguageStr(CodeResources[code]);
            }
            return code.ToString();
        }

        static CodeHelper()
        {
            CodeResources = new Dictionary<int, string>();
            string resourcePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "code.config");
            if (System.IO.File.Exists(resourcePath))
            {
                // Every JSON key must parse as an int and be unique. Otherwise the static
                // constructor throws and every later use of the class fails with
                // TypeInitializationException.
                JsonConvert.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(resourcePath, Encoding.UTF8)).ToList().ForEach(p =>
                {
                    CodeResources.Add(int.Parse(p.Key), p.Value);
                });
            }
        }
    }
}
