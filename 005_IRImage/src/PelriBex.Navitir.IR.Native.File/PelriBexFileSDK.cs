/*
 * Wraps a native thermal-image file library behind IFileSDK. Open obtains a native handle that
 * every other instance method needs, and Close or a later Open releases it. Native calls return 0
 * on success, and each method turns that into a bool, a model object, or a fallback such as null,
 * an empty array or a DEFAULT instance. Variable-size data (cover and visual images, marker names,
 * marker points) is read in two native calls: the first reports the size, then unmanaged memory is
 * allocated, filled by the second call, copied into managed objects and freed. Marker names cross
 * the boundary as fixed 32-byte, zero-padded UTF-8 buffers.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Security;
using PelriBex.Navitir.IR.Native.File.Model;

namespace PelriBex.Navitir.IR.Native.File
{
    #region SDK
    /// <summary>
    /// Holds one open file handle at a time, so an instance can work with only one file at a time.
    /// </summary>
    internal class PelriBexFileSDK : IFileSDK
    {
        /// <summary>
        /// Byte flags for the marker's localParams field; reads treat only the value 1 as true.
        /// </summary>
        protected const byte TRUE = 1;
        protected const byte FALSE = 0;

        /// <summary>
        /// Native file handle. IntPtr.Zero means no file is open, and every public method except
        /// CheckFile checks for it first and returns its fallback.
        /// </summary>
        protected IntPtr HImage { get; set; }
        private bool IsValid { get { return HImage != IntPtr.Zero; } }
        /// <summary>
        /// Set only when Open succeeds, and never cleared, so it keeps the last opened name even
        /// after Close or a failed Open.
        /// </summary>
        private string fileName;

        /// <summary>
        /// Releases any handle already held before opening the new file, so a failed Open still
        /// leaves the instance with no file open.
        /// </summary>
        public bool Open(string fileName)
        {
            if (HImage != IntPtr.Zero)
            {
                PelriBexFileApi.ir_file_close(HImage);
                HImage = IntPtr.Zero;
            }
            IntPtr hImage = IntPtr.Zero;
            // The handle and name are stored only on success; on failure HImage stays IntPtr.Zero
            // from the close above.
            if (PelriBexFileApi.ir_file_open(fileName, ref hImage) == 0)
            {
                this.fileName = fileName;
                this.HImage = hImage;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Inspects a file by path through the native API without opening it or touching HImage, so
        /// it works whether or not a file is open.
        /// </summary>
        public bool CheckFile(string fileName)
        {
            int type = 0;
            if (PelriBexFileApi.ir_file_peek_file_type(fileName, ref type) == 0)
            {
                // A successful peek that reports type 0 or 2 still makes the file count as
                // unsupported.
                if (type == 0 || type == 2)
                    return false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Writes the open file back through the native save call. It returns false both when no
        /// file is open and when the native call fails.
        /// </summary>
        public bool Save()
        {
            if (HImage == IntPtr.Zero)
                return false;
            if (PelriBexFileApi.ir_file_save_fjpg(HImage) != 0)
                return false;
            return true;
        }
        /// <summary>
        /// Saves the open file under another path. HImage and the stored fileName stay unchanged.
        /// </summary>
        public bool SaveAs(string fileName)
        {
            if (HImage == IntPtr.Zero)
                return false;
            if (PelriBexFileApi.ir_file_save_as(HImage, fileName) != 0)
                return false;
            return true;
        }
        /// <summary>
        /// Calling this twice is harmless because the handle is zeroed after the first close.
        /// </summary>
        public void Close()
        {
            if (HImage == IntPtr.Zero)
                return;
            PelriBexFileApi.ir_file_close(HImage);
            HImage = IntPtr.Zero;
        }
        /// <summary>
        /// Builds a 24-bit RGB bitmap the size of the thermal frame and lets the native call write
        /// pixels straight into its locked memory. Any exception, such as a 0×0 size from
        /// GetThermalSize, gives null.
        /// </summary>
        public Bitmap GetThermalImage()
        {
            if (HImage == IntPtr.Zero)
                return null;

            try
            {
                Size thermalSize = GetThermalSize();
                int w = thermalSize.Width;
                int h = thermalSize.Height;

                Bitmap thermalImage = new Bitmap(w, h, PixelFormat.Format24bppRgb);
                BitmapData bitmapData = thermalImage.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);

                PelriBexFileApi.ir_file_image imageData = new PelriBexFileApi.ir_file_image();
                // GDI+ pads each row to a multiple of 4 bytes, so offset is the padding the native
                // writer skips after each row. For example, w = 5 gives 15 pixel bytes, a stride
                // of 16 and an offset of 1.
                imageData.offset = bitmapData.Stride - 3 * w;
                imageData.data = bitmapData.Scan0;

                // The native return code is not checked here. The bitmap is returned with whatever
                // the call wrote.
                PelriBexFileApi.ir_file_get_thermal_image(HImage, ref imageData);

                // The bits must be unlocked before the bitmap is returned, or the pixels written
                // through Scan0 would not be committed.
                thermalImage.UnlockBits(bitmapData);

                return thermalImage;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Uses two calls. The first, with a null buffer, only reports the encoded image length.
        /// The second fills a buffer of that length, and the bytes are decoded by GDI+ as an image
        /// stream.
        /// </summary>
        public Bitmap GetCoverImage()
        {
            if (HImage == IntPtr.Zero)
                return null;

            PelriBexFileApi.ir_file_buffer buffer;
            buffer.buffer = IntPtr.Zero;
            buffer.length = 0;

            // A length of 0 after this probe means there is no cover image, so the method returns
            // null without allocating.
            PelriBexFileApi.ir_file_get_cover_image(HImage, ref buffer);

            if (buffer.length != 0)
            {
                try
                {
                    // The length from the probe is reused as both the allocation size and the size
                    // the second call may fill.
                    buffer.buffer = Marshal.AllocHGlobal(buffer.length);
                    PelriBexFileApi.ir_file_get_cover_image(HImage, ref buffer);

                    byte[] bytBLOB = new byte[buffer.length];
                    Marshal.Copy(buffer.buffer, bytBLOB, 0, buffer.length);

                    // The MemoryStream stays referenced by the Bitmap, as GDI+ needs for
                    // stream-backed images. The unmanaged copy can still be freed because the
                    // bytes already live in bytBLOB.
                    return new Bitmap(new MemoryStream(bytBLOB));
                }
                catch (Exception)
                {
                    return null;
                }
                finally
                {
                    // Runs on success, on a decode exception and on return alike, so the unmanaged
                    // buffer from AllocHGlobal is freed on every path.
                    Marshal.FreeHGlobal(buffer.buffer);
                }
            }
            return null;
        }
        /// <summary>
        /// Same probe, allocate, fill and decode sequence as GetCoverImage, but for the visual
        /// image stored in the file.
        /// </summary>
        public Bitmap GetVisualImage()
        {
            if (HImage == IntPtr.Zero)
                return null;

            PelriBexFileApi.ir_file_buffer buffer;
            buffer.buffer = IntPtr.Zero;
            buffer.length = 0;

            PelriBexFileApi.ir_file_get_visual_image(HImage, ref buffer);

            if (buffer.length != 0)
            {
                try
                {
                    buffer.buffer = Marshal.AllocHGlobal(buffer.length);
                    PelriBexFileApi.ir_file_get_visual_image(HImage, ref buffer);

                    byte[] bytBLOB = new byte[buffer.length];
                    Marshal.Copy(buffer.buffer, bytBLOB, 0, buffer.length);

                    return new Bitmap(new MemoryStream(bytBLOB));
                }
                catch (Exception)
                {
                    return null;
                }
                finally
                {
                    Marshal.FreeHGlobal(buffer.buffer);
                }
            }
            return null;
        }
        /// <summary>
        /// Produces a 1×256 strip of the color palette, one pixel per row, filled natively like the
        /// thermal image.
        /// </summary>
        public Bitmap GetPaletteImage()
        {
            if (HImage == IntPtr.Zero)
                return null;

            try
            {
                int w = 1;
                int h = 256;

                Bitmap paletteImage = new Bitmap(w, h, PixelFormat.Format24bppRgb);
                BitmapData bitmapData = paletteImage.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);

                PelriBexFileApi.ir_file_image imageData = new PelriBexFileApi.ir_file_image();
                // With w = 1 each row holds 3 bytes while the stride is 4, so the native writer
                // skips 1 byte per row.
                imageData.offset = bitmapData.Stride - 3 * w;
                imageData.data = bitmapData.Scan0;

                PelriBexFileApi.ir_file_get_palette_image(HImage, ref imageData);

                paletteImage.UnlockBits(bitmapData);

                return paletteImage;

            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns 0×0 when no file is open or the native call fails, so callers can't tell those
        /// cases from a real empty size.
        /// </summary>
        public Size GetThermalSize()
        {
            if (HImage == IntPtr.Zero)
                return new Size(0, 0);
            PelriBexFileApi.ir_file_size size;
            size.width = 0;
            size.height = 0;
            if (PelriBexFileApi.ir_file_get_thermal_size(HImage, ref size) == 0)
                return new Size((int)size.width, (int)size.height);
            return new Size(0, 0);
        }
        /// <summary>
        /// Converts the native view settings into ViewInfo. Type codes 1 to 4 map to Thermal,
        /// PicInPic, Blend and Fusion.
        /// </summary>
        public ViewInfo GetViewInfo()
        {
            if (HImage == IntPtr.Zero)
                return ViewInfo.DEFAULT;
            PelriBexFileApi.ir_file_view_info viewInfo = new PelriBexFileApi.ir_file_view_info();
            if (PelriBexFileApi.ir_file_get_view_info(HImage, ref viewInfo) == 0)
            {
                ViewInfo vi = new ViewInfo();
                switch (viewInfo.type)
                {
                    // Unknown type codes fall through to Thermal instead of failing.
                    default:
                    case 1:
                        vi.Type = ViewType.Thermal;
                        break;
                    case 2:
                        vi.Type = ViewType.PicInPic;
                        break;
                    case 3:
                        vi.Type = ViewType.Blend;
                        break;
                    case 4:
                        vi.Type = ViewType.Fusion;
                        break;
                }
                vi.Max = viewInfo.max;
                vi.Min = viewInfo.min;
                vi.Alpha = viewInfo.alpha;
                var viewinfo_area = viewInfo.area;
                vi.Area = new RectangleF(viewinfo_area.x, viewinfo_area.y, viewinfo_area.width, viewinfo_area.height);

                return vi;
            }
            return ViewInfo.DEFAULT;
        }
        /// <summary>
        /// Converts the native gain settings. Mode codes 1, 2 and 3 map to Fixed, Auto and Touch.
        /// </summary>
        public Gain GetGain()
        {
            if (HImage == IntPtr.Zero)
                return Gain.DEFAULT;
            PelriBexFileApi.ir_file_gain gain = new PelriBexFileApi.ir_file_gain();
            if (PelriBexFileApi.ir_file_get_gain(HImage, ref gain) == 0)
            {
                Gain g = new Gain();
                switch (gain.mode)
                {
                    case 1:
                        g.Mode = GainMode.Fixed;
                        break;
                    // Any mode code other than 1 or 3 is reported as Auto.
                    default:
                    case 2:
                        g.Mode = GainMode.Auto;
                        break;
                    case 3:
                        g.Mode = GainMode.Touch;
                        break;
                }
                g.Max = gain.max;
                g.Min = gain.min;
                // Only the value 1 counts as a fixed span; every other byte value reads as false.
                g.FixedSpan = gain.fixedSpan == 1 ? true : false;
                g.Span = gain.span;

                return g;
            }
            return Gain.DEFAULT;
        }
        /// <summary>
        /// The reverse of GetViewInfo: enum values become codes 1 to 4, and the float rectangle is
        /// copied field by field into the native struct.
        /// </summary>
        public bool SetViewInfo(ViewInfo value)
        {
            if (HImage == IntPtr.Zero)
                return false;
            PelriBexFileApi.ir_file_view_info viewInfo = new PelriBexFileApi.ir_file_view_info();

            switch (value.Type)
            {
                // An unrecognized ViewType is written as code 1, mirroring the read side.
                default:
                case ViewType.Thermal:
                    viewInfo.type = 1;
                    break;
                case ViewType.PicInPic:
                    viewInfo.type = 2;
                    break;
                case ViewType.Blend:
                    viewInfo.type = 3;
                    break;
                case ViewType.Fusion:
                    viewInfo.type = 4;
                    break;
            }
            viewInfo.max = value.Max;
            viewInfo.min = value.Min;
            viewInfo.alpha = value.Alpha;
            var value_area = value.Area;
            viewInfo.area = new PelriBexFileApi.ir_file_rectangle_f()
            {
                x = value_area.X,
                y = value_area.Y,
                width = value_area.Width,
                height = value_area.Height
            };

            if (PelriBexFileApi.ir_file_set_view_info(HImage, ref viewInfo) != 0)
                return false;

            return true;
        }


        /// <summary>
        /// Two calls are made. The first reports how many markers exist. The second fills count ×
        /// 32 bytes, one zero-padded UTF-8 name per slot.
        /// </summary>
        public string[] GetMarkerNames()
        {
            if (HImage == IntPtr.Zero)
                return new string[0];

            PelriBexFileApi.ir_file_marker_names names;
            names.count = 0;
            names.names = IntPtr.Zero;

            if (PelriBexFileApi.ir_file_get_marker_names(HImage, ref names) == 0)
            {

                try
                {
                    // For example, 3 markers give a 96-byte buffer, with the second name in bytes
                    // 32 to 63.
                    int COUNT = names.count * 32;//32 bytes for each name
                    names.names = Marshal.AllocHGlobal(COUNT);

                    if (PelriBexFileApi.ir_file_get_marker_names(HImage, ref names) == 0)
                    {
                        byte[] bytBLOB = new byte[COUNT];
                        Marshal.Copy(names.names, bytBLOB, 0, COUNT);

                        string[] strNames = new string[names.count];
                        for (int nameIndex = 0; nameIndex < names.count; ++nameIndex)
                            strNames[nameIndex] = BytesToString(bytBLOB, nameIndex * 32, 32, Encoding.UTF8);

                        return strNames;
                    }
                    return new string[0];
                }
                finally
                {
                    // Frees the names buffer whether the second call succeeds or not.
                    Marshal.FreeHGlobal(names.names);
                }
            }
            return new string[0];
        }

        /// <summary>
        /// Looks a marker up by name. The first call reports pointCount and the second fills that
        /// many points. Only marker types 1 (spot, one point) and 3 (rectangle, two points) are
        /// built; any other type returns null.
        /// </summary>
        public Marker GetMarker(string name)
        {
            if (HImage == IntPtr.Zero)
                return null;

            PelriBexFileApi.ir_file_marker marker = new PelriBexFileApi.ir_file_marker();
            marker.points = IntPtr.Zero;
            // The lookup key travels in the struct itself as a 32-byte zero-padded buffer.
            marker.name = StringToBytes(name, 32, Encoding.UTF8); //copy the 32 bytes name

            if (PelriBexFileApi.ir_file_get_marker(HImage, ref marker) == 0)
            {
                try
                {
                    int STRUCT_POINT_SIZE = 0;
                    unsafe { STRUCT_POINT_SIZE = sizeof(PelriBexFileApi.ir_file_point); }

                    // The buffer is sized from the pointCount that the first call reported, and
                    // the second call is given that size to fill.
                    marker.points = Marshal.AllocHGlobal(marker.pointCount * STRUCT_POINT_SIZE);

                    if (PelriBexFileApi.ir_file_get_marker(HImage, ref marker) == 0)
                    {
                        LocalThermalParams localThermalParams = new LocalThermalParams();
                        localThermalParams.LocalParams = marker.localParams == (byte)1;
                        localThermalParams.Emissivity = marker.emissivity;
                        localThermalParams.Distance = marker.distance;
                        localThermalParams.ReflTemp = marker.reflTemp;

                        Marker retMarker;
                        PelriBexFileApi.ir_file_point tempPoint;
                        switch (marker.type)
                        {
                            // Returning here still runs the finally block, so the points buffer is
                            // freed.
                            default:
                                return null;
                            case 1:
                                tempPoint = (PelriBexFileApi.ir_file_point)Marshal.PtrToStructure(marker.points, typeof(PelriBexFileApi.ir_file_point));

                                var point = new Point((int)tempPoint.x, (int)tempPoint.y);//Spot (Point)

                                retMarker = new MarkerSpot(BytesToString(marker.name, Encoding.UTF8), localThermalParams, point);
                                break;
                            case 3:
                                Rectangle rect = new Rectangle();

                                tempPoint = (PelriBexFileApi.ir_file_point)Marshal.PtrToStructure(marker.points, typeof(PelriBexFileApi.ir_file_point));

                                Point point1 = new Point((int)tempPoint.x, (int)tempPoint.y);//Rectangle (Point1)
                                tempPoint = (PelriBexFileApi.ir_file_point)Marshal.PtrToStructure(marker.points + STRUCT_POINT_SIZE, typeof(PelriBexFileApi.ir_file_point));

                                Point point2 = new Point((int)tempPoint.x, (int)tempPoint.y);//Rectangle (Point2)

                                // Turns two corner points in either order into a normalized
                                // rectangle. For example, (30,20) and (10,40) give location
                                // (10,20) and size 20×20.
                                rect.Location = new Point(point1.X <= point2.X ? point1.X : point2.X, point1.Y <= point2.Y ? point1.Y : point2.Y);
                                rect.Size = new Size(Math.Abs(point1.X - point2.X), Math.Abs(point1.Y - point2.Y));

                                retMarker = new MarkerRectangle(BytesToString(marker.name, Encoding.UTF8), localThermalParams, rect);
                                break;
                        }
                        // Index 0 of tempValues is the maximum, 1 the minimum and 2 the average.
                        // Index 0 of tempSpots is the hot spot and 1 the cold spot; SetMarker
                        // reads them the same way.
                        float temp = marker.tempValues[0];
                        retMarker.MaxInternal = temp;

                        temp = marker.tempValues[1];
                        retMarker.MinInternal = temp;

                        temp = marker.tempValues[2];
                        retMarker.AvgInternal = temp;
                        var temp1 = marker.tempSpots[0];
                        retMarker.HotSpotInternal = new Point((int)temp1.x, (int)temp1.y);

                        var temp2 = marker.tempSpots[1];
                        retMarker.ColdSpotInternal = new Point((int)temp2.x, (int)temp2.y);

                        retMarker.MeasuredValueInternal = marker.measuredValue;
                        return retMarker;
                    }
                    return null;

                }
                finally
                {
                    Marshal.FreeHGlobal(marker.points);
                }
            }
            return null;
        }
        /// <summary>
        /// Writes a spot as one point or a rectangle as its top-left and bottom-right corners, then
        /// copies the measurements the native call returns into the same Marker object.
        /// </summary>
        public bool SetMarker(Marker marker)
        {
            if (HImage == IntPtr.Zero)
                return false;
            PelriBexFileApi.ir_file_marker markerTemp = new PelriBexFileApi.ir_file_marker();
            markerTemp.name = StringToBytes(marker.Name, 32, Encoding.UTF8); //copy the 32 bytes name

            LocalThermalParams local = marker.ThermalParams;
            // Converts the bool into the byte flag that GetMarker reads back with == 1.
            markerTemp.localParams = local.LocalParams ? TRUE : FALSE;
            markerTemp.emissivity = local.Emissivity;
            markerTemp.reflTemp = local.ReflTemp;
            markerTemp.distance = local.Distance;
            try
            {
                int STRUCT_POINT_SIZE = 0;
                unsafe { STRUCT_POINT_SIZE = sizeof(PelriBexFileApi.ir_file_point); }

                PelriBexFileApi.ir_file_point structPoint;

                // A marker that is neither Spot nor Rectangle is sent with type 0, no points and a
                // zero points pointer.
                if (marker.Type == MarkerType.Spot)
                {
                    markerTemp.type = 1;
                    MarkerSpot mSpot = marker as MarkerSpot;
                    markerTemp.pointCount = 1;
                    markerTemp.points = Marshal.AllocHGlobal(markerTemp.pointCount * STRUCT_POINT_SIZE);

                    structPoint.x = (short)mSpot.Point.X;
                    structPoint.y = (short)mSpot.Point.Y;

                    Marshal.StructureToPtr(structPoint, markerTemp.points, false);
                }
                else if (marker.Type == MarkerType.Rectangle)
                {
                    markerTemp.type = 3;
                    MarkerRectangle mRect = marker as MarkerRectangle;
                    markerTemp.pointCount = 2;
                    markerTemp.points = Marshal.AllocHGlobal(markerTemp.pointCount * STRUCT_POINT_SIZE);

                    structPoint.x = (short)mRect.Rectangle.X;
                    structPoint.y = (short)mRect.Rectangle.Y;

                    Marshal.StructureToPtr(structPoint, markerTemp.points, false);

                    // Right and Bottom are X+Width and Y+Height, so X=10, Y=20, Width=20,
                    // Height=20 sends (30,40) as the second point. GetMarker rebuilds the same
                    // rectangle from it.
                    structPoint.x = (short)mRect.Rectangle.Right;
                    structPoint.y = (short)mRect.Rectangle.Bottom;

                    Marshal.StructureToPtr(structPoint, markerTemp.points + STRUCT_POINT_SIZE, false);
                }

                // Measurements are copied back only on success. On failure the marker keeps its
                // previous values.
                if (PelriBexFileApi.ir_file_set_marker(HImage, ref markerTemp) == 0)
                {
                    float temp = markerTemp.tempValues[0];
                    marker.MaxInternal = temp;

                    temp = markerTemp.tempValues[1];
                    marker.MinInternal = temp;

                    temp = markerTemp.tempValues[2];
                    marker.AvgInternal = temp;

                    var temp1 = markerTemp.tempSpots[0];
                    marker.HotSpotInternal = new Point((int)temp1.x, (int)temp1.y);

                    var temp2 = markerTemp.tempSpots[1];
                    marker.ColdSpotInternal = new Point((int)temp2.x, (int)temp2.y);

                    marker.MeasuredValueInternal = markerTemp.measuredValue;
                    return true;
                }
                return false;

            }
            finally
            {
                // Frees the points buffer allocated in either branch, including when the set call
                // fails.
                Marshal.FreeHGlobal(markerTemp.points);
            }
        }

        /// <summary>
        /// The name is cut or zero-padded to the same 32-byte layout used for lookup in GetMarker.
        /// </summary>
        public bool RemoveMarker(string name)
        {
            if (HImage == IntPtr.Zero)
                return false;
            byte[] MarkerNameBytes = StringToBytes(name, 32, Encoding.UTF8); //copy the 32 bytes name

            if (PelriBexFileApi.ir_file_remove_marker(HImage, MarkerNameBytes) == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Both names are converted to 32-byte buffers, so a new name longer than 32 encoded bytes
        /// is stored cut at 32 bytes.
        /// </summary>
        public bool RenameMarker(string fromName, string toName)
        {
            if (HImage == IntPtr.Zero)
                return false;
            byte[] fromBytes = StringToBytes(fromName, 32, Encoding.UTF8); //copy the 32 bytes name
            byte[] toBytes = StringToBytes(toName, 32, Encoding.UTF8); //copy the 32 bytes name

            if (PelriBexFileApi.ir_file_rename_marker(HImage, fromBytes, toBytes) == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Copies the file-wide thermal parameters into a ThermalParams object, or returns
        /// ThermalParams.DEFAULT when no file is open or the call fails.
        /// </summary>
        public ThermalParams GetThermalParams()
        {
            if (HImage == IntPtr.Zero)
                return ThermalParams.DEFAULT;

            PelriBexFileApi.ir_file_thermal_params thermalParams = new PelriBexFileApi.ir_file_thermal_params();

            if (PelriBexFileApi.ir_file_get_thermal_params(HImage, ref thermalParams) == 0)
            {
                return new ThermalParams()
                {
                    ReflTemp = thermalParams.reflTemp,
                    AtmTemp = thermalParams.atmTemp,
                    Distance = thermalParams.distance,
                    RelHumidity = thermalParams.relHumidity,
                    Emissivity = thermalParams.emissivity,
                    ExtOptTemp = thermalParams.extOptTemp,
                    ExtOptTrans = thermalParams.extOptTrans
                };
            }
            return ThermalParams.DEFAULT;
        }

        #region Helper Functions

        /// <summary>
        /// Decodes a C-style string. Only the bytes before the first zero are decoded, and the
        /// whole array is used when it has no zero.
        /// </summary>
        private static string BytesToString(byte[] input, Encoding encode)
        {
            if (input == null)
            {
                return string.Empty;
            }

            int amountOfBytes = 0;
            for (int i = 0; i < input.Length; ++i)
            {
                // Stopping here drops the zero padding that fills the rest of fixed-size name
                // fields.
                if (input[i] == 0)//found the end of a null terminated string
                    break;
                ++amountOfBytes;
            }
            return encode.GetString(input, 0, amountOfBytes);
        }
        /// <summary>
        /// Decodes one zero-terminated slot inside a larger buffer, reading at most length bytes
        /// starting at startIndex.
        /// </summary>
        private static string BytesToString(byte[] input, int startIndex, int length, Encoding encode)
        {
            if (input == null)
            {
                return string.Empty;
            }

            int amountOfBytes = 0;
            // The loop stops at the end of the array, the end of the slot or the first zero byte,
            // whichever comes first, so a full slot with no zero byte still stays within its own
            // 32 bytes.
            for (int i = startIndex; i < input.Length && i < startIndex + length; ++i)
            {
                if (input[i] == 0)//found the end of a null terminated string
                    break;
                ++amountOfBytes;
            }
            return encode.GetString(input, startIndex, amountOfBytes);
        }

        /// <summary>
        /// Converts a string contents to bit representation - Copies to a new array
        /// </summary>
        /// <param name="input">String to be copied to bit representation</param>
        /// <param name="encode">Encoding for the string</param>
        private static byte[] StringToBytes(string input, Encoding encode)
        {
            // Unlike the fixed-length overload, this adds no terminator or padding, and a null
            // input is not handled.
            return encode.GetBytes(input);
        }
        /// <summary>
        /// Allocates a string of a maximum amount of bytes - Copies to a new array
        /// </summary>
        /// <param name="length">Maximum size of byte array</param>
        /// <param name="encode">Encoding for the string</param>
        private static byte[] StringToBytes(string input, int length, Encoding encode)
        {
            // The array starts all zero, so any space after the encoded text becomes the zero
            // terminator and padding.
            byte[] retVal = new byte[length];

            if (input != null)
            {
                var bytes = encode.GetBytes(input);
                // Copies at most length bytes. For example, "Sp1" fills 3 bytes and leaves 29
                // zeros, while a name of 32 or more encoded bytes fills every byte and has no zero
                // left.
                for (int strInd = 0; strInd < retVal.Length && strInd < bytes.Length; ++strInd)
                {
                    retVal[strInd] = bytes[strInd];
                }
            }
            return retVal;
        }
        #endregion

        /// <summary>
        /// Returns the path from the last successful Open, or null if Open has never succeeded.
        /// </summary>
        public string GetFileName() => fileName;
    }
    #endregion
}
