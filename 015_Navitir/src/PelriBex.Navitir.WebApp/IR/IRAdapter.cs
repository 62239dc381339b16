/*
 * Wraps one IR file adapter that holds the opened file and its current view mode, and exposes the
 * file's size, view mode, visible-light image, rendered IR image and rectangle markers. Because
 * that state lives in the wrapped object, Open is called first, as IRInfoModelUtil does.
 */
using PelriBex.Navitir.IR.File.Model;
using System.Collections.Generic;
using System.Drawing;
using System;

namespace PelriBex.Navitir.WebApp.IR
{
    public class IRAdapter
    {
        private Navitir.IR.File.Impl.IRFileAdapterImpl IRSDK = new Navitir.IR.File.Impl.IRFileAdapterImpl();
        /// <summary>
        /// Any exception thrown while opening is swallowed and reported as false.
        /// </summary>
        public bool Open(string fileName)
        {
            try
            {
                return IRSDK.Open(fileName);
            }
            catch (Exception)
            {
            }
            return false;
        }

        public bool Save()
        {
            return IRSDK.Save();
        }

        public Size GetSize()
        {
            return IRSDK.GetImage().IRSize;
        }

        public IRViewMode GetIRViewMode()
        {
            return IRSDK.GetViewModel();
        }

        /// <summary>
        /// The integer is cast straight to IRViewMode with no range check.
        /// </summary>
        public bool SetViewModel(int viewType)
        {
            return IRSDK.SetViewModel((IRViewMode)viewType);
        }

        public Image GetVisualImage()
        {
            return IRSDK.GetVisualImage();
        }

        /// <summary>
        /// Saves the file's current view mode, switches to the requested one, renders, and then
        /// restores the saved mode, so the caller's view mode is left as it was.
        /// </summary>
        public Image GetImage(IRViewMode iRViewMode)
        {
            var viewMode = IRSDK.GetViewModel();
            IRSDK.SetViewModel(iRViewMode);
            var image = IRSDK.GetImage().IRImage;
            IRSDK.SetViewModel(viewMode);

            return image;
        }

        public List<RetangleMarker> GetMarkerList()
        {
            return IRSDK.GetMarkerList();
        }
    }
}
