/*
 * Builds one point's inspection view from its daily data and groups the same target readings two
 * ways: by inspection record in InspectDataList and by target in TargetInspectDataViewList. Each
 * reading object is added to both groupings, so a change seen through one shows in the other. A
 * target's name and deletion flag come from the point template when the template still contains
 * that target. Otherwise the target is marked deleted and keeps the name recorded with the data.
 * Records that contain no targets are left out of InspectDataList.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;

namespace NORVAVAN.PdmIR.Application.Daily.Assembler
{
    /// <summary>
    /// Point Inspect Data View Assembler.
    /// </summary>
    public class PointInspectDataViewAssembler
    {
        /// <summary>
        /// Get PointInspectDataViewDTO By PointTemplate and PointDailyData.
        /// </summary>
        /// <param name="pointTemplate"></param>
        /// <param name="pointDailyData"></param>
        /// <returns></returns>
        public static PointInspectDataViewDTO ToPointInspectDataViewDTO(PointTemplate pointTemplate,PointDailyData pointDailyData)
        {
            PointInspectDataViewDTO dto = new PointInspectDataViewDTO();
            dto.PointID = pointDailyData.PointID;
            // Records are processed in list order, so target views appear in the order each target
            // is first seen.
            foreach (DailyInspectData inspectData in pointDailyData.InspectDataList)
            {
                InspectDataDTO inspectDataDTO = new InspectDataDTO();
                foreach (TargetData td in inspectData.TargetList)
                {
                    // Looks up an existing view by target ID, giving one view per target across
                    // all records; for example, 3 records each measuring targets A and B yield 2
                    // views holding 3 readings each.
                    TargetInspectDataViewDTO targetInspectDataViewDTO = dto.TargetInspectDataViewList.Find(a => string.Equals(a.TargetID, td.ID));
                    if (targetInspectDataViewDTO == null)
                    {
                        targetInspectDataViewDTO = new TargetInspectDataViewDTO();
                        targetInspectDataViewDTO.TargetID = td.ID;

                        // Without a template, every target is treated as deleted and named from
                        // its stored data.
                        if (pointTemplate == null)
                        {
                            targetInspectDataViewDTO.IsDeleted = true;
                            targetInspectDataViewDTO.TargetName = td.Name;
                        }
                        else
                        {
                            // The template target is matched by Id against the reading's target
                            // ID.
                            InspectionTarget it = pointTemplate.InspectionTargetList.Find(t => string.Equals(t.Id, td.ID));
                            if (it == null)
                            {
                                targetInspectDataViewDTO.IsDeleted = true;
                                targetInspectDataViewDTO.TargetName = td.Name;
                            }
                            else
                            {
                                // The template's own deletion flag and current name are used, so a
                                // renamed target shows its template name.
                                targetInspectDataViewDTO.IsDeleted = it.IsDeleted;
                                targetInspectDataViewDTO.TargetName = it.Name;
                            }
                        }

                        dto.TargetInspectDataViewList.Add(targetInspectDataViewDTO);
                    }

                    // Each reading copies its target values plus the weather, distance and shot
                    // time of its enclosing record, so it stands alone inside a target view.
                    TargetInspectDataDTO targetInspectDataDTO = new TargetInspectDataDTO();
                    // The owning inspection ID is taken from the target's TaskItemID.
                    targetInspectDataDTO.InspectDataID = td.TaskItemID;
                    targetInspectDataDTO.ID = td.ID;
                    targetInspectDataDTO.Name = td.Name;
                    targetInspectDataDTO.MaxTemperature = td.MaxTemperature;
                    targetInspectDataDTO.MinTemperature = td.MinTemperature;
                    targetInspectDataDTO.Emissivity = td.Emissivity;
                    targetInspectDataDTO.SystemDefectText = td.SystemDefectText;
                    targetInspectDataDTO.SystemDefectType = td.SystemDefectType;
                    targetInspectDataDTO.UserDefectType = td.UserDefectType;
                    targetInspectDataDTO.UserDefectText = td.UserDefectText;
                    targetInspectDataDTO.Weather = inspectData.Weather;
                    targetInspectDataDTO.WindSpeed = inspectData.WindSpeed;
                    targetInspectDataDTO.Temperature = inspectData.Temperature;
                    targetInspectDataDTO.Humidity = inspectData.Humidity;
                    targetInspectDataDTO.Distance = inspectData.Distance;
                    targetInspectDataDTO.ShotDateTime = inspectData.ShotDateTime;
                    inspectDataDTO.TargetInspectDataList.Add(targetInspectDataDTO);
                    // The same reading object goes into both the record DTO and the target view.
                    targetInspectDataViewDTO.TargetInspectDataList.Add(targetInspectDataDTO);
                }

                // The record header is filled only when at least one target was added; a record
                // with no targets is dropped.
                if (inspectDataDTO.TargetInspectDataList.Count > 0)
                {
                    inspectDataDTO.Humidity = inspectData.Humidity;
                    inspectDataDTO.ID = inspectData.ID;
                    inspectDataDTO.PointID = inspectData.PointID;
                    inspectDataDTO.ModifiedDateTime = inspectData.ModifiedDateTime;
                    inspectDataDTO.ShotDateTime = inspectData.ShotDateTime;
                    inspectDataDTO.Temperature = inspectData.Temperature;
                    inspectDataDTO.Weather = inspectData.Weather;
                    inspectDataDTO.WindSpeed = inspectData.WindSpeed;
                    inspectDataDTO.IRPath = inspectData.IRPath;
                    inspectDataDTO.DCPath = inspectData.DCPath;
                    inspectDataDTO.Distance = inspectData.Distance;
                    inspectDataDTO.Emissivity = inspectData.Emissivity;
                    dto.InspectDataList.Add(inspectDataDTO);
                }
            }

            return dto;
        }
    }
}
