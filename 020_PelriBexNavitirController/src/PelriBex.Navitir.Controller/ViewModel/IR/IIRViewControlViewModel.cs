/*
 * Image viewer control contract. The controller sets the image, palette, marker list and selected
 * marker, toggles read-only mode and palette display, reads the markers back, and refreshes or
 * clears the view.
 */
namespace PelriBex.Navitir.Controller.ViewModel.IR
{
    using PelriBex.Navitir.Controller.VO.IR;
    using System.Collections.Generic;
    using System.Drawing;

    public interface IIRViewControlViewModel
    {
        void SetReadOnly(bool value);

        void SetIRInfo(Image image);

        void SetPalette(PaletteDataVO paletteData);

        void SetSelectMarker(string name);

        void SetMarkers(List<Marker> markerList);

        void SetPalleteVisible(bool isShow);

        List<Marker> GetMarkers();

        void RefreshView();

        void Clear();
    }
}
