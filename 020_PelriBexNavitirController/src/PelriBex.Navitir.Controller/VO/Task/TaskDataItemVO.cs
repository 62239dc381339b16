/*
 * Describes one inspection data item: location, device and point, whether the point has a
 * template, weather readings, IR and DC image paths, shot and modified times, extra image pairs in
 * ExtDatas and per-target results in TargetDatas.
 */
using System;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.VO.Task
{
    public class TaskDataItemVO
    {
        public string LocationName { get; set; }
        public string DevcieName { get; set; }
        public string PointName { get; set; }
        public string PointID { get; set; }
        public bool HasPointTemplate { get; set; }
        public float Humidity { get; set; }
        /// <summary>
        /// Temperature is a double while Humidity and Distance are floats and WindSpeed is text, so
        /// each field needs its own conversion.
        /// </summary>
        public double Temperature { get; set; }
        public string Weather { get; set; }
        public string WindSpeed { get; set; }
        public float Distance { get; set; }
        public string IRImagePath { get; set; }
        public string DCImagePath { get; set; }
        public DateTime ShotDateTime { get; set; }
        public DateTime ModifiedDateTime { get; set; }
        public List<DataItemExtDataVO> ExtDatas { get; set; }
        public List<TaskDataItemTargetVO> TargetDatas { get; set; }
    }

    public class DataItemExtDataVO
    {
        public string IRImagePath { get; set; }
        public string DCImagePath { get; set; }
    }

    /// <summary>
    /// Each target keeps its maximum temperature with system and user defect grades; only the user
    /// grade has accompanying text.
    /// </summary>
    public class TaskDataItemTargetVO
    {
        public string Name { get; set; }
        public float MaxTemperature { get; set; }
        public PelriBex.Navitir.Types.DefectType SystemDefectType { get; set; }
        public PelriBex.Navitir.Types.DefectType UserDefectType { get; set; }
        public string UserDefectText { get; set; }
    }
}
