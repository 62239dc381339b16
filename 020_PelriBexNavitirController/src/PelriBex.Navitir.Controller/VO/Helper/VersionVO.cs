/*
 * Describes one version by its size, version string and log, all held as text.
 */
using System;

namespace PelriBex.Navitir.Controller.VO.Helper
{
    public class VersionVO
    {
        public string Size { get; set; }
        public string Version { get; set; }
        public string Log { get; set; }
    }
}
