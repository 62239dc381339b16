/*
 * Converts daily-inspection data between domain objects and application DTOs. Two overloads build
 * a ledger daily view. One recomputes per-point and ledger-wide defect counts from raw point daily
 * data. The other copies counts already stored in a daily view. ToDailyItemDataDTO maps one
 * inspection record, with its targets and attachments, out to a DTO, and ToDailyInspectData maps
 * an incoming DTO back into a domain record. The class keeps no state, each call builds new
 * objects, and ledger conversion is delegated to LedgerAssembler.ToLedgerDTO.
 */
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Assembler;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.User.Entity;
using NORVAVAN.PdmIR.Domain.Daily.ValObject;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;

namespace NORVAVAN.PdmIR.Application.Daily.Assembler
{
    /// <summary>
    /// Declared without an access modifier, so it is internal to this assembly; every member is
    /// static and needs no instance.
    /// </summary>
    class LedgerDailyAssembler
    {
        /// <summary>
        /// Set ledger daily view DTO by ledger and ledger daily data.
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="ledgerDailyData"></param>
        /// <returns></returns>
        internal static LedgerDailyViewDTO ToLedgerDailyViewDTO(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger, LedgerDailyData ledgerDailyData)
        {
            // The ledger-wide counters are ints, so they start at 0 before the per-point loop adds
            // to them.
            LedgerDailyViewDTO viewDTO = new LedgerDailyViewDTO();
            viewDTO.Ledger = LedgerAssembler.ToLedgerDTO(ledger);   
            // PointDailyDataList must be non-null here; unlike the view-based overload, there is
            // no null-conditional guard. Each point's counts are computed once and reused for both
            // the point entry and the ledger totals.
            ledgerDailyData.PointDailyDataList.ForEach(pointDailyData =>
            {
                PointDailyViewDTO pointView = new PointDailyViewDTO();
                pointView.PointID = pointDailyData.PointID;
                pointView.AttentionDefectCount = pointDailyData.GetAttentionCount();
                pointView.CriticalDefectCount = pointDailyData.GetCriticalCount();
                pointView.EmergencyDefectCount = pointDailyData.GetEmergencyCount();
                pointView.GeneralDefectCount = pointDailyData.GetGeneralCount();
                pointView.NormalCount = pointDailyData.GetOKCount();

                // Running ledger totals: for two points with 1 and 2 critical defects,
                // CriticalDefectCount ends at 3.
                viewDTO.AttentitionCount += pointView.AttentionDefectCount;
                viewDTO.CriticalDefectCount += pointView.CriticalDefectCount;
                viewDTO.EmergencyDefectCount += pointView.EmergencyDefectCount;
                viewDTO.GeneralDefectCount += pointView.GeneralDefectCount;
                viewDTO.NormalCount += pointView.NormalCount;

                viewDTO.PointDailyViewList.Add(pointView);
            });

            // Counts every inspection point on the ledger, including points that have no daily
            // data in this call.
            viewDTO.InspectPointCount = ledger.InspectionPointList.Count;
            viewDTO.TemplateInspectPointCount = 0;
            // Template count covers only points whose Template is set; for 5 points where 3 have
            // templates, the result is InspectPointCount 5 and TemplateInspectPointCount 3.
            var pointTemplateList=ledger.InspectionPointList.FindAll(a => a.Template != null);
            if (pointTemplateList != null)
            {
                viewDTO.TemplateInspectPointCount = pointTemplateList.Count;    
            }

           return viewDTO;
        }

        /// <summary>
        /// Set ledger daily view DTO by ledger and ledger daily view.
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="ledgerDailyView"></param>
        /// <returns></returns>
        internal static LedgerDailyViewDTO ToLedgerDailyViewDTO(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger, LedgerDailyView ledgerDailyView)
        {
            // Unlike the raw-data overload, nothing is recomputed here; the ledger-wide totals are
            // taken as stored and are not re-derived from the point list.
            LedgerDailyViewDTO viewDTO = new LedgerDailyViewDTO();
            viewDTO.Ledger = LedgerAssembler.ToLedgerDTO(ledger);
            viewDTO.AttentitionCount = ledgerDailyView.AttentitionCount;
            viewDTO.CriticalDefectCount = ledgerDailyView.CriticalDefectCount;
            viewDTO.EmergencyDefectCount = ledgerDailyView.EmergencyDefectCount;
            viewDTO.GeneralDefectCount = ledgerDailyView.GeneralDefectCount;
            viewDTO.NormalCount = ledgerDailyView.NormalCount;
            // A null point list is skipped through the null-conditional call, which leaves the
            // DTO's point list empty.
            ledgerDailyView.PointDailyViewList?.ForEach(item =>
           {
               PointDailyViewDTO pointView = new PointDailyViewDTO()
               {
                   PointID = item.PointID,
                   AttentionDefectCount = item.AttentitionCount,
                   CriticalDefectCount = item.CriticalDefectCount,
                   EmergencyDefectCount = item.EmergencyDefectCount,
                   GeneralDefectCount = item.GeneralDefectCount,
                   NormalCount = item.NormalCount,
               };
               viewDTO.PointDailyViewList.Add(pointView);
           });

            // Both point counts come from the stored view, not from the ledger object as in the
            // other overload.
            viewDTO.InspectPointCount = ledgerDailyView.InspectPointCount;
            viewDTO.TemplateInspectPointCount = ledgerDailyView.TemplateInspectPointCount;
            return viewDTO;
        }

