/*
 * Caches palettes by name, ignoring case. Each palette is loaded on first request from the
 * Palettes folder under the application base directory. A null, empty or missing name falls back
 * to DefaultPalette.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PelriBex.Navitir.IR.Native.File.Model;

namespace PelriBex.Navitir.IR.Native.File
{
    /// <summary>
    /// 调色板管理器，调色板文件在程序目录的Palettes文件夹下，文件名为调色板名称（如IRON.pal）
    /// </summary>
    public static class PaletteManager
    {
        /// <summary>
        /// 文件中没有或找不到调色板时使用的调色板
        /// </summary>
        public const string DefaultPalette = "IRON";

        private static readonly Dictionary<string, Palette> palettes = new Dictionary<string, Palette>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 根据名称获取调色板
        /// </summary>
        /// <param name="name">调色板名称</param>
        /// <returns>调色板</returns>
        public static Palette GetPalette(string name)
        {
            // The lock covers the file check, the load and the insert, so concurrent callers never
            // load the same name twice.
            lock (palettes)
            {
                string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Palettes", name + ".pal");
                if (string.IsNullOrEmpty(name) || !System.IO.File.Exists(fileName))
                {
                    name = DefaultPalette;
                    fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Palettes", name + ".pal");
                }
                Palette palette;
                // The file check runs before the cache lookup. A cached palette whose file is
                // later removed is therefore replaced by the default on later calls.
                if (!palettes.TryGetValue(name, out palette))
                {
                    palette = new Palette(fileName);
                    palettes[name] = palette;
                }
                return palette;
            }
        }
    }
}
