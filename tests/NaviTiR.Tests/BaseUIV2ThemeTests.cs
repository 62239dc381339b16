/*
 * Reads the theme XAML files of 022_BaseUIV2 as plain XML and scans the C# and XAML sources of
 * 014_NaviTiR and 022_BaseUIV2 with regular expressions. The first test checks that every resource
 * key the sources name exists in Generic.xaml, in some App.xaml, in the named theme file, or in
 * the naming XAML itself. The second checks that each control setting a default style key has a
 * top-level Style in Generic.xaml with every template part the control fetches. Both tests build
 * on RepoRoot, Sources and Keys, and gather each problem into a list that is asserted empty at the
 * end, so one failure reports all of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace NaviTiR.Tests
{
    /// <summary>
    /// The theme of 022 (Themes/*.xaml), read as XML: WPF does not run here, so these check the resource keys and the
    /// default styles that the code of 014 and 022 asks for against the files the program loads.
    /// </summary>
    public class BaseUIV2ThemeTests
    {
        /// <summary>
        /// x:Key and x:Name live in this XAML language namespace, so attribute lookups must be
        /// qualified with it; a bare "Key" would find nothing.
        /// </summary>
        static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// Walks up from the test's base directory, one parent at a time, until a folder holding
        /// NaviTiR.sln is found.
        /// </summary>
        static string RepoRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "NaviTiR.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }

        static string ThemesDir => Path.Combine(RepoRoot(), "022_BaseUIV2", "Themes");

        /// <summary>
        /// A path is dropped only when obj or bin appears as a whole folder between two separators,
        /// so generated build copies are skipped while a folder named, say, "objects" is kept.
        /// </summary>
        static IEnumerable<string> Sources(string pattern) =>
            new[] { "014_NaviTiR", "022_BaseUIV2" }.SelectMany(part =>
                Directory.GetFiles(Path.Combine(RepoRoot(), part), pattern, SearchOption.AllDirectories))
                .Where(f => !f.Contains(Path.DirectorySeparatorChar + "obj" + Path.DirectorySeparatorChar)
                         && !f.Contains(Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar));

        /// <summary>
        /// Collects the x:Key of every element at any depth; elements without one give null and are
        /// filtered out, and duplicate keys collapse in the set.
        /// </summary>
        static HashSet<string> Keys(string file) =>
            new HashSet<string>(XDocument.Load(file).Descendants().Select(e => (string)e.Attribute(Xaml + "Key")).Where(k => k != null));

        [Fact]
        public void EveryResourceKeyTheSourcesName_IsInTheThemeFileTheyLoad()
        {
            var generic = Keys(Path.Combine(ThemesDir, "Generic.xaml"));
            // Application-level lookups may be answered by any App.xaml, so the keys of all of
            // them are merged.
            var appKeys = new HashSet<string>(Sources("App.xaml").SelectMany(Keys));
            var missing = new List<string>();

            foreach (var file in Sources("*.cs"))
            {
                string code = File.ReadAllText(file);
                // ResourceUtil.GetResource<T>("Generic.xaml", "ThemeColor5"): pack://…;component/Themes/<file>
                foreach (Match m in Regex.Matches(code, @"GetResource<[^>]+>\(\s*""([^""]+)""\s*,\s*""([^""]+)""\s*\)"))
                {
                    // Group 1 is the theme file name and group 2 the key, e.g.
                    // GetResource<Brush>("Generic.xaml", "ThemeColor5") needs ThemeColor5 in
                    // Themes/Generic.xaml; a theme file that does not exist counts as missing.
                    string theme = Path.Combine(ThemesDir, m.Groups[1].Value);
                    if (!File.Exists(theme) || !Keys(theme).Contains(m.Groups[2].Value))
                        missing.Add(m.Groups[1].Value + ":" + m.Groups[2].Value + " (" + Path.GetFileName(file) + ")");
                }
                // application resources: AppResourceUtil.GetResourceKey, FindResource, ThemeAssist's MergedDictionaries[0][…]
                foreach (Match m in Regex.Matches(code, @"(?:GetResourceKey<[^>]+>|FindResource)\(\s*""([^""]+)""|MergedDictionaries\[0\]\[""([^""]+)""\]"))
                {
                    // Only one alternative of the pattern matches, so exactly one group succeeds:
                    // group 1 for GetResourceKey or FindResource, group 2 for
                    // MergedDictionaries[0]["…"].
                    string key = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
                    if (!generic.Contains(key) && !appKeys.Contains(key))
                        missing.Add(key + " (" + Path.GetFileName(file) + ")");
                }
            }
            foreach (var file in Sources("*.xaml"))
            {
                var own = Keys(file);
                // Matches {StaticResource X}, {DynamicResource ResourceKey=X} and ResourceKey="X";
                // the key may not contain spaces or braces, so nested markup is not taken as a
                // key. A key the file defines itself also counts as found.
                foreach (Match m in Regex.Matches(File.ReadAllText(file), @"\{(?:StaticResource|DynamicResource)\s+(?:ResourceKey=)?([^\s{}]+)\s*\}|ResourceKey=""([^""{]+)"""))
                {
                    string key = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
                    if (!generic.Contains(key) && !appKeys.Contains(key) && !own.Contains(key))
                        missing.Add(key + " (" + Path.GetFileName(file) + ")");
                }
            }
            Assert.Empty(missing);
        }

        [Fact]
        public void EachControlWithADefaultStyleKey_HasItsStyleInGeneric_WithTheTemplatePartsItLooksUp()
        {
            // Keys each top-level Style by the last word of its TargetType: "{x:Type
            // local:MyControl}" gives MyControl, and "Button" gives Button. Styles nested deeper
            // are not seen, and two styles ending in the same word make ToDictionary throw.
            var styles = XDocument.Load(Path.Combine(ThemesDir, "Generic.xaml")).Root.Elements()
                .Where(e => e.Name.LocalName == "Style" && e.Attribute("TargetType") != null)
                .ToDictionary(e => Regex.Match((string)e.Attribute("TargetType"), @"(\w+)\}?$").Groups[1].Value);
            var missing = new List<string>();
            int controls = 0;

            foreach (var file in Directory.GetFiles(Path.Combine(RepoRoot(), "022_BaseUIV2"), "*.cs", SearchOption.AllDirectories))
            {
                string code = File.ReadAllText(file);
                // Accepts both DefaultStyleKeyProperty.OverrideMetadata(typeof(X) and
                // DefaultStyleKey = typeof(X); only the first match in a file is checked.
                Match control = Regex.Match(code, @"DefaultStyleKey(?:Property\.OverrideMetadata\(\s*|\s*=\s*)typeof\((\w+)\)");
                if (!control.Success)
                    continue;
                controls++;
                string name = control.Groups[1].Value;
                if (!styles.TryGetValue(name, out XElement style))
                {
                    missing.Add(name);
                    continue;
                }
                // Any x:Name anywhere inside the style, its template included, counts as a
                // template part.
                var parts = new HashSet<string>(style.Descendants().Select(e => (string)e.Attribute(Xaml + "Name")).Where(n => n != null));
                foreach (Match part in Regex.Matches(code, @"GetTemplateChild\(\s*""([^""]+)""\s*\)"))
                    if (!parts.Contains(part.Groups[1].Value))
                        missing.Add(name + "." + part.Groups[1].Value);
            }
            // If the pattern matched no file at all, the empty list would pass without checking
            // anything; this assertion catches that case.
            Assert.NotEqual(0, controls);
            Assert.Empty(missing);
        }
    }
}
