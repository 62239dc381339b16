/*
 * Wraps the native infrared file SDK behind IIRFileAdapter and turns its data into the simpler
 * model types: ImageFrame, PaletteData with ScaleModel, IRViewMode and RetangleMarker. Every
 * method goes through the one IRSDK instance, so the file opened by Open or OpenCopy is the shared
 * state all later calls read and write, until Close. The view mode and marker methods read the
 * SDK's current record, change a few fields and write it back. Marker methods skip the entry named
 * "global"; Save or SaveAs writes the edits to disk.
 */
using System.Collections.Generic;
using System.Drawing;
using PelriBex.Navitir.IR.File.Adapter;
using PelriBex.Navitir.IR.File.Model;
using PelriBex.Navitir.IR.Native.File;
using PelriBex.Navitir.IR.Native.File.Model;
using System;
using System.IO;

namespace PelriBex.Navitir.IR.File.Impl
{
    public class IRFileAdapterImpl : IIRFileAdapter
    {
        /// <summary>
        /// One SDK instance per adapter holds the opened file, so one adapter works on one file at
        /// a time.
        /// </summary>
        private IFileSDK IRSDK = new FJPGFileSDK();

        /// <summary>
        /// 打开红外图像文件
        /// </summary>
        /// <param name="filePath">图像文件路径</param>
        /// <returns>成功返回true，否则返回false</returns>
        public bool Open(string filePath)
        {
            // CheckFile runs first, and because && short-circuits, IRSDK.Open is never called for
            // a file that fails the check.
            return IRSDK.CheckFile(filePath) && IRSDK.Open(filePath);
        }

        /// <summary>
        /// 复制文件到临时文件夹，然后打开该文件，这样可以避免处理同时打开源文件
        /// </summary>
        /// <param name="filePath">打开原文件地址</param>
        /// <returns>成功返回true，否则返回false</returns>
        public bool OpenCopy(string filePath)
        {
            // A fresh GUID name in the temp folder keeps each copy separate from the source and
            // from earlier copies.
            string name = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            System.IO.File.Copy(filePath, name,true);
            // From here on the adapter works on the temp copy, not on filePath; the copy is not
            // deleted in this method.
            return Open(name);
        }

