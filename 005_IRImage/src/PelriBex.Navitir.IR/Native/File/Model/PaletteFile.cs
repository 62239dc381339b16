/*
 * Loads a text palette either from a file path or from a stream the caller already has open. The
 * name and marker colour come from the first two lines, and each later non-blank line becomes one
 * colour. Every colour is parsed as hexadecimal and forced to full opacity.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

namespace PelriBex.Navitir.IR.Native.File.Model
{
    /// <summary>
    /// 调色板文件（文本）：第一行为名称，第二行为标记颜色，其后每行一个颜色，由低温到高温，颜色写作RRGGBB
    /// </summary>
    public class PaletteFile
    {
        /// <summary>
        /// 调色板名称
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 颜色个数
        /// </summary>
        public int NoOfColors { get { return Colors.Length; } }

        /// <summary>
        /// 颜色，由低温到高温
        /// </summary>
        public Color[] Colors { get; private set; }

        /// <summary>
        /// 标记颜色
        /// </summary>
        public Color Maker { get; private set; }

        public PaletteFile(string fileName)
        {
            // The file stream is closed once loading ends. With the stream constructor the caller
            // keeps ownership, and the reader is not disposed, so that stream is left open.
            using (Stream stream = System.IO.File.OpenRead(fileName))
            {
                Load(stream);
            }
        }

        public PaletteFile(Stream stream)
        {
            Load(stream);
        }

        private void Load(Stream stream)
        {
            List<Color> colors = new List<Color>();
            StreamReader reader = new StreamReader(stream);
            // A stream with fewer than two lines makes ReadLine return null, and the Trim or parse
            // then throws.
            Name = reader.ReadLine().Trim();
            Maker = ToColor(reader.ReadLine());
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Blank lines are skipped only in the colour list; a blank name or marker line is
                // not skipped.
                if (line.Trim().Length > 0)
                {
                    colors.Add(ToColor(line));
                }
            }
            Colors = colors.ToArray();
        }

        private static Color ToColor(string rgb)
        {
            // For example, "FF8000" parses to 0x00FF8000, and OR-ing with 0xFF000000 makes it
            // opaque orange. An eight-digit value still has its alpha bits forced on.
            return Color.FromArgb(int.Parse(rgb.Trim(), NumberStyles.HexNumber) | unchecked((int)0xFF000000));
        }
    }
}