        /// <summary>
        /// Set daily item daya DTO by DailyInspectData.
        /// </summary>
        /// <param name="dailyItemData"></param>
        /// <returns></returns>
        internal static DailyItemDataDTO ToDailyItemDataDTO(DailyInspectData dailyItemData)
        {
            DailyItemDataDTO dailyItemDataDTO=new DailyItemDataDTO();

            dailyItemDataDTO.ID = dailyItemData.ID;
            dailyItemDataDTO.Weather = dailyItemData.Weather;
            dailyItemDataDTO.WindSpeed = dailyItemData.WindSpeed;
            dailyItemDataDTO.Temperature = dailyItemData.Temperature;
            dailyItemDataDTO.Humidity = dailyItemData.Humidity;
            dailyItemDataDTO.Distance = dailyItemData.Distance;
            dailyItemDataDTO.IRPath = dailyItemData.IRPath;
            dailyItemDataDTO.DCPath = dailyItemData.DCPath;
            dailyItemDataDTO.ShotDateTime = dailyItemData.ShotDateTime;
            dailyItemDataDTO.ModifiedDateTime = dailyItemData.ModifiedDateTime;
            // The system-detected and user-assigned defect results are carried as separate fields,
            // so a user override does not replace the system value.
            dailyItemDataDTO.SystemDefectResult =dailyItemData.SystemDefectResult;
            dailyItemDataDTO.UserDefectResult =dailyItemData.UserDefectResult;

            // TargetList must be non-null; each target is copied field by field into a new DTO.
            dailyItemData.TargetList.ForEach(targetData =>
            {
                TargetInspectDataDTO target = new TargetInspectDataDTO();
                target.ID = targetData.ID;
                target.Name =targetData.Name;
                target.MaxTemperature =targetData.MaxTemperature;
                target.MinTemperature =targetData.MinTemperature;
                target.SystemDefectType =targetData.SystemDefectType;
                target.SystemDefectText =targetData.SystemDefectText;
                target.UserDefectType =targetData.UserDefectType;
                target.UserDefectText = targetData.UserDefectText;
                target.Emissivity =targetData.Emissivity;
                dailyItemDataDTO.TargetList.Add(target);
            });

            // A null attachment list is tolerated and leaves the DTO's attachment list as
            // constructed.
            if (dailyItemData.AttachmentList!=null) {
              dailyItemData.AttachmentList.ForEach(attachData =>
            {
                AttachmentDTO attachment=new AttachmentDTO();
                attachment.ID =attachData.ID;
                attachment.IRPath =attachData.IRPath;
                attachment.DCPath =attachData.DCPath;
                attachment.ShotDate =attachData.ShotDate;
                dailyItemDataDTO.AttachmentList.Add(attachment);
            }   );}

            return dailyItemDataDTO;
        }

        /// <summary>
        /// Set Daily Inspect Data by Inspect Data DTO.
        /// </summary>
        /// <param name="inspectDataDTO"></param>
        /// <returns></returns>
        public static DailyInspectData ToDailyInspectData(InspectDataDTO inspectDataDTO)
        {
            // Reverse mapping of ToDailyItemDataDTO, from an InspectDataDTO into a domain record
            // that can be stored.
            DailyInspectData dailyInspectData=new DailyInspectData();

            dailyInspectData.ID =inspectDataDTO.ID;
            dailyInspectData.Weather = inspectDataDTO.Weather;
            dailyInspectData.WindSpeed = inspectDataDTO.WindSpeed;
            dailyInspectData.Temperature = inspectDataDTO.Temperature;
            dailyInspectData.Humidity =inspectDataDTO.Humidity;
            dailyInspectData.Distance =inspectDataDTO.Distance;
            dailyInspectData.IRPath =inspectDataDTO.IRPath;
            dailyInspectData.DCPath =inspectDataDTO.DCPath;
            dailyInspectData.ShotDateTime =inspectDataDTO.ShotDateTime;
            dailyInspectData.ModifiedDateTime = inspectDataDTO.ModifiedDateTime;
            dailyInspectData.Emissivity = inspectDataDTO.Emissivity;

            // PointID ties the record back to its inspection point.
            dailyInspectData.PointID = inspectDataDTO.PointID;
            // Both lists are created here, so the returned record always has non-null lists even
            // when the DTO has no attachments.
            dailyInspectData.AttachmentList=new List<AttachData>();
            dailyInspectData.TargetList=new List<TargetData>();

            // TargetInspectDataList must be non-null; each target becomes a new domain TargetData.
            inspectDataDTO.TargetInspectDataList.ForEach(target =>
                {
                    TargetData targetData=new TargetData();
                    targetData.ID = target.ID;
                    targetData.Name = target.Name;
                    targetData.MaxTemperature = target.MaxTemperature;
                    targetData.MinTemperature = target.MinTemperature;
                    targetData.SystemDefectType = target.SystemDefectType;
                    targetData.SystemDefectText = target.SystemDefectText;
                    targetData.UserDefectType = target.UserDefectType;
                    targetData.UserDefectText = target.UserDefectText;
                    targetData.Emissivity = target.Emissivity;
                    dailyInspectData.TargetList.Add(targetData);
                });

            // When the DTO has no attachments, the record keeps the empty list created above.
            if (inspectDataDTO.AttachmentList != null)
            {
                inspectDataDTO.AttachmentList.ForEach(attachment =>
                    {
                        AttachData attachData = new AttachData();
                        attachData.ID = attachment.ID;
                        attachData.IRPath = attachment.IRPath;
                        attachData.DCPath = attachment.DCPath;
                        attachData.ShotDate = attachment.ShotDate;
                        dailyInspectData.AttachmentList.Add(attachData);
                    });
            }

            return dailyInspectData;
        }
    }
}