        /// <summary>
        /// 获取打开的图像文件名称
        /// </summary>
        /// <returns>返回图像的文件名称</returns>
        public string GetFileName() { return IRSDK.GetFileName(); }
        /// <summary>
        /// 保存文件
        /// </summary>
        /// <returns>成功返回true，否则返回false</returns>
        public bool Save() { return IRSDK.Save(); }
        /// <summary>
        /// 文件另存为
        /// </summary>
        /// <param name="fileName">文件名称</param>
        /// <returns>成功返回true，否则返回false</returns>
        public bool SaveAs(string fileName) { return IRSDK.SaveAs(fileName); }
        /// <summary>
        /// 获取红外图像数据
        /// </summary>
        /// <returns>返回返回红外图像数据ImageFrame的实例</returns>
        public ImageFrame GetImage()
        {
            // Size and bitmap come from two separate SDK calls on the same open file.
            return new ImageFrame()
            {
                IRSize = IRSDK.GetThermalSize(),
                IRImage = IRSDK.GetThermalImage()
            };
        }
        /// <summary>
        /// 获取红外图像大小
        /// </summary>
        /// <returns>返回红外图像的大小</returns>
        public Size GetThermalSize()
        {
            return IRSDK.GetThermalSize();
        }
        /// <summary>
        /// 获取可见光图像
        /// </summary>
        /// <returns>返回可见光图像，返回null如果该文件中没有可见光图像</returns>
        public Image GetVisualImage()
        {
            return IRSDK.GetVisualImage();
        }
        /// <summary>
        /// 判断可见光图像是否有效
        /// </summary>
        /// <returns>有可见光图像返回true，否则返回false</returns>
        public bool IsVisualImageVaild()
        {
            // Asks the SDK for the whole visual image each time, only to test it for null.
            return IRSDK.GetVisualImage() != null;
        }
        /// <summary>
        /// 获取调色板信息
        /// </summary>
        /// <returns>调色板信息的实例</returns>
        public PaletteData GetPalette()
        {
            PaletteData data = new PaletteData();
            // 先获取调色板图片
            data.PaletteImage = IRSDK.GetPaletteImage();
            // 然后获取温度刻度范围
            data.ScaleInfo = new ScaleModel();
            // Fixed and Touch gain give a fixed scale; Auto and any other mode give an automatic
            // one. Max and Min are copied in both cases.
            Gain gain = IRSDK.GetGain();
            switch (gain.Mode)
            {
                case GainMode.Fixed:
                case GainMode.Touch:
                    data.ScaleInfo.FixedScale = true;
                    data.ScaleInfo.Max = gain.Max;
                    data.ScaleInfo.Min = gain.Min;
                    break;
                case GainMode.Auto:
                default:
                    data.ScaleInfo.FixedScale = false;
                    data.ScaleInfo.Max = gain.Max;
                    data.ScaleInfo.Min = gain.Min;
                    break;
            }
            return data;
        }
        /// <summary>
        /// 获取当前图像的模式
        /// </summary>
        /// <returns>返回图像模式枚举项</returns>
        public IRViewMode GetViewModel()
        {
            // Reading the mode can also change the file: both branches below write a corrected
            // ViewInfo back to the SDK.
            ViewInfo info = IRSDK.GetViewInfo();

            if (info.Type == ViewType.Blend)
            {
                // A blend strictly between 0 and 100 is rounded to 50. For example, alpha 30 is
                // stored as 50 and reported as Mix; 0 and 100 are kept.
                if (info.Alpha > 0 && info.Alpha < 100)
                {
                    info.Alpha = 50;
                    IRSDK.SetViewInfo(info);
                }
            }
            else if (info.Type == ViewType.PicInPic)
            {
                // Picture-in-picture is stored as plain thermal, so it is reported as IR.
                info.Type = ViewType.Thermal;
                IRSDK.SetViewInfo(info);
            }

            if (info.Type == ViewType.Thermal || info.Type == ViewType.PicInPic)
            {
                // 纯红外模式
                return IRViewMode.IR;
            }
            else
            {
                // 混合模式
                switch (info.Alpha)
                {
                    case 50: return IRViewMode.Mix;
                    case 0: return IRViewMode.DC;
                    case 100: return IRViewMode.IR;
                    // Alpha outside 0, 50 and 100, such as 120 left by the blend branch, is
                    // reported as Mix.
                    default: return IRViewMode.Mix;
                }
            }
        }
        /// <summary>
        /// 设置当前图像的模式
        /// </summary>
        /// <param name="viewMode">图像模式枚举项</param>
        /// <returns>成功返回true，否则返回false</returns>
        public bool SetViewModel(IRViewMode viewMode)
        {
            // Every mode is written as a Blend with alpha 100 for IR, 0 for DC or 50 for Mix, the
            // same values GetViewModel maps back. Any other enum value keeps the current alpha.
            ViewInfo info = IRSDK.GetViewInfo();
            switch (viewMode)
            {
                case IRViewMode.IR:
                    info.Alpha = 100;
                    break;
                case IRViewMode.DC:
                    info.Alpha = 0;
                    break;
                case IRViewMode.Mix:
                    info.Alpha = 50;
                    break;
            }
            info.Type = ViewType.Blend;
            return IRSDK.SetViewInfo(info);
        }
        /// <summary>
        /// 获取图像文件携带的矩形区域列表
        /// </summary>
        /// <returns>矩形区域列表</returns>
        public List<RetangleMarker> GetMarkerList()
        {
            // Builds a new list on each call, so editing it does not change the file.
            string[] names = IRSDK.GetMarkerNames();
            List<RetangleMarker> list = new List<RetangleMarker>();
            foreach (string name in names)
            {
                // The "global" entry is never listed as a region; ClearMarker also keeps it.
                if (name != "global")
                {
                    Marker marker = IRSDK.GetMarker(name);
                    // Null markers and markers of other types are skipped, so the list can be
                    // shorter than names minus "global".
                    if (marker != null && marker.Type == MarkerType.Rectangle)
                    {
                        MarkerRectangle rect = marker as MarkerRectangle;

                        // Only name, emissivity and rectangle are copied into the model.
                        RetangleMarker data = new RetangleMarker(rect.Name, rect.ThermalParams.Emissivity, rect.Rectangle);

                        list.Add(data);
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// 增加一个矩形区域
        /// </summary>
        /// <param name="marker">矩形区域对象</param>
        /// <returns>成功返回true，否则返回false</returns>
        public bool SaveMarker(RetangleMarker marker)
        {
            LocalThermalParams localParams = new LocalThermalParams();
            // The new region takes emissivity, reflected temperature and distance from the
            // file-wide parameters. The RetangleMarker's own Emissivity is applied only through
            // UpdateMarker.
            ThermalParams globalParams = IRSDK.GetThermalParams();
            localParams.Emissivity = globalParams.Emissivity;
            localParams.ReflTemp = globalParams.ReflTemp;
            localParams.Distance = globalParams.Distance;

            MarkerRectangle rect = new MarkerRectangle(marker.Name, localParams, marker.Location);
            return IRSDK.SetMarker(rect);
        }
        /// <summary>
        /// 更新矩形位置
        /// </summary>
        /// <param name="rectMarker">矩形区域</param>
        /// <returns>成功返回true，否则返回false</returns>
        public bool UpdateMarker(RetangleMarker rectMarker)
        {
            // The marker is looked up by name, so it must already exist; RenameMarker must run
            // before updating under a new name.
            var marker = IRSDK.GetMarker(rectMarker.Name);
            // The parameters are read, changed and assigned back so the new emissivity reaches the
            // marker.
            var param = marker.ThermalParams;
            param.Emissivity = rectMarker.Emissivity;
            marker.ThermalParams = param;
            // Only a rectangle marker gets the new location; other marker types still get the
            // emissivity.
            MarkerRectangle rect = marker as MarkerRectangle;
            if (rect != null)
            {
                rect.Rectangle = rectMarker.Location;
            }
            return IRSDK.SetMarker(marker);
        }
        /// <summary>
        /// 修改矩形区域的名称
        /// </summary>
        /// <param name="oldName">旧名称</param>
        /// <param name="newName">新名称</param>
        /// <returns>成功返回true，否则返回false</returns>
        public bool RenameMarker(string oldName, string newName)
        {
            return IRSDK.RenameMarker(oldName, newName);
        }

        /// <summary>
        /// 删除矩形区域
        /// </summary>
        /// <param name="name">矩形区域名称</param>
        /// <returns>成功返回true，否则返回false</returns>
        public bool DeleteMarker(string name) { return IRSDK.RemoveMarker(name); }

        /// <summary>
        /// 清空所有的矩形区域
        /// </summary>
        public void ClearMarker()
        {
            // Removes every name except "global". Results of RemoveMarker are ignored, and nothing
            // is written to disk until Save.
            string[] names = IRSDK.GetMarkerNames();
            foreach (string name in names)
            {
                if (name != "global")
                {
                    IRSDK.RemoveMarker(name);
                }
            }
        }
        /// <summary>
        /// 关闭文件
        /// </summary>
        public void Close() { IRSDK.Close(); }
    }
}
