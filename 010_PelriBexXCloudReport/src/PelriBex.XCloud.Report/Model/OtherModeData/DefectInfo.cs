/*
 * One row of the abnormal-device table in the Word report; each BookMark attribute names the
 * template bookmark its property fills. ReportDataDeviceInfos builds these rows and raises Max to
 * the highest target Max it finds.
 */
using PelriBex.XCloud.Report.WordUtils;
using System;

namespace PelriBex.XCloud.Report.Model.OtherModeData
{
    /// <summary>
    /// 异常设备缺陷
    /// </summary>
    public class DefectInfo
    {
        [BookMark("Index")]
        public int Index { get; set; }
        [BookMark("Location")]
        public string Location { get; set; }
        [BookMark("Device")]
        public string Device { get; set; }
        [BookMark("Max")]
        public float Max { get; set; }
        [BookMark("DefectType")]
        public string DefectType { get; set; }
        [BookMark("DefectText")]
        public string DefectText { get; set; }
        [BookMark("PointInfo")]
        public TestPoint PointInfo { get; set; }
    }
}
