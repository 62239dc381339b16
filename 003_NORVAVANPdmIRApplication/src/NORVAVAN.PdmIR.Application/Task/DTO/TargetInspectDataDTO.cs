/*
 * Holds the temperature reading for one target within a shot. This covers weather, wind, humidity,
 * ambient temperature, distance, emissivity, and the target's maximum and minimum temperatures. It
 * also carries two defect verdicts, one from the system and one from the user, and DefectResult
 * picks which of them counts.
 */
using PelriBex.Navitir.Types;
using System;

namespace NORVAVAN.PdmIR.Application.Task.DTO
{
    /// <summary>
    /// 单个目标测温信息
    /// </summary>
    public class TargetInspectDataDTO
    {
        public string InspectDataID { get; set; }
        public string ID { get; set; }
        public string Name { get; set; }
        public string Weather { get; set; }
        public float WindSpeed { get; set; }
        public float Temperature { get; set; }
        public float Humidity { get; set; }
        public float Distance { get; set; }
        public DateTime ShotDateTime { get; set; }
        public float MaxTemperature { get; set; }
        public float MinTemperature { get; set; }
        public DefectType SystemDefectType{ get; set; }
        public string SystemDefectText { get; set; }
        public DefectType UserDefectType { get; set; }
        public string UserDefectText { get; set; }
        /// <summary>
        /// 热图系数
        /// </summary>
        public float Emissivity { get; set; }

        /// <summary>
        /// 缺陷结果
        /// </summary>
        public DefectType DefectResult
        {
            get
            {
                // The user's verdict replaces the system's whenever it is anything other than
                // DefectType.Unknown. For example, system verdict S with user Unknown yields S,
                // and any other user value yields that user value. A user value of Unknown can
                // therefore never override the system's verdict.
                if (UserDefectType != DefectType.Unknown)
                {
                    return UserDefectType;
                }
                return SystemDefectType;
            }
        }
    }
}
