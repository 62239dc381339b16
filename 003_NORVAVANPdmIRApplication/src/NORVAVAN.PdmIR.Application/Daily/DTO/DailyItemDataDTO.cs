/*
 * Carries one daily inspection item between layers: shot conditions, the IRPath and DCPath files,
 * system and user defect verdicts, and its inspected targets and attachments. Unlike
 * InspectDataDTO, both verdicts here are plain settable values and are not derived from the
 * targets.
 */
namespace NORVAVAN.PdmIR.Application.Daily.DTO
{
    using NORVAVAN.PdmIR.Application.Task.DTO;
    using System;
    using System.Collections.Generic;

    using PelriBex.Navitir.Types;

    public class DailyItemDataDTO
    {
        public string ID { get; set; }

        public string Weather { get; set; }

        public float WindSpeed { get; set; }

        public float Temperature { get; set; }

        public float Humidity { get; set; }

        public float Distance { get; set; }

        public string IRPath { get; set; }

        public string DCPath { get; set; }

        public DateTime ShotDateTime { get; set; }
               
        public DefectType SystemDefectResult
        {
            get;set;
        }

        public DefectType UserDefectResult
        {
            get ;set ;
        }

        public DateTime ModifiedDateTime { get; set; }

        public List<TargetInspectDataDTO> TargetList { get; set; }

        public List<AttachmentDTO> AttachmentList { get; set; }



        /// <summary>
        /// Both lists start empty, so callers can add to them without a null check.
        /// </summary>
        public DailyItemDataDTO()
        {
            this.TargetList = new List<TargetInspectDataDTO>();
            this.AttachmentList = new List<AttachmentDTO>();
        }
    }
}
