/*
 * Holds one stored IP segment with its ID, creation date as text, and a remark.
 */
namespace PelriBex.Navitir.Controller.VO.Device
{
    public class IPSegmentVO
    {
        public string ID { get; set; }

        public string CreateDate { get; set; }

        public string Remark { get; set; }

        public string IPSegment { get; set; }
    }
}
