/*
 * Contract for a controller that shows an infrared file through a bound adapter. It switches
 * between the IR, Mix and DC modes and reports the visible image and the IR size. It manages
 * rectangle markers identified by name, which can be added, updated, renamed, selected and
 * removed. Several of these calls return a bool result, and it can save the DC image or the whole
 * file.
 */
using PelriBex.Navitir.Controller.VO.IR;
using PelriBex.Navitir.Controller.ViewModel.IR;
using PelriBex.Navitir.IR.File.Adapter;
using System.Collections.Generic;
using System.Drawing;

namespace PelriBex.Navitir.Controller.IR
{
    public interface IIRViewController
    {
        void BindAdapter(IIRFileAdapter fileAdapter);
        Image GetDCImage();
        IRMode GetViewModel();
        bool SetViewMode(IRMode viewMode);
        Size GetIRSize();
        List<Marker> GetMarkerList();
        string SaveDCImage(string tempPath = "");
        bool AddRectangleMarker(MarkerRectangle marker);
        bool UpdateMarker(MarkerRectangle marker);
        void RemoveMarker(string name);
        void AttachView(IIRViewControlViewModel viewModel);
        void SelectMarker(string name);

        bool UpdateMarkerName(string oldName, string newName);
        void Close();
        void SetViewReadOnly(bool value);
        void SetPalleteVisible(bool isShow);
		bool Save();
    }
}
