/*
 * Wraps one native FJPG file handle held in imagePtr. Open replaces any handle already held, every
 * other call passes that handle to the native library, and Close releases it, so a successful Open
 * must come first. Getters copy native data into managed arrays and structs through unmanaged
 * buffers allocated per call and freed in finally blocks. Setters marshal managed values the same
 * way before the native set call. GetSDKParam combines the file's scale range and palette into a
 * colour bar for rendering.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using PelriBex.Navitir.IR.Native.File.Libvt;

namespace PelriBex.Navitir.IR.Native.File.FJPG
{
    /// <summary>
    /// FJPG文件接口：封装LibFJPGApi，一个实例对应一个打开的文件
    /// </summary>
    public class LibFJPGSDK
    {
        /// <summary>
        /// 温度数据（GetFrame）每个单位为0.1K
        /// </summary>
        private const float FRAME_SCALE = 10f;

        /// <summary>
        /// IR图像指针
        /// </summary>
        private IntPtr imagePtr = IntPtr.Zero;

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="fileName">文件全路径名</param>
        /// <param name="mode">打开模式，见FileMode：1 - 创建，2 - 打开</param>
        /// <returns>成功返回true，否则返回false</returns>
        public bool Open(string fileName, int mode)
        {
            // Any handle from an earlier Open is closed first, so one instance never holds two
            // native files.
            Close();
            int result = 0;
            imagePtr = LibFJPGApi.libfjpg_open(fileName, mode, ref result);
            // Success needs both a zero status code from the library and a non-zero handle.
            return result == 0 && imagePtr != IntPtr.Zero;
        }

        /// <summary>
        /// 关闭文件
        /// </summary>
        public void Close()
        {
            if (imagePtr != IntPtr.Zero)
            {
                LibFJPGApi.libfjpg_close(imagePtr);
                // Resetting to zero makes a second Close a no-op, which lets Open call Close
                // unconditionally.
                imagePtr = IntPtr.Zero;
            }
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        public void Save()
        {
            LibFJPGApi.libfjpg_save(imagePtr);
        }

        /// <summary>
        /// 获取图像宽度
        /// </summary>
        public int GetWidth()
        {
            return LibFJPGApi.libfjpg_get_width(imagePtr);
        }

        /// <summary>
        /// 获取图像高度
        /// </summary>
        public int GetHeight()
        {
            return LibFJPGApi.libfjpg_get_height(imagePtr);
        }

        /// <summary>
        /// 设置图像宽度（创建文件时）
        /// </summary>
        public void SetWidth(int width)
        {
            LibFJPGApi.libfjpg_set_width(imagePtr, width);
        }

        /// <summary>
        /// 设置图像高度（创建文件时）
        /// </summary>
        public void SetHeight(int height)
        {
            LibFJPGApi.libfjpg_set_height(imagePtr, height);
        }

        /// <summary>
        /// 设置温度帧，单位K，长度为宽×高
        /// </summary>
        public void SetTempFrame(float[] tempFrame)
        {
            LibFJPGApi.libfjpg_set_Tempframe(imagePtr, tempFrame);
        }

        /// <summary>
        /// 获取温度数据，每个单位为0.1K
        /// </summary>
        public ushort[] GetFrame()
        {
            // The buffer is sized from the current width and height. For example, 320×240 gives
            // 76,800 samples of 2 bytes each, 153,600 bytes.
            int length = GetWidth() * GetHeight();
            IntPtr ptr = Marshal.AllocHGlobal(length * sizeof(ushort));
            try
            {
                LibFJPGApi.libfjpg_get_frame(imagePtr, ptr);
                // Marshal.Copy has no ushort overload, so the samples are read as short.
                // Buffer.BlockCopy then reinterprets them bit for bit as ushort: a raw 0xB000
                // stays 45056 instead of becoming -20480.
                short[] data = new short[length];
                Marshal.Copy(ptr, data, 0, length);
                ushort[] frame = new ushort[length];
                Buffer.BlockCopy(data, 0, frame, 0, length * sizeof(ushort));
                return frame;
            }
            finally
            {
                // Freed even when the native call or the copies throw.
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// 获取渲染参数：按文件的色盘和标尺生成的色标
        /// </summary>
        public libvt_st_cbar GetSDKParam()
        {
            ScaleModeInfo scale = GetScaleModeInfo();
            PaletteInfo paletteInfo = GetPaletteInfo();
            // An empty or unknown palette name falls back to PaletteManager's default palette.
            Color[] colors = PaletteManager.GetPalette(paletteInfo.PalName).Colors;
            libvt_st_cbar cbar = new libvt_st_cbar();
            // ScaleMin and ScaleMax are multiplied by FRAME_SCALE into the same units as
            // GetFrame's raw samples. For example, 300.0 becomes 3000, so the bar lines up with
            // the frame values.
            cbar.vl = (ushort)Math.Round(scale.ScaleMin * FRAME_SCALE);
            cbar.vh = (ushort)Math.Round(scale.ScaleMax * FRAME_SCALE);
            cbar.b = new libvt_st_color[(int)libvt_enum_buffer.LIBVT_STR_BUFSZ];
            for (int i = 0; i < cbar.b.Length; i++)
            {
                // Each slot maps proportionally into the palette by integer division. With a
                // 128-colour palette and, say, 256 slots, index = i*128/256: slots 0 and 1 both
                // take colour 0, and slot 255 takes colour 127.
                int index = i * colors.Length / cbar.b.Length;
                // Inversion mirrors the index, so slot 0 takes the last palette colour instead of
                // the first.
                Color color = colors[paletteInfo.IsInvert ? colors.Length - 1 - index : index];
                cbar.b[i] = new libvt_st_color { r = color.R, g = color.G, b = color.B };
            }
            return cbar;
        }

        /// <summary>
        /// 获取标尺模式
        /// </summary>
        public ScaleModeInfo GetScaleModeInfo()
        {
            ScaleModeInfo info = new ScaleModeInfo();
            LibFJPGApi.libfjpg_get_scale_mode(imagePtr, ref info);
            return info;
        }

        /// <summary>
        /// 获取红外参数
        /// </summary>
        public IRParamInfo GetIRParamInfo()
        {
            IRParamInfo info = new IRParamInfo();
            LibFJPGApi.libfjpg_get_irparam_info(imagePtr, ref info);
            return info;
        }

        /// <summary>
        /// 获取色盘参数
        /// </summary>
        public PaletteInfo GetPaletteInfo()
        {
            LibPaletteInfo info = new LibPaletteInfo();
            // The library writes the palette name into this caller-owned buffer of CHARMAXSIZE
            // bytes. The struct is marshalled into a second buffer so the library can fill both.
            info.PalNamePtr = Marshal.AllocHGlobal(LibFJPGApi.CHARMAXSIZE);
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LibPaletteInfo)));
            try
            {
                // Writing a terminator first means ToString reads an empty name if the library
                // leaves the buffer untouched.
                Marshal.WriteByte(info.PalNamePtr, 0);
                Marshal.StructureToPtr(info, ptr, false);
                LibFJPGApi.libfjpg_get_palette_info(imagePtr, ptr);
                info = (LibPaletteInfo)Marshal.PtrToStructure(ptr, typeof(LibPaletteInfo));
                // The struct is read back to pick up the flag the library filled in. IsInvert
                // counts as set only when it equals INVERTFLAG.
                return new PaletteInfo { PalName = ToString(info.PalNamePtr), IsInvert = info.IsInvert == LibFJPGApi.INVERTFLAG };
            }
            finally
            {
                Marshal.FreeHGlobal(info.PalNamePtr);
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// 获取视图信息，含可见光图像
        /// </summary>
        public ViewInfo GetViewInfo()
        {
            int size = Marshal.SizeOf(typeof(LibViewInfo));
            IntPtr ptr = Marshal.AllocHGlobal(size);
            LibViewInfo info = new LibViewInfo();
            try
            {
                // 先获取可见光图像的大小，再取数据
                int dcImageSize = 0;
                // Two passes are used. The first call goes out with an empty image buffer, so the
                // library only reports the visible image size in dcImageSize. The second call,
                // with a buffer of that size, fills the image.
                Marshal.StructureToPtr(info, ptr, false);
                LibFJPGApi.libfjpg_get_view_info(imagePtr, ptr, ref dcImageSize);
                info.DCImagePtr.length = dcImageSize;
                // At least one byte is allocated, so a zero-size image still yields a valid
                // pointer to pass and to free.
                info.DCImagePtr.BufferPtr = Marshal.AllocHGlobal(Math.Max(1, dcImageSize));
                Marshal.StructureToPtr(info, ptr, false);
                LibFJPGApi.libfjpg_get_view_info(imagePtr, ptr, ref dcImageSize);
                LibViewInfo result = (LibViewInfo)Marshal.PtrToStructure(ptr, typeof(LibViewInfo));
                // The copy length comes from the length left in the struct after the second call.
                // The source is the buffer allocated above.
                byte[] dcImage = new byte[result.DCImagePtr.length];
                Marshal.Copy(info.DCImagePtr.BufferPtr, dcImage, 0, dcImage.Length);
                return new ViewInfo { Zoom = result.Zoom, Type = result.Type, IRViewInfo = result.IRViewInfo, DCImage = dcImage };
            }
            finally
            {
                // If an earlier step throws before allocation, BufferPtr is still zero, and
                // freeing a zero pointer does nothing.
                Marshal.FreeHGlobal(info.DCImagePtr.BufferPtr);
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// 设置视图信息，含可见光图像
        /// </summary>
        public void SetViewInfo(ViewInfo viewInfo)
        {
            // A null image is sent with length zero, backed by a one-byte buffer so the pointer is
            // still valid.
            byte[] dcImage = viewInfo.DCImage ?? new byte[0];
            LibViewInfo info = new LibViewInfo { Zoom = viewInfo.Zoom, Type = viewInfo.Type, IRViewInfo = viewInfo.IRViewInfo };
            info.DCImagePtr.length = dcImage.Length;
            info.DCImagePtr.BufferPtr = Marshal.AllocHGlobal(Math.Max(1, dcImage.Length));
            IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LibViewInfo)));
            try
            {
                Marshal.Copy(dcImage, 0, info.DCImagePtr.BufferPtr, dcImage.Length);
                Marshal.StructureToPtr(info, ptr, false);
                LibFJPGApi.libfjpg_set_view_info(imagePtr, ptr);
            }
            finally
            {
                Marshal.FreeHGlobal(info.DCImagePtr.BufferPtr);
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// 获取温度工具列表
        /// </summary>
        public MarkerInfo[] GetMarkerInfoList()
        {
            int count = 0;
            // The first call, with a null list, only asks the library for the marker count.
            LibFJPGApi.libfjpg_get_marker_info_list(imagePtr, IntPtr.Zero, ref count);
            int size = Marshal.SizeOf(typeof(LibMarkerInfo));
            int pointSize = Marshal.SizeOf(typeof(PointInfo));
            LibMarkerInfo[] infos = new LibMarkerInfo[count];
            IntPtr ptr = Marshal.AllocHGlobal(Math.Max(1, size * count));
            try
            {
                for (int i = 0; i < count; i++)
                {
                    // Each slot gets a name buffer and room for POINTMAXSIZE points, and
                    // PointsCount tells the library that capacity. The read loop below then takes
                    // as many points as PointsCount holds after the call.
                    infos[i].NamePtr = Marshal.AllocHGlobal(LibFJPGApi.CHARMAXSIZE);
                    infos[i].PointsCount = LibFJPGApi.POINTMAXSIZE;
                    infos[i].PointInfoListPtr = Marshal.AllocHGlobal(LibFJPGApi.POINTMAXSIZE * pointSize);
                    Marshal.StructureToPtr(infos[i], ptr + i * size, false);
                }
                LibFJPGApi.libfjpg_get_marker_info_list(imagePtr, ptr, ref count);
                // The result is sized by the count the second call leaves in count, which is
                // passed by reference.
                MarkerInfo[] markers = new MarkerInfo[count];
                for (int i = 0; i < count; i++)
                {
                    LibMarkerInfo info = (LibMarkerInfo)Marshal.PtrToStructure(ptr + i * size, typeof(LibMarkerInfo));
                    markers[i].Type = info.Type;
                    markers[i].Name = ToString(info.NamePtr);
                    markers[i].Emissivity = info.Emissivity;
                    markers[i].PointInfoList = new PointInfo[info.PointsCount];
                    for (int j = 0; j < info.PointsCount; j++)
                    {
                        markers[i].PointInfoList[j] = (PointInfo)Marshal.PtrToStructure(info.PointInfoListPtr + j * pointSize, typeof(PointInfo));
                    }
                }
                return markers;
            }
            finally
            {
                // Frees the per-marker buffers of every slot even if reading fails partway. Slots
                // never reached still hold zero pointers.
                foreach (LibMarkerInfo info in infos)
                {
                    Marshal.FreeHGlobal(info.NamePtr);
                    Marshal.FreeHGlobal(info.PointInfoListPtr);
                }
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// 设置温度工具列表
        /// </summary>
        public void SetMarkerInfoList(MarkerInfo[] markers)
        {
            int size = Marshal.SizeOf(typeof(LibMarkerInfo));
            int pointSize = Marshal.SizeOf(typeof(PointInfo));
            LibMarkerInfo[] infos = new LibMarkerInfo[markers.Length];
            IntPtr ptr = Marshal.AllocHGlobal(Math.Max(1, size * markers.Length));
            try
            {
                for (int i = 0; i < markers.Length; i++)
                {
                    PointInfo[] points = markers[i].PointInfoList ?? new PointInfo[0];
                    infos[i].Type = markers[i].Type;
                    infos[i].Emissivity = markers[i].Emissivity;
                    // The name is sent as zero-terminated UTF-8. A null name becomes a single
                    // terminator byte, and "Sp1" becomes 4 bytes.
                    byte[] name = Encoding.UTF8.GetBytes((markers[i].Name ?? string.Empty) + "\0");
                    infos[i].NamePtr = Marshal.AllocHGlobal(name.Length);
                    Marshal.Copy(name, 0, infos[i].NamePtr, name.Length);
                    infos[i].PointsCount = points.Length;
                    // Max(1, …) keeps a valid buffer for a marker with no points, while
                    // PointsCount still tells the library it holds zero.
                    infos[i].PointInfoListPtr = Marshal.AllocHGlobal(Math.Max(1, points.Length * pointSize));
                    for (int j = 0; j < points.Length; j++)
                    {
                        Marshal.StructureToPtr(points[j], infos[i].PointInfoListPtr + j * pointSize, false);
                    }
                    // Each native struct goes at offset i × size in one contiguous block, which
                    // the library receives together with markers.Length.
                    Marshal.StructureToPtr(infos[i], ptr + i * size, false);
                }
                LibFJPGApi.libfjpg_set_marker_info_list(imagePtr, ptr, markers.Length);
            }
            finally
            {
                // Slots never reached because of an exception keep zero pointers, so freeing them
                // does nothing.
                foreach (LibMarkerInfo info in infos)
                {
                    Marshal.FreeHGlobal(info.NamePtr);
                    Marshal.FreeHGlobal(info.PointInfoListPtr);
                }
                Marshal.FreeHGlobal(ptr);
            }
        }

        /// <summary>
        /// 读取以0结尾的UTF8字符串
        /// </summary>
        private static string ToString(IntPtr ptr)
        {
            int length = 0;
            while (Marshal.ReadByte(ptr, length) != 0) length++;
            byte[] bytes = new byte[length];
            Marshal.Copy(ptr, bytes, 0, length);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
