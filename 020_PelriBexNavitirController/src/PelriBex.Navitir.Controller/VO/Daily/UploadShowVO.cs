/*
 * Pairs an index with an upload message.
 */
using System;

namespace PelriBex.Navitir.Controller.VO.Daily
{
    public class UploadShowVO
    {
        public int Index { get; set; }

        public string Message { get; set; }
    }
}
