/*
 * Wraps the native matcher: each method copies managed data into unmanaged memory, calls
 * ObjMatchApi, then frees what it allocated. BuildTemplate passes a JPEG-encoded image with a
 * packed array of targets and an orb path. ReadTemplateFile passes a path, and MatchImage passes a
 * JPEG-encoded image. GetTargetObject asks how many targets matched, preallocates that many result
 * slots, lets the native side fill them, and rebuilds TargetInfo values. Strings cross as
 * zero-padded UTF-8 buffers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using PelriBex.Navitir.ObjMatcher.Model;
using PelriBex.Navitir.ObjMatcher.Native.Model;

namespace PelriBex.Navitir.ObjMatcher.Native
{
    public class ObjMacherSDK
    {
        /// <summary>
        ///     创建模板
        /// </summary>
        public static void BuildTemplate(Image image, List<TargetInfo> targetList, string orbPath)
        {
            //marshal
            var stream = new MemoryStream();
            // The native side receives JPEG bytes, not raw pixels; width and height are taken from
            // the Image and passed alongside.
            image.Save(stream, ImageFormat.Jpeg);
            byte[] buffer = stream.GetBuffer();

            var imageInfo = new NativeImageInfo();
            //数据
            IntPtr imageBuffPtr = Marshal.AllocHGlobal(buffer.Length);
            Marshal.Copy(buffer, 0, imageBuffPtr, buffer.Length);
            imageInfo.BufferPtr = imageBuffPtr;
            imageInfo.Length = buffer.Length;
            imageInfo.Width = image.Width;
            imageInfo.Height = image.Height;
            //开辟imageInfo内存
            var imageInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (NativeImageInfo)));
            // The struct, including the buffer pointer, is marshaled into its own block so the
            // native call receives a pointer to a NativeImageInfo.
            Marshal.StructureToPtr(imageInfo, imageInfoPtr, false);


            // All targets sit back to back in one block; in a 32-bit process NativeTargetInfo is
            // 20 bytes, so target 2 starts at offset 40.
            IntPtr infoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (NativeTargetInfo))*targetList.Count);
            // Managed copies of each struct keep the name and point pointers so the finally block
            // can free them.
            var nativeTargetInfo = new NativeTargetInfo[targetList.Count];
            //构建图片目标
            for (int i = 0; i < targetList.Count; i++)
            {
                var info = new NativeTargetInfo();
                info.TargetID = targetList[i].TargetID;
                info.Area = targetList[i].Area;
                //Name
                //预先开辟内存：防止名称过长造成的内存异常
                byte[] tasks = new byte[ObjMatchApi.CHARMAXSIZE];
                // The name buffer is zero-filled first, so any shorter name ends with a
                // terminator.
                info.NamePtr = Marshal.AllocHGlobal(ObjMatchApi.CHARMAXSIZE);
                Marshal.Copy(tasks, 0, info.NamePtr, tasks.Length);
                if (!String.IsNullOrEmpty(targetList[i].TargetName))
                {
                    tasks = Encoding.UTF8.GetBytes(targetList[i].TargetName);
                    // At most CHARMAXSIZE-1 bytes are copied, so the last byte stays zero: a
                    // 200-byte UTF-8 name is cut to 127 bytes, possibly mid-character.
                    Marshal.Copy(tasks, 0, info.NamePtr, Math.Min(tasks.Length, ObjMatchApi.CHARMAXSIZE - 1));
                }
                else
                {
                    Marshal.WriteByte(info.NamePtr, 0);
                }
                //Point
                info.PointsCount = targetList[i].Points.Length;
                // The point buffer is sized from the actual count at 8 bytes per point, so four
                // points take 32 bytes; Points must not be null.
                info.PointInfoListPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (PointInfo))*
                                                             targetList[i].Points.Length);
                for (int j = 0; j < targetList[i].Points.Length; j++)
                {
                    // Point j is written at offset j*8 within that buffer.
                    var ptr = (IntPtr) info.PointInfoListPtr + (j*Marshal.SizeOf(typeof (PointInfo)));
                    Marshal.StructureToPtr(targetList[i].Points[j], ptr, false);
                }

                nativeTargetInfo[i] = info;
                // Writes the target into slot i of the contiguous block handed to the native call.
                Marshal.StructureToPtr(info, infoPtr + (i*Marshal.SizeOf(typeof (NativeTargetInfo))), false);
            }
            //orb文件路径
            //预先开辟内存：防止名称过长造成的内存异常
            byte[] imageTasks = new byte[ObjMatchApi.PATHMAXSIZE];
            // The orb path buffer is PATHMAXSIZE bytes, zero-filled, and receives at most 499
            // UTF-8 bytes, so it stays terminated.
            var imageAllocatePtr = Marshal.AllocHGlobal(ObjMatchApi.PATHMAXSIZE);
            Marshal.Copy(imageTasks, 0, imageAllocatePtr, imageTasks.Length);
            if (!String.IsNullOrEmpty(orbPath))
            {
                imageTasks = Encoding.UTF8.GetBytes(orbPath);
                Marshal.Copy(imageTasks, 0, imageAllocatePtr, Math.Min(imageTasks.Length, ObjMatchApi.PATHMAXSIZE - 1));
            }
            else
            {
                Marshal.WriteByte(imageAllocatePtr, 0);
            }

            try
            {
                // targetList.Count is passed so the native side knows how many slots infoPtr
                // holds; the last argument is always true here.
                ObjMatchApi.CreatImageTemplateFile(imageInfoPtr, infoPtr, targetList.Count, imageAllocatePtr, true);
            }
            finally
            {
                // Frees each block allocated above, including every target's name and point
                // buffers through the recorded copies, then disposes the stream.
                Marshal.FreeHGlobal(imageInfo.BufferPtr);
                Marshal.FreeHGlobal(imageInfoPtr);
                Marshal.FreeHGlobal(infoPtr);
                //释放目标相关内存
                foreach (NativeTargetInfo target in nativeTargetInfo)
                {
                    Marshal.FreeHGlobal(target.NamePtr);
                    Marshal.FreeHGlobal(target.PointInfoListPtr);
                }

                Marshal.FreeHGlobal(imageAllocatePtr);
                stream.Dispose();
            }
        }

        /// <summary>
        ///     加载模板
        /// </summary>
        /// <param name="orbPath">orb文件路径</param>
        public static bool ReadTemplateFile(string orbPath)
        {
            //预先开辟内存：防止名称过长造成的内存异常
            byte[] templageNameBytes = new byte[ObjMatchApi.CHARMAXSIZE];
            // This path buffer is CHARMAXSIZE bytes, so at most 127 UTF-8 bytes of the path are
            // passed, followed by a zero.
            var templageNamePtr = Marshal.AllocHGlobal(ObjMatchApi.CHARMAXSIZE);
            Marshal.Copy(templageNameBytes, 0, templageNamePtr, templageNameBytes.Length);
            if (!String.IsNullOrEmpty(orbPath))
            {
                templageNameBytes = Encoding.UTF8.GetBytes(orbPath);
                Marshal.Copy(templageNameBytes, 0, templageNamePtr, Math.Min(templageNameBytes.Length, ObjMatchApi.CHARMAXSIZE - 1));
            }
            else
            {
                Marshal.WriteByte(templageNamePtr, 0);
            }

            // The native result is returned as is; false is not turned into an exception.
            return ObjMatchApi.ReadTemplateFile(templageNamePtr);
        }

        /// <summary>
        /// JPEG-encodes the image and passes it in a NativeImageInfo, as BuildTemplate does;
        /// nothing is returned, and matched targets are fetched with GetTargetObject.
        /// </summary>
        public static void MatchImage(Image destImage)
        {
            var stream = new MemoryStream();
            destImage.Save(stream, ImageFormat.Jpeg);
            byte[] buffer = stream.GetBuffer();

            var imageInfo = new NativeImageInfo();
            //bufferPtr
            IntPtr bufferPtr = Marshal.AllocHGlobal(buffer.Length);
            Marshal.Copy(buffer, 0, bufferPtr, buffer.Length);
            imageInfo.BufferPtr = bufferPtr;
            imageInfo.Length = buffer.Length;
            imageInfo.Width = destImage.Width;
            imageInfo.Height = destImage.Height;
            //开辟imageInfo内存
            var imageInfoPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (NativeImageInfo)));
            try
            {
                // Marshaling happens inside try, so both blocks are freed even if it or the native
                // call throws.
                Marshal.StructureToPtr(imageInfo, imageInfoPtr, false);
                //进行匹配
                ObjMatchApi.MatchImage(imageInfoPtr);
            }
            finally
            {
                Marshal.FreeHGlobal(bufferPtr);
                Marshal.FreeHGlobal(imageInfoPtr);
            }
        }

        /// <summary>
        ///     获取Target目标
        /// </summary>
        public static TargetInfo[] GetTargetObject()
        {
            //获取目标数量
            int count = ObjMatchApi.GetMatchCount();
            // A count of zero or less returns null, not an empty array.
            if (count > 0)
            {
                TargetInfo[] targets = null;
                //根据数量开辟targetInfo长度的内存块
                IntPtr targetInfosPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (NativeTargetInfo))*count);
                NativeTargetInfo info;
                var infos = new NativeTargetInfo[count];
                for (int j = 0; j < count; j++)
                {
                    //申请内存
                    info = new NativeTargetInfo();
                    byte[] namebytes = new byte[ObjMatchApi.CHARMAXSIZE];
                    // A zeroed 128-byte name buffer, so a shorter name written back ends in zeros.
                    info.NamePtr = Marshal.AllocHGlobal(ObjMatchApi.CHARMAXSIZE);
                    Marshal.Copy(namebytes, 0, info.NamePtr, namebytes.Length);
                    //预留4个位置
                    info.PointInfoListPtr = Marshal.AllocHGlobal(ObjMatchApi.POINTMAXSIZE*Marshal.SizeOf(typeof (PointInfo)));
                    // Publishes the buffer pointers into slot j before the native call;
                    // PointsCount starts at zero.
                    Marshal.StructureToPtr(info, targetInfosPtr + (j*Marshal.SizeOf(typeof (NativeTargetInfo))), false);
                    infos[j] = info;
                }
                try

                {
                    ObjMatchApi.GetTargetObject(targetInfosPtr);
                    targets = new TargetInfo[count];
                    for (int i = 0; i < count; i++)
                    {
                        // Each slot is re-read so whatever the native side wrote there is picked
                        // up.
                        info =
                            (NativeTargetInfo)
                                Marshal.PtrToStructure((IntPtr) targetInfosPtr + i*Marshal.SizeOf(typeof (NativeTargetInfo)),
                                                       typeof (NativeTargetInfo));
                        targets[i].Area = info.Area;
                        targets[i].TargetID = info.TargetID;
                        byte[] tasks = new byte[ObjMatchApi.CHARMAXSIZE];
                        Marshal.Copy(info.NamePtr, tasks, 0, ObjMatchApi.CHARMAXSIZE);
                        // The whole 128-byte buffer is decoded and trailing zeros are trimmed:
                        // "Door" written as 4 bytes comes back as "Door", not as 128 characters.
                        targets[i].TargetName = Encoding.UTF8.GetString(tasks).TrimEnd('\0');
                        //获取point
                        targets[i].Points = new PointInfo[info.PointsCount];
                        for (int j = 0; j < info.PointsCount; j++)
                        {
                            var ptr = (IntPtr) info.PointInfoListPtr + j*Marshal.SizeOf(typeof (PointInfo));
                            targets[i].Points[j] = (PointInfo) Marshal.PtrToStructure(ptr, typeof (PointInfo));
                        }
                    }
                }
                finally
                {
                    // Frees with the pointers recorded in infos, which are the buffers allocated
                    // here, not pointers read back from the slots.
                    Marshal.FreeHGlobal(targetInfosPtr);
                    foreach (NativeTargetInfo target in infos)
                    {
                        //释放内存
                        Marshal.FreeHGlobal(target.NamePtr);
                        Marshal.FreeHGlobal(target.PointInfoListPtr);
                    }
                }
                return targets;
            }
            return null;
        }
    }
}
