/*
 * Exposes an FJPG-format infrared file through IFileSDK by forwarding calls to one LibFJPGSDK
 * instance that holds the opened file. Open must succeed before the other calls have a file to
 * read, and the path is stored only when it does. Marker operations read the SDK's whole marker
 * list, edit it as a List and write the full array back. GetMarker and GetMarkerNames skip the
 * entry named "global". Thermal, gain and view data are copied field by field between the SDK's
 * FJPG types and the model types, with enums cast by numeric value. GetThermalImage renders the
 * raw frame through LibvtSDK and combines it with the visible-light image according to the view
 * settings.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using PelriBex.Navitir.IR.File.Model;
using PelriBex.Navitir.IR.Native.File.FJPG;
using PelriBex.Navitir.IR.Native.File.Libvt;
using PelriBex.Navitir.IR.Native.File.Model;

namespace PelriBex.Navitir.IR.Native.File
{
    /// <summary>
    /// 福莱迪FJPG格式IR文件接口
    /// </summary>
    public class FJPGFileSDK : IFileSDK
    {
        #region Field
        /// <summary>
        /// 福莱迪温度影像接口
        /// </summary>
        private LibFJPGSDK IRSDK = new LibFJPGSDK();
        /// <summary>
        /// 当前SDK打开的文件绝对路径
        /// </summary>
        private string fileName;
        #endregion

        #region MethodsImpl

        /// <summary>
        /// 检查文件名是否合法
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns>文件名是否合法</returns>
        public bool CheckFile(string fileName)
        {
            return true;
        }

        /// <summary>
        /// 获取文件名
        /// </summary>
        /// <returns>文件名称</returns>
        public string GetFileName()
        {
            return fileName;
        }

        /// <summary>
        /// 关闭文件
        /// </summary>
        public void Close()
        {
            // Only the native SDK is closed; fileName keeps the last opened path.
            IRSDK.Close();
        }

        /// <summary>
        /// 获取增益信息
        /// </summary>
        /// <returns>增益信息</returns>
        public Gain GetGain()
        {
            // GainMode is cast from the SDK's scale type by numeric value, so both enums must keep
            // the same numbering.
            ScaleModeInfo scaleModeInfo = IRSDK.GetScaleModeInfo();
            return new Gain
            {
                Max = scaleModeInfo.ScaleMax,
                Min = scaleModeInfo.ScaleMin,
                Mode = (GainMode)scaleModeInfo.Type
            };
        }

        /// <summary>
        /// 获取区域标注信息
        /// </summary>
        /// <param name="name">标注名称</param>
        /// <returns>标注信息</returns>
        public Marker GetMarker(string name)
        {
            var markerInfos = IRSDK.GetMarkerInfoList();
            foreach (MarkerInfo markerInfo in markerInfos)
            {
                // The "global" entry is never returned as a named marker, even when the caller
                // asks for "global".
                if (markerInfo.Name == "global") continue;
                if (markerInfo.Name == name)
                {
                    // Only rectangle markers are converted; a matching name of any other type
                    // falls through and ends as null.
                    if (markerInfo.Type == FJPG.MarkerType.Rect)
                    {
                        Rectangle rectangle = new Rectangle();
                        rectangle.X = (int)markerInfo.PointInfoList[0].X;
                        rectangle.Y = (int)markerInfo.PointInfoList[0].Y;
                        // Width and height are the differences between the second and first
                        // points, so points (10,20) and (50,80) give X=10, Y=20, Width=40,
                        // Height=60; coordinates are truncated to int.
                        rectangle.Width = (int)(markerInfo.PointInfoList[1].X - markerInfo.PointInfoList[0].X);
                        rectangle.Height = (int)(markerInfo.PointInfoList[1].Y - markerInfo.PointInfoList[0].Y);
                        IRParamInfo irParamInfo = IRSDK.GetIRParamInfo();
                        LocalThermalParams localThermalParams = new LocalThermalParams();
                        // Reflected temperature and distance come from the file-wide parameters,
                        // while emissivity is taken from the marker itself.
                        localThermalParams.ReflTemp = irParamInfo.RefTemp;
                        localThermalParams.Distance = irParamInfo.Distance;
                        localThermalParams.Emissivity = markerInfo.Emissivity;
                        return new MarkerRectangle(markerInfo.Name, localThermalParams, rectangle);
                    }
                }
            }
            // Reached when no non-global marker has the name, or when the match is not a
            // rectangle.
            return null;
        }

        /// <summary>
        /// 获取区域标注名称数组
        /// </summary>
        /// <returns>区域标注名称数组</returns>
        public string[] GetMarkerNames()
        {
            var markerInfos = IRSDK.GetMarkerInfoList();
            if (markerInfos.Length > 0)
            {
                var names = new System.Collections.Generic.List<string>();
                for (int i = 0; i < markerInfos.Length; i++)
                {
                    // The "global" entry is left out, so a file whose only marker is "global"
                    // yields an empty array.
                    if (markerInfos[i].Name == "global") continue;
                    names.Add(markerInfos[i].Name);
                }
                return names.ToArray();
            }
            else return new string[0];
        }

        /// <summary>
        /// 获取颜色条图像
        /// </summary>
        /// <returns>颜色条图像</returns>
        public Bitmap GetPaletteImage()
        {
            // The palette is looked up by the name stored in the file and rendered through
            // PaletteManager.
            return (Bitmap)PaletteManager.GetPalette(IRSDK.GetPaletteInfo().PalName).ToImage(30, 200, false);
        }

        /// <summary>
        /// 获取温度图像
        /// </summary>
        /// <returns>温度图像</returns>
        public Bitmap GetThermalImage()
        {
            // The raw frame is read first, then a fresh LibvtSDK model is built from the file's
            // SDK parameters for each call to turn the frame into a bitmap of the file's width and
            // height.
            ushort[] data = IRSDK.GetFrame();
            LibvtSDK libvtSDK = new LibvtSDK();
            libvtSDK.CreateModel(IRSDK.GetSDKParam());
            Bitmap irImage = (Bitmap)libvtSDK.CreateImage(IRSDK.GetWidth(), IRSDK.GetHeight(), 255, data);
            FJPG.ViewInfo viewInfo = IRSDK.GetViewInfo();
            // Pure IR and PINTP views return the IR rendering without reading the visible-light
            // image.
            if (viewInfo.Type == FJPG.ViewType.IR || viewInfo.Type == FJPG.ViewType.PINTP) return irImage;
            // Alpha 100 also means the IR image alone.
            if (viewInfo.IRViewInfo.Alpha == 100) return irImage;
            else
            {
                // Any other alpha needs the embedded visible-light image; without one the result
                // is null rather than the IR image.
                if (viewInfo.DCImage.Length == 0) return null;
                Bitmap visualImage = BytesToBitMap(viewInfo.DCImage);
                if (visualImage.Width != irImage.Width || visualImage.Height != irImage.Height)
                {
                    // The visible image is scaled to the IR image's size so the two can be
                    // combined pixel for pixel.
                    visualImage = visualImage.Zoom(irImage.Width, irImage.Height);
                }
                // Alpha 0 shows only the visible-light image.
                if (viewInfo.IRViewInfo.Alpha == 0) return visualImage;
                else
                {
                    // Every alpha strictly between 0 and 100 gives the same blend: both images at
                    // 0.5 opacity, so Alpha 30 and Alpha 80 produce identical output.
                    irImage = irImage.ChangePictureAlpha(0.5f);
                    visualImage = visualImage.ChangePictureAlpha(0.5f);
                    return irImage.UniteImage(visualImage);
                }
            }
        }

        /// <summary>
        /// 获取热参数信息
        /// </summary>
        /// <returns>热参数信息</returns>
        public ThermalParams GetThermalParams()
        {
            // ExtOptTrans is filled from the SDK's ExtOptTsm field; the other fields map one to
            // one.
            IRParamInfo irParamInfo = IRSDK.GetIRParamInfo();
            return new ThermalParams()
            {
                ReflTemp = irParamInfo.RefTemp,
                AtmTemp = irParamInfo.AtmTemp,
                Distance = irParamInfo.Distance,
                RelHumidity = irParamInfo.RelHumidity,
                Emissivity = irParamInfo.Emissivity,
                ExtOptTemp = irParamInfo.ExtOptTemp,
                ExtOptTrans = irParamInfo.ExtOptTsm
            };
        }

        /// <summary>
        /// 获取红外影像高宽
        /// </summary>
        /// <returns>图像高宽信息</returns>
        public Size GetThermalSize()
        {
            int width = IRSDK.GetWidth();
            int height = IRSDK.GetHeight();
            return new Size(width, height);
        }

        /// <summary>
        /// 获取视图信息
        /// </summary>
        /// <returns>视图信息</returns>
        public Model.ViewInfo GetViewInfo()
        {
            FJPG.ViewInfo viewInfo = IRSDK.GetViewInfo();
            // View type is cast by numeric value, and the IR overlay's position and size become
            // the Area rectangle.
            Model.ViewInfo viewInfo1 = new Model.ViewInfo()
            {
                Type = (Model.ViewType)viewInfo.Type,
                Alpha = viewInfo.IRViewInfo.Alpha,
                Area = new RectangleF(viewInfo.IRViewInfo.X, viewInfo.IRViewInfo.Y, viewInfo.IRViewInfo.Width, viewInfo.IRViewInfo.Height)
            };
            return viewInfo1;
        }

        /// <summary>
        /// 获取可见光图像
        /// </summary>
        /// <returns>可见光图像</returns>
        public Bitmap GetVisualImage()
        {
            // Returns null when the file has no embedded visible-light image.
            return BytesToBitMap(IRSDK.GetViewInfo().DCImage);
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        /// <param name="filePath">完整文件路径</param>
        /// <returns>是否打开</returns>
        public bool Open(string filePath)
        {
            if (IRSDK.Open(filePath, 2))
            {
                // Set only on success, so a failed open leaves GetFileName returning the previous
                // path.
                fileName = filePath;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 移除区域标注
        /// </summary>
        /// <param name="name">标注名称</param>
        /// <returns>是否成功</returns>
        public bool RemoveMarker(string name)
        {
            var markerInfos = IRSDK.GetMarkerInfoList().ToList<MarkerInfo>();
            // Every marker with the name is removed, and the list is written back and true
            // returned even when none matched.
            if (markerInfos.Any(p => p.Name == name)) markerInfos.RemoveAll(p => p.Name == name);
            IRSDK.SetMarkerInfoList(markerInfos.ToArray());
            return true;
        }

        /// <summary>
        /// 重命名区域标注
        /// </summary>
        /// <param name="fromName">目标标注名称</param>
        /// <param name="toName">需修改标注名称</param>
        /// <returns>是否成功</returns>
        public bool RenameMarker(string fromName, string toName)
        {
            var markerInfos = IRSDK.GetMarkerInfoList().ToList<MarkerInfo>();
            // Nothing is written and false is returned when no marker has fromName; whether toName
            // is already in use is not checked.
            if (markerInfos.Any(p => p.Name == fromName))
            {
                // Find returns the first marker with the old name, and that record is the one
                // renamed and added back.
                MarkerInfo markerInfo = markerInfos.Find(p => p.Name == fromName);
                markerInfo.Name = toName;
                markerInfos.RemoveAll(p => p.Name == fromName);
                markerInfos.Add(markerInfo);
                IRSDK.SetMarkerInfoList(markerInfos.ToArray());
                return true;
            }
            else return false;
        }

        /// <summary>
        /// 保存到当前文件
        /// </summary>
        /// <returns>是否保存成功</returns>
        public bool Save()
        {
            IRSDK.Save();
            return true;
        }

        /// <summary>
        /// 另存为
        /// </summary>
        /// <param name="fileName">存储另存为文件名</param>
        /// <returns>是否保存成功</returns>
        public bool SaveAs(string fileName)
        {
            return false;
        }

        /// <summary>
        /// 设置或添加区域标注
        /// </summary>
        /// <param name="marker">标注值</param>
        /// <returns>是否成功</returns>
        public bool SetMarker(Marker marker)
        {
            // Markers that are not rectangles are rejected before the file's marker list is read.
            if (!(marker is MarkerRectangle)) return false;
            var markerInfos = IRSDK.GetMarkerInfoList().ToList<MarkerInfo>();

            MarkerInfo markerInfo = new MarkerInfo();
            markerInfo.Name = marker.Name;
            // Only emissivity is stored per marker; reflected temperature and distance are not
            // saved, and GetMarker fills them from the file-wide parameters.
            markerInfo.Emissivity = marker.ThermalParams.Emissivity;
            markerInfo.Type = FJPG.MarkerType.Rect;
            markerInfo.PointInfoList = new PointInfo[2];
            if (marker is MarkerRectangle)
            {
                var markerRectangle = marker as MarkerRectangle;
                markerInfo.PointInfoList[0] = new PointInfo()
                {
                    X = markerRectangle.Rectangle.X,
                    Y = markerRectangle.Rectangle.Y
                };
                // The second point is the bottom-right corner, so a rectangle at (10,20) of size
                // 40×60 is stored as (10,20) and (50,80), which GetMarker turns back into the same
                // rectangle.
                markerInfo.PointInfoList[1] = new PointInfo()
                {
                    X = markerRectangle.Rectangle.X + markerRectangle.Rectangle.Width,
                    Y = markerRectangle.Rectangle.Y + markerRectangle.Rectangle.Height
                };
            }
            // A marker with the same name is replaced rather than duplicated, and the new entry is
            // appended at the end of the list.
            if (markerInfos.Any(p => p.Name == marker.Name)) markerInfos.RemoveAll(p => p.Name == marker.Name);

            markerInfos.Add(markerInfo);
            IRSDK.SetMarkerInfoList(markerInfos.ToArray());
            return true;
        }

        /// <summary>
        /// 设置可见光叠加参数    
        /// </summary>
        /// <param name="value">可见光视图信息</param>
        /// <returns>是否设置成功</returns>
        public bool SetViewInfo(Model.ViewInfo value)
        {
            // The current view is read first so fields not carried by the model, such as the
            // embedded visible image, are written back unchanged.
            FJPG.ViewInfo viewInfoTmp = IRSDK.GetViewInfo();
            // The model's view type is cast back by numeric value, matching the cast in
            // GetViewInfo.
            viewInfoTmp.Type = (FJPG.ViewType)value.Type;
            viewInfoTmp.IRViewInfo.Alpha = value.Alpha;
            viewInfoTmp.IRViewInfo.X = value.Area.X;
            viewInfoTmp.IRViewInfo.Y = value.Area.Y;
            viewInfoTmp.IRViewInfo.Width = value.Area.Width;
            viewInfoTmp.IRViewInfo.Height = value.Area.Height;
            // The whole modified view record is handed back to the SDK in one call.
            IRSDK.SetViewInfo(viewInfoTmp);
            return true;
        }
        #endregion

        #region Help method
        /// <summary>
        /// 将流转化为图片
        /// </summary>
        /// <param name="buffer">图片流</param>
        /// <returns>图像为null返回null</returns>
        private Bitmap BytesToBitMap(byte[] buffer)
        {
            // An empty buffer gives null instead of reaching image decoding.
            if (buffer.Length == 0) return null;
            MemoryStream ms = new MemoryStream(buffer);
            // The decoded image is copied into a new Bitmap.
            Bitmap btm = new Bitmap(Image.FromStream(ms));
            return btm;
        }
        /// <summary>
        /// 将颜色数组绘制成图片
        /// </summary>
        private Bitmap ToImage(int width, Color[] colors)
        {
            int height = colors.Length;
            Bitmap bmp = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            System.Drawing.Imaging.BitmapData data = bmp.LockBits(new Rectangle(
                0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            int bytes = height * 3 * width;//24bitRGB
            byte[] bmpValues = new byte[bytes];
            IntPtr ptr = data.Scan0;

            for (int counter_h = 0; counter_h < height; counter_h++)
            {
                for (int counter_w = 0; counter_w < width * 3; counter_w += 3)
                {
                    int ga = counter_h * width * 3;
                    bmpValues[counter_w + 0 + ga] = colors[counter_h].B;
                    bmpValues[counter_w + 1 + ga] = colors[counter_h].G;
                    bmpValues[counter_w + 2 + ga] = colors[counter_h].R;
                }
            }

            //将得到的值写入到位图
            Marshal.Copy(bmpValues, 0, ptr, bytes);
            bmp.UnlockBits(data);
            return bmp;
        }
        #endregion
    }
}
