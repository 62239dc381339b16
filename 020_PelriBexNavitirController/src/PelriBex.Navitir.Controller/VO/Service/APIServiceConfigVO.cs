/*
 * Holds the API service's running flag, start time and whether it starts automatically.
 */
using System;

namespace PelriBex.Navitir.Controller.VO.Service
{
    public class APIServiceConfigVO
    {
        public bool IsRunning { get; set; }
        public DateTime StartDateTime { get; set; }
        public bool AutoStartEnable { get; set; }
    }
}
