/*
 * Holds the model types for thermal images: gain settings, per-marker thermal parameters,
 * measurement markers and colour palettes. Marker keeps its measurement results in internal
 * properties that the assembly can set, and MarkerRectangle exposes them read-only. Palette loads
 * its colours through PaletteFile, keeps its own copy of the colour array (reversed when
 * inverted), and renders a vertical colour bar. Each rendered bar is cached in one of two slots,
 * one plain and one isotherm, and is reused while the requested size is unchanged.
 */
using System;
using System.Linq;
using System.Drawing;
using System.IO;

namespace PelriBex.Navitir.IR.Native.File.Model
{
    #region SDK_Model

    public struct Gain
    {
        /// <summary>
        /// Chaining to this() zero-initialises the struct first, so the auto-property setters can
        /// be called in the constructor under older C# definite-assignment rules.
        /// </summary>
        public Gain(GainMode mode, float max, float min, bool fixedSpan, float span)
            : this()
        {
            Mode = mode;
            Max = max;
            Min = min;
            FixedSpan = fixedSpan;
            Span = span;
        }

        public GainMode Mode { get; set; }
        public float Max { get; set; }
        public float Min { get; set; }
        public bool FixedSpan { get; set; }
        public float Span { get; set; }

        /// <summary>
        /// The field is readonly and Gain is a value type, so callers get a copy, and changing that
        /// copy never alters this shared default.
        /// </summary>
        public static readonly Gain DEFAULT = new Gain(GainMode.Auto, 293.15f, 273.15f, false, 2);
    }
    public struct LocalThermalParams
    {
        public bool LocalParams { get; set; }
        public float Emissivity { get; set; }
        public float Distance { get; set; }
        public float ReflTemp { get; set; }
    }
    public abstract class Marker
    {
        public string Name { get; set; }
        public LocalThermalParams ThermalParams { get; set; }
        public abstract MarkerType Type { get; }

        /// <summary>
        /// These setters are internal, so only this assembly can write measurement results;
        /// subclasses choose which of them to expose publicly.
        /// </summary>
        internal float MaxInternal { get; set; }
        internal float MinInternal { get; set; }
        internal float AvgInternal { get; set; }

        internal Point HotSpotInternal { get; set; }
        internal Point ColdSpotInternal { get; set; }
        internal float MeasuredValueInternal { get; set; }

        public Marker(string name, LocalThermalParams thermalParams)
        {
            Name = name;
            this.ThermalParams = thermalParams;
        }
    }
    public class MarkerRectangle : Marker
    {
        public Rectangle Rectangle { get; set; }
        public MarkerRectangle(string name, LocalThermalParams thermalParams, Rectangle rectangle)
            : base(name, thermalParams)
        {
            Rectangle = rectangle;
        }

        public override MarkerType Type { get { return MarkerType.Rectangle; } }
        public float Max { get { return MaxInternal; } }
        public float Min { get { return MinInternal; } }
        public float Avg { get { return AvgInternal; } }
        public Point HotSpot { get { return HotSpotInternal; } }
        public Point ColdSpot { get { return ColdSpotInternal; } }
        /// <summary>
        /// Area reads the generic MeasuredValueInternal slot; a rectangle marker reports its
        /// measured value as an area.
        /// </summary>
        public float Area { get { return MeasuredValueInternal; } }
    }

    public class MarkerSpot : Marker
    {
        public Point Point { get; set; }
        public MarkerSpot(string name, LocalThermalParams thermalParams, Point point)
            : base(name, thermalParams)
        {
            Point = point;
        }

        public override MarkerType Type { get { return MarkerType.Spot; } }
    }

    public class Palette
    {
        private PaletteFile _PaletteData;
        /// <summary>
        /// Two cache slots: index 0 holds the bar drawn from the file colours, and index 1 holds
        /// the bar drawn from Colors for isotherm use.
        /// </summary>
        private Image[] _Images;

        private int _Width;
        private int _Height;

