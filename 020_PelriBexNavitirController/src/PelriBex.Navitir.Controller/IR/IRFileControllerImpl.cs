/*
 * Connects an IR file adapter to an attached view model. BindAdapter copies the adapter's palette,
 * markers and IR image into the view. The marker and view-mode methods first change the adapter
 * and, where they touch the view, then mirror the change into the view's marker list or image
 * before refreshing. AttachView has to come before any method that uses the view. Most methods
 * also assume an adapter is bound, since only GetIRSize and Close test it for null. Markers move
 * between the two sides by copying name, emissivity and rectangle: the adapter's RetangleMarker on
 * one side and the view's MarkerRectangle on the other.
 */
using PelriBex.Navitir.Controller.VO.IR;
using PelriBex.Navitir.Controller.ViewModel.IR;
using PelriBex.Navitir.IR.File.Adapter;
using PelriBex.Navitir.IR.File.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;


namespace PelriBex.Navitir.Controller.IR
{
    public class IRFileControllerImpl : IIRViewController
    {
        private IIRFileAdapter adapter = null;

        private IIRViewControlViewModel view = null;

        /// <summary>
        /// BindAdapter only fills the view if one is attached, so a view attached afterwards stays
        /// empty until the next BindAdapter call.
        /// </summary>
        public void AttachView(IIRViewControlViewModel viewModel){view = viewModel;}

        /// <summary>
        /// 获取可见光图像
        /// </summary>
        /// <returns></returns>
        public Image GetDCImage()
        {
            return adapter.GetVisualImage();
        }
         
        /// <summary>
        /// 获取红外图像大小
        /// </summary>
        /// <returns></returns>
        public Size GetIRSize()
        {
            // Gives a 0 by 0 size instead of throwing when no adapter has been bound yet.
            return adapter == null ? new Size(0, 0) : adapter.GetImage().IRSize;
        }

        /// <summary>
        /// 获取标注框集合
        /// </summary>
        /// <returns></returns>
        public List<Marker> GetMarkerList()
        {
            // A new list is built on each call, so the caller can add to or remove from it without
            // touching the adapter's own collection.
            List<Marker> markerList = new List<Marker>();

            foreach (var item in this.adapter.GetMarkerList())
            {
                // Every adapter marker becomes a MarkerRectangle, whatever its own type.
                Marker marker = new MarkerRectangle(item.Name, item.Emissivity, item.Location);
                markerList.Add(marker);
            }
            return markerList;
        }

        /// <summary>
        /// Flattens the adapter palette's scale info (fixed-scale flag, max, min) and its image
        /// into the value object the view takes.
        /// </summary>
        private PaletteDataVO GetPalette()
        {
            PaletteData pallete = adapter.GetPalette();

            return new PaletteDataVO
            {
                FixedScale = pallete.ScaleInfo.FixedScale,
                Max = pallete.ScaleInfo.Max,
                Min = pallete.ScaleInfo.Min,
                PaletteImage = pallete.PaletteImage
            };
        }

        /// <summary>
        /// 绑定红外图像(alt+0,alt+1的情况下传入真实红外图片,alt+2,alt+3模式传入计算红外图片)
        /// </summary>
        /// <param name="fileAdapter"></param>
        public void BindAdapter(IIRFileAdapter fileAdapter)
        {
            // The adapter is replaced first so that GetPalette, GetMarkerList and GetImage below
            // read the new file.
            adapter = fileAdapter;

            if (view != null)
            {
                // Clearing first drops the previous file's markers and image. Palette, markers and
                // IR image are then set, followed by a single refresh.
                view.Clear();
                view.SetPalette(GetPalette());
                view.SetMarkers(GetMarkerList());
                ImageFrame imgFrame = adapter.GetImage();
                view.SetIRInfo(imgFrame.IRImage);
                view.RefreshView();
            }
        }

        /// <summary>
        /// 设置视图状态
        /// </summary>
        /// <param name="value"></param>
        public void SetViewReadOnly(bool value)
        {
            view.SetReadOnly(value);
        }

        /// <summary>
        /// 选择特定名称的测温点
        /// </summary>
        /// <param name="name"></param>
        public void SelectMarker(string name)
        {
            view.SetSelectMarker(name);
            view.RefreshView();
        }

