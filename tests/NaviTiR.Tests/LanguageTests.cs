/*
 * Checks the language layer the program's text comes from. Switching language changes what
 * GetLanguageStr returns, and the language codes callers pass are normalized. Defect types survive
 * a round trip through their text in each language. An unknown key gives fixed error text. The
 * last test scans the sources and XAML for every key they use and checks that each has non-empty
 * text in both the Chinese and English resources. The current language is process-wide, so the
 * switching test puts back the language it found.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Newtonsoft.Json;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.TypeConverter;
using PelriBex.Navitir.Types;
using Xunit;

namespace NaviTiR.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void SetLanguage_SwitchesText_AndTypeInTheFormTheReportAndDefectCallersUse()
        {
            // Restored in the finally block, so later tests see the language they started with
            // even if an assertion fails.
            string before = LanguageUtil.GetLanguageType();
            try
            {
                LanguageUtil.SetLanguage("zh-CN");
                Assert.Equal("zh-CN", LanguageUtil.GetLanguageType());
                Assert.Equal("保存", LanguageUtil.GetLanguageStr("ResSave"));
                // The text is a format with a {0} placeholder; callers fill it with Replace, as
                // done here.
                Assert.Equal("删除任务“T1”失败！", LanguageUtil.GetLanguageStr("ResDeleteTheTaskError").Replace("{0}", "T1"));

                // SettingController passes "EN", Main3Controller "en-us"; ReportTemplateRepositoryImpl compares with "en"/"en-US".
                LanguageUtil.SetLanguage("EN");
                // Callers pass the language in different cases and forms; "EN" normalizes to "en"
                // and "en-us" to "en-US", and both select the English text.
                Assert.Equal("en", LanguageUtil.GetLanguageType());
                Assert.Equal("Save", LanguageUtil.GetLanguageStr("ResSave"));
                LanguageUtil.SetLanguage("en-us");
                Assert.Equal("en-US", LanguageUtil.GetLanguageType());
                Assert.Equal("Save", LanguageUtil.GetLanguageStr("ResSave"));

                // 006 turns defect types into text and back; each needs its own text in each language.
                foreach (string lang in new[] { "zh-CN", "EN" })
                {
                    LanguageUtil.SetLanguage(lang);
                    foreach (DefectType type in new[] { DefectType.OK, DefectType.Attention, DefectType.General, DefectType.Critical, DefectType.Emergency })
                    {
                        // GetDefectType must parse exactly what GetDefectDescribe produced. If two
                        // types shared one text, one of them would come back as the other.
                        Assert.Equal(type, DefectTypeConvert.GetDefectType(DefectTypeConvert.GetDefectDescribe(type)));
                    }
                }
                // This runs with English still set from the loop's last pass; Emergency's English
                // description is "Critical".
                Assert.Equal("Critical", DefectTypeConvert.GetDefectDescribe(DefectType.Emergency));
            }
            finally
            {
                LanguageUtil.SetLanguage(before);
            }
        }

        [Fact]
        public void MissingKey_GivesErrorText_NeverNull()
        {
            // Callers chain .Replace on the result, and template names come in unchecked.
            Assert.Equal("Error", LanguageUtil.GetLanguageStr("ResNoSuchKey"));
            // A null key gets the same "Error" text as an unknown key, not an exception or null.
            Assert.Equal("Error", LanguageUtil.GetLanguageStr(null));
        }

        [Fact]
        public void EveryKeyTheSourcesUse_HasTextInChineseAndEnglish()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the test's output folder until it reaches the folder holding the
            // solution file.
            while (!File.Exists(Path.Combine(root, "NaviTiR.sln")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            var keys = new SortedSet<string>();
            var appKeys = new SortedSet<string>();
            // Group 1 marks the app-layer AppLanguageUtil calls, whose keys live in a separate
            // resource. Group 2 is a literal key passed to GetLanguageStr, and group 3 is a key in
            // a Description attribute starting "Re". Keys built at run time are not matched.
            var literal = new Regex("(AppLanguageUtil\\.)?GetLanguageStr\\(\\s*\"([^\"]+)\"\\s*\\)|\\[Description\\(\"(Re\\w+)\"\\)\\]");
            // Only the top-level project folders whose names start with "0" are scanned.
            foreach (string dir in Directory.GetDirectories(root, "0*"))
            {
                foreach (string file in Directory.GetFiles(dir, "*.cs", SearchOption.AllDirectories))
                {
                    foreach (Match m in literal.Matches(File.ReadAllText(file)))
                    {
                        (m.Groups[1].Success ? appKeys : keys).Add(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
                    }
                }
            }
            // The WebApi's code.config, copied beside the program for CodeHelper, names keys too.
            string codeConfig = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "code.config"));
            // The JSON maps codes to resource keys; only the values are keys.
            keys.UnionWith(JsonConvert.DeserializeObject<Dictionary<string, string>>(codeConfig).Values);
            // These floors catch a scan that silently matched nothing, which would make the final
            // empty check pass trivially.
            Assert.True(keys.Count > 400);

            var resources = new ResourceManager("PelriBex.LanguageUtils.Resource", typeof(LanguageUtil).Assembly);
            var missing = new List<string>();
            foreach (string culture in new[] { "", "en" })
            {
                // tryParents is false, so a key present only in the neutral set is reported as
                // missing for "en" instead of falling back to it.
                ResourceSet set = resources.GetResourceSet(new CultureInfo(culture), true, false);
                missing.AddRange(keys.Where(k => string.IsNullOrEmpty(set.GetString(k))).Select(k => culture + ":" + k));
            }
            // 014's AppLanguageUtil reads its own Languages/Resource, and so does its XAML through {u:LocalizedLang Key}.
            foreach (string file in Directory.GetFiles(Path.Combine(root, "014_NaviTiR"), "*.xaml", SearchOption.AllDirectories))
            {
                // Matches both {u:LocalizedLang Key=Name} and the positional {u:LocalizedLang
                // Name}.
                appKeys.UnionWith(Regex.Matches(File.ReadAllText(file), "LocalizedLang\\s+(?:Key=)?(\\w+)").Cast<Match>().Select(m => m.Groups[1].Value));
            }
            Assert.True(appKeys.Count > 90);
            foreach (string resx in new[] { "Resource.resx", "Resource.en.resx" })
            {
                // The .resx files are read as XML, taking the name of each data element, because
                // the app's resources are not loaded here.
                var names = XDocument.Load(Path.Combine(root, "014_NaviTiR", "Languages", resx)).Root.Elements("data").Select(d => (string)d.Attribute("name"));
                missing.AddRange(appKeys.Except(names).Select(k => resx + ":" + k));
            }
            Assert.Empty(missing);
        }
    }
}