        private bool _InvertedPalette;       // Local copy of InvertedPalette
        private float _ScaleMax;             // Local copy of ScaleMax
        private float _ScaleMin;             // Local copy of ScaleMin

        private string _Name;
        private int _NoOfColors;
        private Color[] _Colors;
        private Color _Maker;

        public static readonly Color IsothermItem1Color = Color.Red;
        public static readonly Color IsothermItem2Color = Color.Green;
        public static readonly Color IsothermItem3Color = Color.Blue;

        /// <summary>
        /// Resets every field to a known default before a constructor fills it in. It sets ScaleMax
        /// and ScaleMin to 283.15 and 273.15, and leaves both image slots empty.
        /// </summary>
        private void Init()
        {
            PaletteData = null;

            Images = new Image[2];

            Width = 0;
            Height = 0;

            InvertedPalette = false;

            ScaleMax = 283.15f;
            ScaleMin = 273.15f;

            Name = string.Empty;
            NoOfColors = 0;
            Colors = null;
            Maker = Color.Empty;
        }

        internal Palette(string fileName)
        {
            Init();
            // Load palette from file
            PaletteData = new PaletteFile(fileName);
            Name = PaletteData.Name;
            NoOfColors = PaletteData.NoOfColors;
            // Clone gives this palette its own array of Color values, so later inversion never
            // touches the colours held by PaletteData.
            Colors = PaletteData.Colors.Clone() as Color[];
            Maker = PaletteData.Maker;
        }

        internal Palette(Stream stream)
        {
            Init();
            // Load palette from stream
            PaletteData = new PaletteFile(stream);
            Name = PaletteData.Name;
            NoOfColors = PaletteData.NoOfColors;
            Colors = PaletteData.Colors.Clone() as Color[];
            Maker = PaletteData.Maker;
        }

        /// <summary>
        /// Shares rhs's PaletteData and copies its inversion and scale. With deepCopy, Colors is
        /// rebuilt from the file colours, reversed if inverted. Without it, the rhs.Colors array
        /// reference itself is shared. The image cache always starts empty.
        /// </summary>
        internal Palette(Palette rhs, bool deepCopy)
        {
            Init();
            PaletteData = rhs.PaletteData;

            InvertedPalette = rhs.InvertedPalette;
            ScaleMax = rhs.ScaleMax;
            ScaleMin = rhs.ScaleMin;

            Name = PaletteData.Name;
            NoOfColors = PaletteData.NoOfColors;

            if (deepCopy)
            {
                Colors = new Color[NoOfColors];

                if (InvertedPalette)
                {
                    // Reverses the order: with 4 colours, Colors[0] gets file colour 3 and
                    // Colors[3] gets file colour 0.
                    for (int i = 0; i < NoOfColors; ++i)
                        Colors[i] = PaletteData.Colors[NoOfColors - i - 1];
                }
                else
                {
                    for (int i = 0; i < NoOfColors; ++i)
                        Colors[i] = PaletteData.Colors[i];
                }
            }
            else
            {
                Colors = rhs.Colors;
            }
            Maker = PaletteData.Maker;
        }

        /// <summary>
        /// Unlike the copy constructor, this one applies a new inversion flag and scale range, and
        /// always builds a fresh Colors array from the file colours.
        /// </summary>
        internal Palette(Palette rhs, bool invertedPalette, float scaleMax, float scaleMin)
        {
            Init();
            PaletteData = rhs.PaletteData;

            InvertedPalette = invertedPalette;
            ScaleMax = scaleMax;
            ScaleMin = scaleMin;

            Name = PaletteData.Name;
            NoOfColors = PaletteData.NoOfColors;
            Colors = new Color[NoOfColors];

            if (invertedPalette)
            {
                for (int i = 0; i < NoOfColors; ++i)
                    Colors[i] = PaletteData.Colors[NoOfColors - i - 1];
            }
            else
            {
                for (int i = 0; i < NoOfColors; ++i)
                    Colors[i] = PaletteData.Colors[i];
            }
            Maker = PaletteData.Maker;
        }

