/*
 * Carries an IR file's pixel size, its view mode as an integer, the paths of two exported JPEGs,
 * and its rectangle markers.
 */
using System.Collections.Generic;
using PelriBex.Navitir.IR.File.Model;

namespace PelriBex.Navitir.WebApp.IR
{
    public class IRInfoModel
    {
        public int Height { get; set; }
        public int Width { get; set; }
        public int ViewModel { get; set; }
        public string IRPath { get; set; }
        public string DCPath { get; set; }
        public List<RetangleMarker> RetangleMarkers { get; set; }
    }
}
