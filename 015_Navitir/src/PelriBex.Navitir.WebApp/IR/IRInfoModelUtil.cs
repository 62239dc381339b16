/*
 * Extension method that opens an IR file and returns its size, view mode and markers, and writes
 * its visible-light image and IR-mode image to temporary JPEG files whose paths go into the model.
 */
using System;
using System.IO;

namespace PelriBex.Navitir.WebApp.IR
{
    public static class IRInfoModelUtil
    {
        public static IRInfoModel GetIRInfoModel(this string irPath)
        {
            IRAdapter iRAdapter = new IRAdapter();
            // If the file fails to open, an empty model comes back, with zero sizes and null paths
            // and markers.
            if (iRAdapter.Open(irPath))
            {
                var irSize = iRAdapter.GetSize();
                var levelPropertyList = iRAdapter.GetMarkerList();
                var iRViewMode = iRAdapter.GetIRViewMode();

                var dcImage = iRAdapter.GetVisualImage();
                // Each image gets a new GUID file name in the temp folder, so repeated or
                // concurrent calls do not overwrite each other.
                var dcPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
                dcImage.Save(dcPath);

                // The IR image is always rendered in IR mode, while ViewModel still reports the
                // mode stored in the file.
                var irImage = iRAdapter.GetImage(Navitir.IR.File.Model.IRViewMode.IR);
                var irPath1 = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
                irImage.Save(irPath1);

                return new IRInfoModel()
                {
                    Height = irSize.Height,
                    Width = irSize.Width,
                    ViewModel = (int)iRViewMode,
                    IRPath = irPath1,
                    DCPath = dcPath,
                    RetangleMarkers = levelPropertyList
                };
            }
            return new IRInfoModel();
        }
    }
}