        /// <summary>
        /// 添加标注框
        /// </summary>
        /// <param name="marker"></param>
        /// <returns></returns>
        public bool AddRectangleMarker(MarkerRectangle marker)
        {
            // The adapter is written first, and the view list is only extended when the adapter
            // accepted the marker, so the two lists stay in step.
            bool result = adapter.SaveMarker(new RetangleMarker(marker.Name, marker.Emissity, marker.Rectangle));

            if (result)
            {
                // 更新控件内容
                List<Marker> markerList = view.GetMarkers();
                markerList.Add(marker);
                view.SetMarkers(markerList);
                view.RefreshView();
            }

            return result;
        }

        /// <summary>
        /// 更新标注框
        /// </summary>
        /// <param name="marker"></param>
        /// <returns></returns>
        public bool UpdateMarker(MarkerRectangle marker)
        {
            // Only the adapter is updated here; the view's marker list is left as it is.
            return adapter.UpdateMarker(new RetangleMarker(marker.Name, marker.Emissity, marker.Rectangle));
        }

        /// <summary>
        /// 获取当前视图显示模式(Alt+0,Alt+1,Alt+2,Alt+3)
        /// </summary>
        /// <returns></returns>
        public IRMode GetViewModel()
        {
            // The adapter's IRViewMode is cast to IRMode by numeric value, so both enums must keep
            // matching values. SetViewMode casts the other way.
            return (IRMode)adapter.GetViewModel();
        }

        /// <summary>
        /// 设置视图显示模式(Alt+0,Alt+1,Alt+2,Alt+3)
        /// </summary>
        /// <param name="viewMode"></param>
        /// <returns></returns>
        public bool SetViewMode(IRMode viewMode)
        {
            // When the adapter accepts the mode but yields no IR image, false is returned and the
            // view keeps showing the previous image.
            if (adapter.SetViewModel((IRViewMode)viewMode))
            {
                ImageFrame imgFrame = adapter.GetImage();
                // 计算数据获得失败
                if (imgFrame.IRImage == null)
                {
                    return false;
                }

                view.SetIRInfo(imgFrame.IRImage);
                view.RefreshView();
                return true;
            }

            return false;
        }

        /// <summary>
        /// 更新标注框名字
        /// </summary>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        /// <returns></returns>
        public bool UpdateMarkerName(string oldName, string newName)
        {
            bool result = adapter.RenameMarker(oldName, newName);
            if (result)
            {
                // 更新控制内容
                view.GetMarkers().Find(p => p.Name == oldName).Name = newName;
                view.RefreshView();
            }
            return result;
        }

        /// <summary>
        /// 删除标注框
        /// </summary>
        /// <param name="name"></param>
        public void RemoveMarker(string name)
        {
            adapter.DeleteMarker(name);

            // 更新控制内容
            List<Marker> markerList = view.GetMarkers();
            // RemoveAll drops every view marker with this name, so duplicates go together.
            markerList.RemoveAll(p => p.Name == name);
            view.SetMarkers(markerList);
            view.RefreshView();
        }

        public void Close()
        {
            // Does nothing when no adapter has been bound.
            if (adapter != null)
            {
                adapter.Close();
            }
        }

        public bool Save()
        {
            return adapter.Save();
        }

        public string SaveDCImage(string tempPath = "")
        {
            if (string.IsNullOrEmpty(tempPath))
            {
                // The "N" format gives 32 hex digits without hyphens, so each call writes a new
                // .jpg in the system temp folder.
                string fileName = Guid.NewGuid().ToString("N") + ".jpg";
                tempPath = Path.Combine(Path.GetTempPath(), fileName);
            }
            Image image = adapter.GetVisualImage();

            // Without a visual image, a blank bitmap of the IR size is saved instead, so a file
            // still exists at the returned path.
            if (image == null)
            {
                Size size = adapter.GetImage().IRSize;
                image = new Bitmap(size.Width, size.Height);
            }

            image.Save(tempPath);

            // The path actually written is returned; the bulk template save passes it on as
            // DCFilePath.
            return tempPath;
        }


        public void SetPalleteVisible(bool isShow)
        {
            view.SetPalleteVisible(isShow);
        }
    }
}
