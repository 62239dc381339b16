/*
 * Carries one inspect record of a point to and from the services, with its shot conditions, file
 * paths, target results and attachments. The defect verdicts are not stored. SystemDefectResult
 * and UserDefectResult are computed on every read from TargetInspectDataList, and DefectResult
 * picks between them, so changing a target's types changes all three at once.
 */
namespace NORVAVAN.PdmIR.Application.Daily.DTO
{
    using NORVAVAN.PdmIR.Application.Task.DTO;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using PelriBex.Navitir.Types;
    using NORVAVAN.PdmIR.Domain.Task.Entity;
    public class InspectDataDTO
    {
        public DataType Type { get; set; }

        public string ID { get; set; }

        public string PointID { get; set; }

        public string Weather { get; set; }

        public float WindSpeed { get; set; }

        public float Temperature { get; set; }

        public float Humidity { get; set; }

        public float Distance
        {
            get;set;
        }

        public float Emissivity
        {
            get; set;
        }

        public string IRPath { get; set; }

        public string DCPath { get; set; }

        public DateTime ShotDateTime { get; set; }
       /// <summary>
       ///  系统评估是否有缺陷
        ///  取最高的缺陷级别
       /// </summary>
        public DefectType SystemDefectResult
        {
            get {
                // Max compares the enum by its underlying value. An empty target list yields
                // Unknown instead of the exception Max throws on an empty sequence.
                return TargetInspectDataList.Select(t => t.SystemDefectType).DefaultIfEmpty(DefectType.Unknown).Max();
            }
        }
       /// <summary>
       /// 用户评估是否有缺陷
       /// 取最高的缺陷级别
       /// </summary>
        public DefectType UserDefectResult
        {
            get
            {
                return TargetInspectDataList.Select(t => t.UserDefectType).DefaultIfEmpty(DefectType.Unknown).Max();
            }
        }

        public DateTime ModifiedDateTime { get; set; }

        public List<TargetInspectDataDTO> TargetInspectDataList { get; set; }
        /// <summary>
        /// 该巡检子项的附件列表
        /// 一组可见光、红外图片
        /// </summary>
        public List<AttachmentDTO> AttachmentList { get; set; }

        public DefectType DefectResult {
            get {
                // A user verdict overrides the system one. For example, user Unknown with system X
                // gives X, while any other user value is returned as it is.
                if (UserDefectResult != DefectType.Unknown)
                {
                    return UserDefectResult;
                }
                return SystemDefectResult;
            }
        }

        public InspectDataDTO()
        {
            this.TargetInspectDataList = new List<TargetInspectDataDTO>();
            this.AttachmentList = new List<AttachmentDTO>();
        }
    }
}