        private PaletteFile PaletteData
        {
            get { return _PaletteData; }
            set { _PaletteData = value; }
        }

        public string Name
        {
            get { return _Name; }
            private set { _Name = value; }
        }

        public int NoOfColors
        {
            get { return _NoOfColors; }
            private set { _NoOfColors = value; }
        }

        public Color[] Colors
        {
            get { return _Colors; }
            private set { _Colors = value; }
        }

        public Color Maker
        {
            get { return _Maker; }
            private set { _Maker = value; }
        }


        private Image[] Images
        {
            get { return _Images; }
            set { _Images = value; }
        }

        private int Width
        {
            get { return _Width; }
            set { _Width = value; }
        }

        private int Height
        {
            get { return _Height; }
            set { _Height = value; }
        }

        internal bool InvertedPalette
        {
            get { return _InvertedPalette; }
            set { _InvertedPalette = value; }
        }

        internal float ScaleMax
        {
            get { return _ScaleMax; }
            set { _ScaleMax = value; }
        }

        internal float ScaleMin
        {
            get { return _ScaleMin; }
            set { _ScaleMin = value; }
        }
        /// <summary>
        /// Returns null for a non-positive size. Otherwise each colour gets an equal band of rows.
        /// For example, height 600 with 256 colours gives 2 rows per colour, and the height is
        /// trimmed to 512. When a bar for the chosen slot already exists at that size, the cached
        /// Image is returned, and the caller must not dispose it.
        /// </summary>
        public unsafe Image ToImage(int width, int height, bool useIsotherm)
        {
            if (width <= 0 || height <= 0)
                return null;

            int noOfColors = NoOfColors;
            int colorHeight = height / noOfColors;
            // When there are more colours than pixels of height, each colour still gets one row,
            // so the bar grows taller than requested.
            if (colorHeight == 0)
                colorHeight = 1;

            height = colorHeight * noOfColors;

            int index = 0;

            if (useIsotherm)
                index = 1;

            // Width and Height record the size of the last bar rendered, whichever slot it went
            // into.
            if (Images[index] != null && Width == width && Height == height)
                return Images[index];

            // The stale bitmap for this slot is disposed before it is replaced, so its GDI+
            // resources are released.
            if (Images[index] != null)
                Images[index].Dispose();

            Images[index] = null;

            Bitmap bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Imaging.BitmapData bmpData
                = bmp.LockBits(new Rectangle(0, 0, width, height),
                               System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            // Stride may include padding at the end of each row. With width 10, 30 bytes are
            // pixels and the rest of the stride is skipped per row.
            int offset = bmpData.Stride - width * 3;
            Color[] cols = PaletteData.Colors;

            // The plain bar always uses the file's colours in file order. The isotherm bar uses
            // Colors, which follows this palette's inversion.
            if (useIsotherm)
                cols = Colors;

            byte* ptr = (byte*)bmpData.Scan0;
            for (int i = 0; i < noOfColors; ++i)
            {
                for (int j = 0; j < colorHeight; ++j)
                {
                    for (int k = 0; k < width; ++k)
                    {
                        // Format24bppRgb stores bytes in blue, green, red order. Indexing from the
                        // end puts the last colour in the top band, so the bar reads high values
                        // at the top.
                        ptr[0] = cols[noOfColors - 1 - i].B;
                        ptr[1] = cols[noOfColors - 1 - i].G;
                        ptr[2] = cols[noOfColors - 1 - i].R;
                        ptr += 3;
                    }
                    ptr += offset;
                }
            }

            // UnlockBits must run before the bitmap is cached or drawn, because it commits the
            // pixels written through the pointer.
            bmp.UnlockBits(bmpData);

            Width = width;
            Height = height;
            Images[index] = bmp;

            return Images[index];
        }
    }
    #endregion
}
