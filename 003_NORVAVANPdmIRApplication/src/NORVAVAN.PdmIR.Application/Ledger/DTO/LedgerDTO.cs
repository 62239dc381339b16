/*
 * Data carriers for a ledger and its tree of locations, devices and inspection points, plus a
 * summary row per ledger. The lists on LedgerDTO and DeviceDTO are created in their constructors,
 * so a new instance starts with empty lists rather than null. InspectionPointDTO adds two derived
 * views. One is a display name built from phase and part. The other is a template state, chosen
 * from the cloud flag and the attached template.
 */
using System.Collections.Generic;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Application.Ledger.DTO
{
    public class LedgerInfoDTO
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string CreateDate { get; set; }

        public string ModifiedDate { get; set; }
        public string UserName { get; set; }
        public int InspectPointCount { get; set; }
        public int TemplateInspectPointCount { get; set; }
    }

    public class DeviceDTO
    {
        public DeviceDTO()
        {
            this.InspectionPointList = new List<InspectionPointDTO>();
        }

        public string ID { get; set; }
        public string Name { get; set; }
        public string LocationID { get; set; }
        public string DeviceNo { get; set; }
        public int Index { get; set; }
        /// <summary>
        /// The counts are stored values, and nothing here recomputes them from InspectionPointList.
        /// </summary>
        public int InspectPointCount { get; set; }
        public int TemplateInspectPointCount { get; set; }
        public List<InspectionPointDTO> InspectionPointList { get; set; }

    }

    public class InspectionPointDTO
    {
        public string ID { get; set; }
        public string Part { get; set; }
        public string Phase { get; set; }
        public string DeviceID { get; set; }
        public string LocationID { get; set; }
        public string DatFilePath { get; set; }
        public string UpdateTime { get; set; }
        public bool IsCloudTemplate { get; set; }
        /// <summary>
        /// No constructor creates this list, so it stays null until it is set.
        /// </summary>
        public List<string> RelationIDList { get; set; }
        public PointTemplateDTO Template { get; set; }
        /// <summary>
        /// Joins phase and part with a hyphen, and drops both the phase and the hyphen when the
        /// phase is null or empty: Phase "A" with Part "P1" gives "A-P1", and Phase null gives
        /// "P1".
        /// </summary>
        public string GetPointName()
        {
            return (string.IsNullOrEmpty(this.Phase) ? "" : this.Phase + "-") + this.Part;
        }

        /// <summary>
        /// A cloud template reports Template whatever is attached. Otherwise an attached template
        /// reports its own State, and with neither the result is Default.
        /// </summary>
        public TemplateState GetTemplateState()
        {
            if (this.IsCloudTemplate)
            {
                return TemplateState.Template;
            }

            if (this.IsTemplateValid)
            {
                return this.Template.State;
            }

            return TemplateState.Default;
        }

        /// <summary>
        /// Valid means only that a template object is attached; its contents are not checked.
        /// </summary>
        public bool IsTemplateValid
        {
            get
            {
                return Template != null;
            }
        }
    }


    public class LedgerDTO
    {
        public LedgerDTO()
        {
            this.LocationList = new List<LocationDTO>();
            this.DeviceList = new List<DeviceDTO>();
            this.InspectionPointList = new List<InspectionPointDTO>();
        }
        /// <summary>
        /// 台账ID
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 台账名
        /// </summary>
        public string Name { set; get; }
        /// <summary>
        /// 创建日期
        /// </summary>
        public string CreateDate { get; set; }
        /// <summary>
        /// 最后修改日期
        /// </summary>
        public string ModifiedDate { get; set; }
        /// <summary>
        /// 检测点总数
        /// </summary>
        public int InspectPointCount { get; set; }
        /// <summary>
        /// 模板检测点总数
        /// </summary>
        public int TemplateInspectPointCount { get; set; }
        /// <summary>
        /// 地点信息
        /// </summary>
        public List<LocationDTO> LocationList { get; set; }
        /// <summary>
        /// 设备信息
        /// </summary>
        public List<DeviceDTO> DeviceList { get; set; }
        /// <summary>
        /// 检测点包
        /// </summary>
        public List<InspectionPointDTO> InspectionPointList { get; set; }
    }
}
