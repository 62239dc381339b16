/*
 * Turns ledger statistics DTOs into view models for the overview pages, as stateless extension or
 * static methods. Each method copies per-ledger, per-point or per-target counts into model rows
 * and sets every Unknown count to zero. The ledger overview and daily ledger methods sum their
 * totals from the rows they built. The single-ledger point method and the target method instead
 * copy totals straight from the input DTO, so those totals are not recomputed from the rows.
 */
using PelriBex.Navitir.WebApp.Overview.ViewModel;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Statistics.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelriBex.Navitir.WebApp.Overview.Converter
{
    public static class LedgerConvert
    {
        /*
         * 获取台账总览信息
         */
        public static LedgerOverViewModel ToLedgerOverViewModel(this List<LedgerInspectionStatisticsDTO> ledgerInspectionStatisticsDTOs)
        {
            // LedgerInfoList starts empty, so an empty input list yields a model with no rows and
            // every total at zero.
            LedgerOverViewModel ledgerOverViewModel = new LedgerOverViewModel();
            // Each statistics entry becomes one row in input order; every entry must have a Ledger
            // with a non-null InspectionPointList, since both are dereferenced.
            ledgerInspectionStatisticsDTOs.ForEach(a =>
            {
                // PointCount counts every inspection point of the ledger, while HaveModelCount,
                // set below, counts only the points that have a Template.
                LedgerInfoModel ledgerInfo = new LedgerInfoModel()
                {
                    LedgerID = a.Ledger.ID,                                                         //台账ID
                    Name = a.Ledger.Name,                                                           //台账名称
                    CreateDate = a.Ledger.CreateDate,                                               //创建日期
                    PointCount = a.Ledger.InspectionPointList.Count,                                //测点数
                    Attention = a.AttentionCount,                                                   //关注数
                    Critical = a.CriticalDefectCount,                                               //危急数
                    Emergency = a.EmergencyDefectCount,                                             //严重数
                    General = a.GeneralDefectCount,                                                 //一般数
                    Normal = a.NormalCount,                                                         //正常数
                    Unknown = 0                                                                     //未知数
                };
                // For a ledger with five points of which two have a Template, PointCount is 5 and
                // HaveModelCount is 2.
                List<InspectionPointDTO> result = a.Ledger.InspectionPointList.FindAll(b => b.Template != null);
                if (result == null)
                {
                    ledgerInfo.HaveModelCount = 0;
                }
                else
                {
                     ledgerInfo.HaveModelCount = result.Count;                                       //具备模板量
                }   
               
                ledgerOverViewModel.LedgerInfoList.Add(ledgerInfo);
            });
            // Totals are summed from the rows just built, so two ledgers with Attention 3 and 4
            // give an overview Attention of 7.
            ledgerOverViewModel.Attention = ledgerOverViewModel.LedgerInfoList.Sum(a => a.Attention);                   //关注
            ledgerOverViewModel.Critical = ledgerOverViewModel.LedgerInfoList.Sum(a => a.Critical);                     //危急
            ledgerOverViewModel.Emergency = ledgerOverViewModel.LedgerInfoList.Sum(a => a.Emergency);                   //严重
            ledgerOverViewModel.General = ledgerOverViewModel.LedgerInfoList.Sum(a => a.General);                       //一般
            ledgerOverViewModel.Normal = ledgerOverViewModel.LedgerInfoList.Sum(a => a.Normal);                         //正常
            // This stays zero, because every row's Unknown was set to zero above.
            ledgerOverViewModel.Unknown = ledgerOverViewModel.LedgerInfoList.Sum(a => a.Unknown);                       //未知
            // Gives the total number of inspection points across all ledgers, not only the points
            // that have templates.
            ledgerOverViewModel.PointCount = ledgerOverViewModel.LedgerInfoList.Sum(a => a.PointCount);                 //测点数量
            return ledgerOverViewModel;
        }

        /**
         * 获取台账检测总览，按照检测点进行统计
         */
        public static LedgerInspectPointInfoModel ToLedgerInspectPointInfoModel(this LedgerInspectionStatisticsDTO ledgerInspectionStatistics){

            // Ledger-level counts come from the DTO's own totals and are not summed from the point
            // rows built below.
            LedgerInspectPointInfoModel ledgerInspectPointInfo = new LedgerInspectPointInfoModel()
            {
                LedgerID = ledgerInspectionStatistics.Ledger.ID,                                                        //台账ID
                Name = ledgerInspectionStatistics.Ledger.Name,                                                          //台账名称
                CreateDate = ledgerInspectionStatistics.Ledger.CreateDate,                                              //创建日期
                Attention = ledgerInspectionStatistics.AttentionCount,                                                  //关注数
                Critical = ledgerInspectionStatistics.CriticalDefectCount,                                              //危急数
                Emergency = ledgerInspectionStatistics.EmergencyDefectCount,                                            //严重数
                General = ledgerInspectionStatistics.GeneralDefectCount,                                                //一般数
                Normal = ledgerInspectionStatistics.NormalCount,                                                        //正常数
                Unknown = 0,                                                                                             //未知数
                InspectPointInfoList = new List<InspectPointInfoModel>()
            };

            // Adds one row per point statistics entry in input order, keyed by PointID;
            // PointInspectionStaticsList must not be null.
            ledgerInspectionStatistics.PointInspectionStaticsList.ForEach(a =>
                {
                    ledgerInspectPointInfo.InspectPointInfoList.Add(new InspectPointInfoModel
                    {
                        Attention = a.AttentionCount,                                               //关注数
                        Critical = a.CriticalDefectCount,                                           //危急数
                        Emergency = a.EmergencyDefectCount,                                         //严重数
                        General = a.GeneralDefectCount,                                             //一般数
                        Normal = a.NormalCount,                                                     //正常数
                        Unknown = 0,                                                                   //未知数
                        PointID = a.PointID                                              //测点ID
                    });
                }
                );

            return ledgerInspectPointInfo;
        }

        /// <summary>
        /// Builds the daily view for one ledger. ledgerDailyViewDTO supplies per-point daily
        /// counts, inspectionPointDTOList selects which points are kept, and ledgerDTO supplies
        /// each kept point's device, location, part and phase.
        /// </summary>
        public static DailyLedgerInfoModel ToDailyLedgerInfoModel(LedgerDTO ledgerDTO,LedgerDailyViewDTO ledgerDailyViewDTO, 
                                                                    List<InspectionPointDTO> inspectionPointDTOList){
            // The row list is created up front so the loop can add to it, and no matching points
            // leaves it empty with zero totals.
            DailyLedgerInfoModel dailyLedgerInfoModel = new DailyLedgerInfoModel()
            {
                DailyPointInfoList = new List<DailyPointInfoModel>()
            };

            ledgerDailyViewDTO.PointDailyViewList.ForEach(a=> 
                {
                    // Points missing from inspectionPointDTOList are dropped, and IDs are matched
                    // with String.Equals, which is ordinal and case-sensitive. For example, with
                    // daily rows P1 (Critical 1) and P2 (Critical 2) and only P2 in the list, one
                    // row is produced and the Critical total is 2.
                    if (inspectionPointDTOList.Exists(b => String.Equals(a.PointID, b.ID)))
                    {
                        // Details come from the ledger's full point list, not from
                        // inspectionPointDTOList. The point must therefore also exist in
                        // ledgerDTO, and its DeviceID and LocationID must match entries in
                        // DeviceList and LocationList, because their names are read without null
                        // checks.
                        InspectionPointDTO pointDTO = ledgerDTO.InspectionPointList.Find(b => String.Equals(a.PointID, b.ID));
                        DeviceDTO deviceDTO = ledgerDTO.DeviceList.Find(b => String.Equals(pointDTO.DeviceID,b.ID));
                        LocationDTO locationDTO = ledgerDTO.LocationList.Find(b => String.Equals(pointDTO.LocationID, b.ID));
                        // The daily attention figure is read from AttentionDefectCount, while the
                        // ledger statistics DTOs use AttentionCount.
                        dailyLedgerInfoModel.DailyPointInfoList.Add(new DailyPointInfoModel
                        {
                            Attention = a.AttentionDefectCount,                                               //关注数
                            Critical = a.CriticalDefectCount,                                                   //危急数
                            Emergency = a.EmergencyDefectCount,                                                 //严重数
                            General = a.GeneralDefectCount,                                                     //一般数
                            Normal = a.NormalCount,                                                             //正常数
                            Unknown = 0,                                                                        //未知数
                            PointID= a.PointID,
                            Location=locationDTO.Name,
                            Device=deviceDTO.Name,
                            Part=pointDTO.Part,
                            Phase=pointDTO.Phase
                        });
                    }
                }
            );

            

            // Totals cover only the rows kept by the filter above, so filtered-out points add
            // nothing.
            dailyLedgerInfoModel.Attention = dailyLedgerInfoModel.DailyPointInfoList.Sum(a => a.Attention);                   //关注
            dailyLedgerInfoModel.Critical = dailyLedgerInfoModel.DailyPointInfoList.Sum(a => a.Critical);                     //危急
            dailyLedgerInfoModel.Emergency = dailyLedgerInfoModel.DailyPointInfoList.Sum(a => a.Emergency);                   //严重
            dailyLedgerInfoModel.General = dailyLedgerInfoModel.DailyPointInfoList.Sum(a => a.General);                       //一般
            dailyLedgerInfoModel.Normal = dailyLedgerInfoModel.DailyPointInfoList.Sum(a => a.Normal);                         //正常
            dailyLedgerInfoModel.Unknown = dailyLedgerInfoModel.DailyPointInfoList.Sum(a => a.Unknown);                       //未知
            
            return dailyLedgerInfoModel;
        }

        /// <summary>
        /// Builds the daily view for one inspection point, with one row per measurement target
        /// labelled by its TargetName.
        /// </summary>
        public static DailyTargetInfoModel ToDailyTargetInfoModel(PointInspectDataViewDTO pointInspectDataViewDTO)
        {
            // Point totals are copied from the DTO and are not summed from the target rows.
            DailyTargetInfoModel dailyLedgerInfoModel = new DailyTargetInfoModel()
            {
                Attention = pointInspectDataViewDTO.AttentitionCount,                                                   //关注数
                Critical = pointInspectDataViewDTO.CriticalDefectCount,                                               //危急数
                Emergency = pointInspectDataViewDTO.EmergencyDefectCount,                                             //严重数
                General = pointInspectDataViewDTO.GeneralDefectCount,                                                 //一般数
                Normal = pointInspectDataViewDTO.NormalCount,                                                         //正常数
                Unknown = 0,                                                                                     //未知数
                DailyPointTargetInfoList = new List<DailyPointTargetInfoModel>()
            };

            pointInspectDataViewDTO.TargetInspectDataViewList.ForEach(a =>
               {
                   // Target rows keep input order; TargetInspectDataViewList must not be null.
                   dailyLedgerInfoModel.DailyPointTargetInfoList.Add(new DailyPointTargetInfoModel
                   {
                       Attention = a.AttentitionCount,                                               //关注数
                       Critical = a.CriticalDefectCount,                                                   //危急数
                       Emergency = a.EmergencyDefectCount,                                                 //严重数
                       General = a.GeneralDefectCount,                                                     //一般数
                       Normal = a.NormalCount,                                                             //正常数
                       Unknown = 0,                                                                        //未知数
                       Name=a.TargetName
                   });
               });

            return dailyLedgerInfoModel;
        }

        
    }
}
