/*
 * Carries one task item for a test point: shooting conditions, emissivity, infrared and visible
 * image paths, system and user defect verdicts, and modification time. It also holds the point and
 * device names, per-target readings and supplementary attachments. SaveLocalTaskService maps it to
 * a domain item through TaskAssembler.ToTaskItem.
 */
using PelriBex.Navitir.Types;
using System;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Task.DTO
{
    public class TaskItemDTO
    {
        public string ID { get; set; }

        public string Weather { get; set; }

        public float WindSpeed { get; set; }

        public float Temperature { get; set; }

        public float Humidity { get; set; }

        public float Distance { get; set; }

        public float Emissivity { get; set; }

        public string IRPath { get; set; }

        public string DCPath { get; set; }

        public DateTime ShotDate { get; set; }

        /// <summary>
        /// Unlike TargetInspectDataDTO, this class derives no combined result; both verdicts are
        /// passed along as they are.
        /// </summary>
        public DefectType SystemDefectType { get; set; }

        public DefectType UserDefectType { get; set; }

        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// 测试点ID
        /// </summary>
        public string PointId { get; set; }
        /// <summary>
        /// 测试点名称
        /// </summary>
        public string PointName { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get; set; }

        public List<TargetInspectDataDTO> TargetList { get; set; }

        public List<AttachmentDTO> AttachmentList { get; set; }
    }
}
