/*
 * Exercises the thermal-image file adapter and the template matcher end to end. MakeIRFile writes
 * a 64×48 temperature frame, a visible JPEG and one rectangle marker through the file SDK in
 * create mode. The first three tests open that file through the adapter from Adapter() and check
 * size, temperature range, markers, saving back and palette rendering in each view mode. The last
 * test builds a template from a synthetic scene with ModelingService and looks for it in a shifted
 * copy and in a blank image. Each test makes its own temp file, so the only state they share is
 * the container that Adapter() installs globally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PelriBex.Dependency;
using PelriBex.Dependency.Autofac;
using PelriBex.Navitir.IR.File.Adapter;
using PelriBex.Navitir.IR.File.Model;
using PelriBex.Navitir.IR.Native.File.FJPG;
using PelriBex.Navitir.ObjMatcher.Model;
using PelriBex.Navitir.ObjMatcher.Native;
using PelriBex.Navitir.ObjMatcher.Service;
using PelriBex.Utils;
using PelriBex.Utils.IR;
using Xunit;

namespace NaviTiR.Tests
{
    public class IRImageTests
    {
        private const int Width = 64, Height = 48;
        /// <summary>
        /// Hot and Cold are the only pixels outside the gradient that Kelvin gives the rest of the
        /// frame, so they alone set the scale's max and min.
        /// </summary>
        private static readonly Point Hot = new Point(40, 30), Cold = new Point(5, 5);

        /// <summary>The adapter as the program registers it (PelriBex.Navitir.IR.DIManager).</summary>
        private static IIRFileAdapter Adapter()
        {
            // A fresh container is built on each call and installed as the process-wide container
            // before registration, so the adapter resolved here comes from this registration and
            // not from a container left by another test.
            var container = new AutofacContainer();
            DependencyContainer.SetContainer(container);
            PelriBex.Navitir.IR.DIManager.RegsitAdapterImpl();
            return container.Resolve<IIRFileAdapter>();
        }

        /// <summary>
        /// Temperatures are in kelvin. The gradient runs from 290 at (0,0) to 290 + 6.3 + 2.35 =
        /// 298.65 at (63,47), so 350 at Hot and 280 at Cold are the frame's extremes, which the
        /// range and palette asserts rely on.
        /// </summary>
        private static float Kelvin(int x, int y)
        {
            if (x == Hot.X && y == Hot.Y) return 350f;
            if (x == Cold.X && y == Cold.Y) return 280f;
            return 290f + x * 0.1f + y * 0.05f;
        }

        /// <summary>A textured visible scene, shifted by (dx, dy).</summary>
        private static Bitmap Scene(int dx, int dy)
        {
            var bmp = new Bitmap(320, 240);
            // The fixed seed 7 makes every call draw the same gray values in the same order, so
            // Scene(24, -16) is Scene(0, 0) moved and nothing else, which the matcher test needs.
            var random = new Random(7);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Gray);
                // Tiles start 64 pixels outside each edge and run 64 past it, so any shift up to
                // 64 either way still covers the whole 320×240 bitmap with texture. With dx = 24
                // the columns span -40 to 408.
                for (int y = -64; y < 304; y += 8)
                {
                    for (int x = -64; x < 384; x += 8)
                    {
                        int v = random.Next(256);
                        using (var brush = new SolidBrush(Color.FromArgb(v, v, v)))
                        {
                            g.FillRectangle(brush, x + dx, y + dy, 8, 8);
                        }
                    }
                }
            }
            return bmp;
        }

        private static byte[] Jpeg(Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }

        /// <summary>An IR file as the camera writes it, through the file SDK in create mode.</summary>
        private static string MakeIRFile()
        {
            // A new GUID name gives each call its own file in the temp folder.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            var temps = new float[Width * Height];
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    // Row-major layout: pixel (x, y) sits at y*Width + x. For example, Hot (40,30)
                    // is at 30*64 + 40 = 1960.
                    temps[y * Width + x] = Kelvin(x, y);
                }
            }
            var sdk = new LibFJPGSDK();
            Assert.True(sdk.Open(path, (int)PelriBex.Navitir.IR.Native.File.FJPG.FileMode.Create));
            sdk.SetWidth(Width);
            sdk.SetHeight(Height);
            sdk.SetTempFrame(temps);
            // The unshifted scene is stored as JPEG bytes. It is the visible picture the tests
            // later ask for through GetVisualImage and the DC view mode.
            sdk.SetViewInfo(new ViewInfo
            {
                Zoom = 1,
                Type = ViewType.IR,
                IRViewInfo = new IRViewInfo { Alpha = 100, Width = 1, Height = 1 },
                DCImage = Jpeg(Scene(0, 0))
            });
            // One rectangle marker is given by its corners (30,20) and (50,40). The adapter
            // reports it as Rectangle(30, 20, 20, 20): width 50−30 and height 40−20.
            sdk.SetMarkerInfoList(new[]
            {
                new MarkerInfo
                {
                    Type = MarkerType.Rect, Name = "R1", Emissivity = 0.9f,
                    PointInfoList = new[] { new PointInfo { X = 30, Y = 20 }, new PointInfo { X = 50, Y = 40 } }
                }
            });
            // Save writes the file before Close releases it; the path is returned for the adapter
            // to open.
            sdk.Save();
            sdk.Close();
            return path;
        }

        [Fact]
        public void IRFile_Opened_GivesSizeTemperatureRangeAndMarkers_AndPlainJpegIsRefused()
        {
            IIRFileAdapter adapter = Adapter();
            Assert.True(adapter.Open(MakeIRFile()));

            Assert.Equal(new Size(Width, Height), adapter.GetThermalSize());
            Assert.NotNull(adapter.GetVisualImage());
            PaletteData palette = adapter.GetPalette();
            // With a scale that is not fixed, Max and Min come from the frame itself: 350 K at Hot
            // and 280 K at Cold.
            Assert.False(palette.ScaleInfo.FixedScale);
            Assert.Equal(350f, palette.ScaleInfo.Max, 2);
            Assert.Equal(280f, palette.ScaleInfo.Min, 2);
            // the view shows the range in the user's unit
            var converter = new TemperatureConverter(TemperatureUnit.Celsiur);
            // 350 K − 273.15 = 76.85 °C.
            Assert.Equal(76.85f, converter.KelvinToLocal(palette.ScaleInfo.Max), 2);
            Assert.Equal(30, palette.PaletteImage.Width);

            RetangleMarker marker = Assert.Single(adapter.GetMarkerList());
            Assert.Equal("R1", marker.Name);
            Assert.Equal(0.9f, marker.Emissivity, 3);
            Assert.Equal(new Rectangle(30, 20, 20, 20), marker.Location);
            adapter.Close();

            string plain = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            File.WriteAllBytes(plain, Jpeg(Scene(0, 0)));
            // Open returns false for a JPEG without the thermal data.
            Assert.False(adapter.Open(plain));
        }

        [Fact]
        public void IRFile_ChangedMarkersAndViewMode_AreSavedAndReadBack()
        {
            IIRFileAdapter adapter = Adapter();
            string path = MakeIRFile();
            Assert.True(adapter.Open(path));
            // UpdateMarker replaces R1's emissivity and rectangle, and SaveMarker adds R2.
            // RenameMarker returns false for a name that is not present.
            Assert.True(adapter.UpdateMarker(new RetangleMarker("R1", 0.5f, new Rectangle(1, 2, 10, 12))));
            Assert.True(adapter.SaveMarker(new RetangleMarker("R2", 0f, new Rectangle(3, 4, 5, 6))));
            Assert.True(adapter.RenameMarker("R2", "R3"));
            Assert.False(adapter.RenameMarker("none", "R4"));
            Assert.True(adapter.SetViewModel(IRViewMode.Mix));
            // Changes reach the file only through Save; reopening the same path below reads them
            // back.
            Assert.True(adapter.Save());
            adapter.Close();

            Assert.True(adapter.Open(path));
            List<RetangleMarker> markers = adapter.GetMarkerList();
            Assert.Equal(2, markers.Count);
            RetangleMarker r1 = markers.Find(m => m.Name == "R1");
            Assert.Equal(0.5f, r1.Emissivity, 3);
            Assert.Equal(new Rectangle(1, 2, 10, 12), r1.Location);
            RetangleMarker r3 = markers.Find(m => m.Name == "R3");
            Assert.Equal(0.95f, r3.Emissivity, 3); // a new marker takes the file's emissivity
            Assert.Equal(new Rectangle(3, 4, 5, 6), r3.Location);
            Assert.Equal(IRViewMode.Mix, adapter.GetViewModel());

            // DeleteMarker and ClearMarker act on the open file; after both, the list is empty.
            Assert.True(adapter.DeleteMarker("R1"));
            adapter.ClearMarker();
            Assert.Empty(adapter.GetMarkerList());
            adapter.Close();

            // the bulk-template picture shipped in Template/, which DeviceTemplateBulkLocalController opens a copy of to take targets
            Assert.True(adapter.OpenCopy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template", "Batch_Modules.jpg")));
            Assert.NotNull(adapter.GetImage().IRImage);
            Assert.NotNull(adapter.GetVisualImage());
            // Marker changes are accepted on the copy just as on a file made by MakeIRFile.
            Assert.True(adapter.SaveMarker(new RetangleMarker("R1", 0.95f, new Rectangle(10, 10, 20, 20))));
            adapter.Close();
        }

        [Fact]
        public void IRFile_RendersThroughPalette_InEachViewMode()
        {
            IIRFileAdapter adapter = Adapter();
            Assert.True(adapter.OpenCopy(MakeIRFile()));
            var iron = new PelriBex.Navitir.IR.Native.File.Model.PaletteFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Palettes", "IRON.pal"));

            var ir = (Bitmap)adapter.GetImage().IRImage;
            Assert.Equal(new Size(Width, Height), ir.Size);
            // Hot and Cold carry the scale's max and min, so they take the last and the first of
            // the palette's colors.
            Assert.Equal(iron.Colors[iron.NoOfColors - 1].ToArgb(), ir.GetPixel(Hot.X, Hot.Y).ToArgb());
            Assert.Equal(iron.Colors[0].ToArgb(), ir.GetPixel(Cold.X, Cold.Y).ToArgb());

            Assert.True(adapter.SetViewModel(IRViewMode.DC));
            Assert.Equal(IRViewMode.DC, adapter.GetViewModel());
            var dc = (Bitmap)adapter.GetImage().IRImage;
            // The visible scene is 320×240, yet DC mode returns an image at the thermal size.
            Assert.Equal(new Size(Width, Height), dc.Size);
            Assert.NotEqual(ir.GetPixel(Hot.X, Hot.Y).ToArgb(), dc.GetPixel(Hot.X, Hot.Y).ToArgb());

            Assert.True(adapter.SetViewModel(IRViewMode.Mix));
            Assert.Equal(new Size(Width, Height), adapter.GetImage().IRImage.Size);
            adapter.Close();
        }

        [Fact]
        public void Template_BuiltForTestPoint_IsFoundInShiftedImage_AndNotInAnother()
        {
            string orb = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".orb");
            var target = new TargetModel
            {
                ID = 3, Name = "T1", Area = 400,
                Points = new List<Point> { new Point(100, 80), new Point(140, 120) }
            };
            // Modeling writes the template for target 3, whose box runs from (100,80) to
            // (140,120), to the .orb path.
            new ModelingService().Modeling(new ModeingData(Scene(0, 0), new List<TargetModel> { target }, orb));
            Assert.True(File.Exists(orb));

            Assert.True(ObjMacherSDK.ReadTemplateFile(orb));
            // Scene(24, -16) moves the texture 24 right and 16 up. The found box moves by the same
            // amount: (100+24, 80−16) = (124,64) and (140+24, 120−16) = (164,104).
            ObjMacherSDK.MatchImage(Scene(24, -16));
            var found = Assert.Single(ObjMacherSDK.GetTargetObject());
            Assert.Equal(3, found.TargetID);
            Assert.Equal("T1", found.TargetName);
            Assert.Equal(2, found.Points.Length);
            Assert.Equal(124, found.Points[0].X);
            Assert.Equal(64, found.Points[0].Y);
            Assert.Equal(164, found.Points[1].X);
            Assert.Equal(104, found.Points[1].Y);

            using (var blank = new Bitmap(320, 240))
            {
                ObjMacherSDK.MatchImage(blank);
            }
            // A blank image has nothing to match, and GetTargetObject then gives null rather than
            // an empty list.
            Assert.Null(ObjMacherSDK.GetTargetObject());
        }
    }
}
