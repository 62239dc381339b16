/*
 * Converts ledger DTOs into API models at two levels of detail. The list form keeps only the name,
 * id, update time and inspection point count of each ledger. The detail form rebuilds a location,
 * device, inspection point tree from the ledger's flat lists by matching LocationID and DeviceID.
 * It also attaches each point's template with its ROIs and defect rules. Both forms read
 * InspectionPointList.Count, so that list must be non-null.
 */
using PelriBex.Navitir.WebApi.Ledger.Model;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System.Collections.Generic;
using System.Linq;
using IO = System.IO;
namespace PelriBex.Navitir.WebApi.Converter
{
    public class LedgerConverter
    {
        /// <summary>
        /// 台账转台账列表
        /// </summary>
        /// <param name="ledgerDTOList"></param>
        /// <returns></returns>
        public static IEnumerable<LedgerModel> ToModel(List<LedgerDTO> ledgerDTOList)
        {
            var modelList = new List<LedgerModel>();
            // Output keeps the input order, one model per DTO.
            ledgerDTOList.ToList().ForEach(p =>
            {
                var model = new LedgerModel();
                model.SiteName = p.Name;
                model.ID = p.ID;
                model.UpdateTime = p.ModifiedDate;
                model.InspectionPointCount = p.InspectionPointList.Count;
                modelList.Add(model);
            });
            return modelList;
        }

        /// <summary>
        /// 台账转台账详情
        /// </summary>
        /// <param name="ledgerDTO"></param>
        /// <returns></returns>
        public static LedgerDetailModel ToModel(LedgerDTO ledgerDTO)
        {
            var ledgerDetailModel = new LedgerDetailModel();
            ledgerDetailModel.ID = ledgerDTO.ID;
            ledgerDetailModel.UpdateTime = ledgerDTO.ModifiedDate;
            ledgerDetailModel.SiteName = ledgerDTO.Name;
            // Counts every point of the ledger, including points whose device is not placed in the
            // tree below, so it can exceed the number of points shown.
            ledgerDetailModel.InspectionPointCount = ledgerDTO.InspectionPointList.Count;

            ledgerDetailModel.Locations = new List<LocationModel>();
            foreach (var location in ledgerDTO.LocationList)
            {
                var locationModel = new LocationModel();
                locationModel.Name = location.Name;
                locationModel.DeviceList = new List<DeviceModel>();

                // Devices are picked by ordinal string equality of LocationID with the location's
                // ID. A device whose LocationID matches no location appears nowhere in the tree.
                // Each location rescans the whole device list, giving locations times devices
                // comparisons.
                var deviceDTOList = ledgerDTO.DeviceList.FindAll(d => string.Equals(d.LocationID, location.ID));
                foreach (var device in deviceDTOList)
                {
                    var deviceModel = new DeviceModel();
                    deviceModel.Name = device.Name;
                    deviceModel.InspectionPoints = new List<InspectionPointModel>();

                    // Same grouping one level down: points join a device by DeviceID, and each
                    // device rescans the whole point list.
                    var inspectionPointDTOList = ledgerDTO.InspectionPointList.FindAll(p => string.Equals(p.DeviceID, device.ID));
                    foreach (var inspectionPoint in inspectionPointDTOList)
                    {
                        var inspectionPointModel = new InspectionPointModel();
                        inspectionPointModel.Part = inspectionPoint.Part;
                        inspectionPointModel.Phase = inspectionPoint.Phase;
                        inspectionPointModel.UpdateTime = inspectionPoint.UpdateTime;
                        inspectionPointModel.ID = inspectionPoint.ID;

                        // TemplateStatus tells whether a template exists; without one TemplateInfo
                        // stays null.
                        if (inspectionPoint.Template != null)
                        {
                            inspectionPointModel.TemplateStatus = true;
                            inspectionPointModel.TemplateInfo = new TemplateModel();
                            // Only file names are exposed for the template images, as in the daily
                            // conversion.
                            inspectionPointModel.TemplateInfo.DCPath = IO.Path.GetFileName(inspectionPoint.Template.DCPath);
                            inspectionPointModel.TemplateInfo.IRPath = IO.Path.GetFileName(inspectionPoint.Template.IRPath);
                            // TemplateROIs stays null when the target list is null or empty, since
                            // ?.Count > 0 is false for null.
                            if (inspectionPoint.Template.DetectionTargetList?.Count > 0)
                            {
                                inspectionPointModel.TemplateInfo.TemplateROIs = new List<TemplateROIＭodel>();
                                foreach (var target in inspectionPoint.Template.DetectionTargetList)
                                {
                                    var ROI = new TemplateROIＭodel();
                                    ROI.Emissivity = target.Emissivity;
                                    ROI.X = target.X;
                                    ROI.Y = target.Y;
                                    ROI.Width = target.Width;
                                    ROI.Height = target.Height;
                                    ROI.Name = target.Name;
                                    ROI.IndependentEnable = target.IndependentEnable;
                                    // A target with no rules keeps Rules null rather than an empty
                                    // list.
                                    if (target.DefectRuleList != null && target.DefectRuleList.Count > 0)
                                    {
                                        ROI.Rules = new List<RuleModel>();
                                        foreach (var defct in target.DefectRuleList)
                                        {
                                            var defctModel = new RuleModel();
                                            defctModel.Description = defct.Description;
                                            defctModel.Enable = defct.Enable;
                                            defctModel.Level = defct.Level;
                                            defctModel.Rule = defct.Rule;
                                            ROI.Rules.Add(defctModel);
                                        }
                                    }
                                    inspectionPointModel.TemplateInfo.TemplateROIs.Add(ROI);
                                }
                            }
                        }
                        else
                        {
                            inspectionPointModel.TemplateStatus = false;
                        }
                        deviceModel.InspectionPoints.Add(inspectionPointModel);
                    }
                    locationModel.DeviceList.Add(deviceModel);
                }
                ledgerDetailModel.Locations.Add(locationModel);
            }

            return ledgerDetailModel;
        }
    }
}
