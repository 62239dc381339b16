/*
 * Plain data record for one inspection at a point: identifiers, weather and measurement settings
 * such as wind speed, temperature, humidity, distance and emissivity, the infrared and
 * visible-light file paths, shooting and modification times, separate system and user defect
 * results with user text, target and attachment lists, an update tick count and a user name. It
 * has no behaviour; every property is freely settable, and the two lists stay null until a caller
 * assigns them.
 */
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Domain.Report.Entity
{
    public class InspectionData
    {
        public string ID { get; set; }

        public string PointID { get; set; }

        public string Weather { get; set; }
        /// <summary>
        /// 风速
        /// </summary>
        public float WindSpeed { get; set; }
        /// <summary>
        /// 温度
        /// </summary>
        public float Temperature { get; set; }
        /// <summary>
        /// 湿度
        /// </summary>
        public float Humidity { get; set; }
        /// <summary>
        /// 距离
        /// </summary>
        public float Distance { get; set; }
        /// <summary>
        /// 发射率
        /// </summary>
        public float Emissivity { get; set; }

        /// <summary>
        /// 红外文件的文件路径
        /// </summary>
        public String IRPath { get; set; }
        /// <summary>
        /// 可见光文件的文件路径
        /// </summary>
        public String DCPath { get; set; }

        /// <summary>
        /// 拍摄时间
        /// </summary>
        public DateTime ShotDateTime { get; set; }

        public PelriBex.Navitir.Types.DefectType SystemDefectResult { get; set; }

        public PelriBex.Navitir.Types.DefectType UserDefectResult { get; set; }

        public string UserDefectText { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime ModifiedDateTime { get; set; }

        public List<TargetData> TargetList { get; set; }
        public List<AttachData> AttachmentList { get; set; }

        public long UpdateTicks { get; set; }

        public string UserName { get; set; }
    }
}
