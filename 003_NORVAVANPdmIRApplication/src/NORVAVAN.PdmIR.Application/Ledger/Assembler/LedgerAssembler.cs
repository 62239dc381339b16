/*
 * Converts between the domain ledger entities and the application DTOs using static methods that
 * hold no state. Going out, a ledger becomes either a summary row with point counts or a full
 * LedgerDTO. In the full DTO, locations and devices carry their own point counts and enabled
 * points are nested under their device. Point templates, their inspection targets and their
 * diagnosis rules are copied along the way. Coming back, ToLedger rebuilds a local ledger from a
 * LedgerDTO and uses ToPointTemplate for each template. PointTemplateAssembler offers the
 * template-to-DTO direction on its own and maps the same fields as the private helper in
 * LedgerAssembler.
 */
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using System;

namespace NORVAVAN.PdmIR.Application.Ledger.Assembler
{
    public class LedgerAssembler
    {
        /// <summary>
        /// Builds one summary row per ledger; a null input gives an empty list, never null.
        /// UserName is filled from the entity's UserCode. Each ledger's InspectionPointList must be
        /// non-null because its Count is read. For a ledger with 6 points of which 2 have a
        /// Template, the row gets InspectPointCount 6 and TemplateInspectPointCount 2, with
        /// disabled points included.
        /// </summary>
        public static List<LedgerInfoDTO> ToLedgerInfoList(List<Domain.Ledger.Entity.Ledger> ledgers)
        {
            List<LedgerInfoDTO> result = new List<LedgerInfoDTO>();
            if (ledgers != null)
            {
                foreach (var item in ledgers)
                {
                    LedgerInfoDTO ledgerInfoDTO = new LedgerInfoDTO()
                    {
                        ID = item.ID,
                        Name = item.Name,
                        CreateDate = item.CreateDate,
                        UserName = item.UserCode,
                        ModifiedDate = item.ModifiedDate,
                        InspectPointCount = item.InspectionPointList.Count,
                        TemplateInspectPointCount = 0
                    };

                    List<Domain.Ledger.Entity.InspectionPoint> lits = item.InspectionPointList.FindAll((Domain.Ledger.Entity.InspectionPoint a) => { return a.Template != null; });
                    if (lits != null)
                    {
                        ledgerInfoDTO.TemplateInspectPointCount = lits.Count;
                    }

                    result.Add(ledgerInfoDTO);
                }
            }
            return result;
        }

        /// <summary>
        /// Maps each ledger through ToLedgerDTO in order. A null input yields an empty list, but a
        /// null element inside the list is passed to ToLedgerDTO, which reads its members.
        /// </summary>
        public static List<LedgerDTO> ToLedgerList(List<Domain.Ledger.Entity.Ledger> ledgers)
        {
            List<LedgerDTO> ledgerDTOs = new List<LedgerDTO>();
            ledgers?.ForEach(a => ledgerDTOs.Add(ToLedgerDTO(a)));

            return ledgerDTOs;
        }

        /// <summary>
        /// Builds the full DTO tree in three passes over the ledger's lists: locations, then
        /// devices, then points. The counts use every point, while the point lists receive only
        /// enabled ones. With 5 points, 2 of them templated and 1 disabled, InspectPointCount is 5,
        /// TemplateInspectPointCount is 2 and InspectionPointList holds 4. The entity's UserCode is
        /// not copied here.
        /// </summary>
        public static LedgerDTO ToLedgerDTO(Domain.Ledger.Entity.Ledger ledger)
        {
            LedgerDTO ledgerDTO = new LedgerDTO()
            {
                ID = ledger.ID,
                Name = ledger.Name,
                CreateDate = ledger.CreateDate,
                ModifiedDate = ledger.ModifiedDate,
                InspectPointCount = ledger.InspectionPointList.Count,
                TemplateInspectPointCount = ledger.InspectionPointList.FindAll((Domain.Ledger.Entity.InspectionPoint a) => { return a.Template != null; }).Count
            };

            // A point belongs to a location when point.LocationID equals the location's ID under
            // ordinal string.Equals, where two nulls also count as equal. Location counts, like
            // the ledger counts, include disabled points.
            ledger.LocationList.ForEach(a =>
            {
                LocationDTO location = new LocationDTO
                {
                    ID = a.ID,
                    Name = a.Name,
                    LedgerID = a.LedgerID,
                    LocationID = a.LocationID,
                    Index = a.Index,
                };
                List<Domain.Ledger.Entity.InspectionPoint> locationPoints = ledger.InspectionPointList.FindAll((Domain.Ledger.Entity.InspectionPoint point) => { return string.Equals(point.LocationID, location.ID); });
                location.InspectPointCount = locationPoints.Count;
                location.TemplateInspectPointCount = locationPoints.FindAll((Domain.Ledger.Entity.InspectionPoint point) => { return point.Template != null; }).Count;
                ledgerDTO.LocationList.Add(location);

            });

            // Devices must be added before the point pass below, because that pass attaches each
            // enabled point to its device's InspectionPointList, which starts empty here.
            ledger.DeviceList.ForEach(a =>
            {
                DeviceDTO device = new DeviceDTO
                {
                    ID = a.ID,
                    Name = a.Name,
                    DeviceNo = a.DeviceNo,
                    LocationID = a.LocationID,
                    Index = a.Index,
                    InspectionPointList = new List<InspectionPointDTO>()
                };

                // Device counts match point.DeviceID against the device ID in the same way, with
                // disabled points included.
                List<Domain.Ledger.Entity.InspectionPoint> devicePoints = ledger.InspectionPointList.FindAll((Domain.Ledger.Entity.InspectionPoint point) => { return string.Equals(point.DeviceID, device.ID); });
                device.InspectPointCount = devicePoints.Count;
                device.TemplateInspectPointCount = devicePoints.FindAll((Domain.Ledger.Entity.InspectionPoint point) => { return point.Template != null; }).Count;

                ledgerDTO.DeviceList.Add(device);
            });

            // Each enabled point becomes a single DTO object that is placed both in the flat list
            // and in the list of the first device whose ID equals its DeviceID. A point with no
            // matching device appears only in the flat list. HaveTemplate is exposed as
            // IsCloudTemplate, and a null Template stays null.
            ledger.InspectionPointList.ForEach(a =>
            {
                if (a.IsEnabled)
                {

                    InspectionPointDTO point = new InspectionPointDTO()
                    {
                        ID = a.ID,
                        Part = a.Part,
                        Phase = a.Phase,
                        DeviceID = a.DeviceID,
                        DatFilePath = a.DatFilePath,
                        LocationID = a.LocationID,
                        UpdateTime = a.UpdateDate,
                        IsCloudTemplate = a.HaveTemplate,
                        RelationIDList = a.RelationIDList,
                        Template = ToPointTemplateDTO(a.Template)
                    };
                    // The emptiness check skips the device lookup when the ledger has no devices;
                    // the point is still added to the flat list below.
                    if (ledgerDTO.DeviceList != null && ledgerDTO.DeviceList.Count > 0)
                    {
                        ledgerDTO.DeviceList.Find((DeviceDTO d) => { return string.Equals(d.ID, a.DeviceID); })?.InspectionPointList.Add(point);
                    }
                    ledgerDTO.InspectionPointList.Add(point);

                }
            });

            return ledgerDTO;
        }

        /// <summary>
        /// Rebuilds an entity with DataSourceType.LOCAL, whatever the DTO's origin. Only part of
        /// the DTO is read: location and device Index, the devices' nested point lists and the
        /// counts are ignored. Points are not given IsEnabled, RelationIDList or HaveTemplate
        /// values from the DTO. The DTO's three lists must be non-null because ForEach is called on
        /// them directly.
        /// </summary>
        public static Domain.Ledger.Entity.Ledger ToLedger(LedgerDTO ledgerDTO)
        {
            Domain.Ledger.Entity.Ledger ledger = new Domain.Ledger.Entity.Ledger(Domain.Ledger.Entity.DataSourceType.LOCAL)
            {
                ID = ledgerDTO.ID,
                Name = ledgerDTO.Name,
                CreateDate = ledgerDTO.CreateDate,
                ModifiedDate = ledgerDTO.ModifiedDate,

                LocationList = new List<Domain.Ledger.Entity.Location>(),
                DeviceList = new List<Domain.Ledger.Entity.Device>(),
                InspectionPointList = new List<Domain.Ledger.Entity.InspectionPoint>()
            };

            ledgerDTO.LocationList.ForEach(a =>
            {
                ledger.LocationList.Add(new Domain.Ledger.Entity.Location
                {
                    ID = a.ID,
                    Name = a.Name,
                    LedgerID = a.LedgerID,
                    LocationID = a.LocationID
                });
            });

            ledgerDTO.DeviceList.ForEach(a =>
            {
                ledger.DeviceList.Add(new Domain.Ledger.Entity.Device()
                {
                    ID = a.ID,
                    Name = a.Name,
                    DeviceNo = a.DeviceNo,
                    LocationID = a.LocationID
                });
            });

            ledgerDTO.InspectionPointList.ForEach(a =>
            {
                Domain.Ledger.Entity.InspectionPoint point = new Domain.Ledger.Entity.InspectionPoint
                {
                    ID = a.ID,
                    Part = a.Part,
                    Phase = a.Phase,
                    DeviceID = a.DeviceID,
                    DatFilePath = a.DatFilePath,
                    LocationID = a.LocationID,
                    UpdateDate = a.UpdateTime,
                    Template = ToPointTemplate(a.Template)
                };

                ledger.InspectionPointList.Add(point);
            });
            return ledger;
        }

        /// <summary>
        /// Returns null for a null template. The DTO-only fields DCImageData, IRImageData, Width,
        /// Height and ImageModel stay at their defaults. Targets and their rules are copied into
        /// new lists, so a null InspectionTargetList or DefectRuleList gives an empty list rather
        /// than null.
        /// </summary>
        static PointTemplateDTO ToPointTemplateDTO(PointTemplate pointTemplate)
        {
            if (pointTemplate == null)
            {
                return null;
            }

            PointTemplateDTO pointTemplateDTO = new PointTemplateDTO()
            {
                DCPath = pointTemplate.DCPath,
                IRPath = pointTemplate.IRPath,
                ORBPath = pointTemplate.ORBPath,
                UpdateTicks = pointTemplate.UpdateTicks,

                State = pointTemplate.State,
                DetectionTargetList = new List<DetectionTargetDTO>()
            };
            pointTemplate.InspectionTargetList?.ForEach(a =>
            {
                DetectionTargetDTO targetDTO = new DetectionTargetDTO()
                {
                    Id = a.Id,
                    Emissivity = a.Emissivity,
                    IsDeleted = a.IsDeleted,
                    IndependentEnable=a.IndependentEnable,
                    Name = a.Name,
                    X = a.X,
                    Y = a.Y,
                    Height = a.Height,
                    Width = a.Width,
                    DefectRuleList = new List<DiagnosisRuleDTO>()
                };
                a.DefectRuleList?.ForEach(rule =>
                {
                    targetDTO.DefectRuleList.Add(new DiagnosisRuleDTO
                    {
                        Description = rule.Description,
                        Enable = rule.Enable,
                        Level = rule.Level,
                        Rule = rule.Rule,
                       
                    });
                });

                pointTemplateDTO.DetectionTargetList.Add(targetDTO);
            });

            return pointTemplateDTO;
        }

        /// <summary>
        /// Reverse of ToPointTemplateDTO: null stays null. The DTO's image data, size and
        /// ImageModel are dropped, because only the paths, UpdateTicks, State and targets are
        /// copied. Null target or rule lists become empty lists.
        /// </summary>
        public static PointTemplate ToPointTemplate(PointTemplateDTO pointTemplate)
        {
            if (pointTemplate == null)
            {
                return null;
            }

            PointTemplate pointTemplateDTO = new PointTemplate()
            {
                DCPath = pointTemplate.DCPath,
                IRPath = pointTemplate.IRPath,
                ORBPath = pointTemplate.ORBPath,
                UpdateTicks = pointTemplate.UpdateTicks,

                State = pointTemplate.State,
                InspectionTargetList = new List<InspectionTarget>()
            };
            pointTemplate.DetectionTargetList?.ForEach(a =>
            {
                InspectionTarget targetDTO = new InspectionTarget()
                {
                    Id = a.Id,
                    IsDeleted = a.IsDeleted,
                    Emissivity = a.Emissivity,
                    IndependentEnable=a.IndependentEnable,
                    Name = a.Name,
                    X = a.X,
                    Y = a.Y,
                    Height = a.Height,
                    Width = a.Width,
                    DefectRuleList = new List<DiagnosisRule>()
                };
                a.DefectRuleList?.ForEach(rule =>
                {
                    targetDTO.DefectRuleList.Add(new DiagnosisRule
                    {
                        Description = rule.Description,
                        Enable = rule.Enable,
                        Level = rule.Level,
                        Rule = rule.Rule
                       
                    });
                });

                pointTemplateDTO.InspectionTargetList.Add(targetDTO);
            });

            return pointTemplateDTO;
        }

        /// <summary>
        /// Unlike the template converters, this returns null, not an empty list, when the input is
        /// null or empty. Otherwise it maps each target and its rules in order, turning a null
        /// DefectRuleList into an empty one.
        /// </summary>
        public static List<InspectionTarget> ToTargetList(List<DetectionTargetDTO> detectionTargets)
        {
            if (detectionTargets == null || detectionTargets.Count == 0)
            {
                return null;
            }

            List<InspectionTarget> targetList = new List<InspectionTarget>();
            foreach (var item in detectionTargets)
            {
                InspectionTarget targetDTO = new InspectionTarget()
                {
                    Id = item.Id,
                    IsDeleted=item.IsDeleted,
                    Emissivity = item.Emissivity,
                    IndependentEnable=item.IndependentEnable,
                    Name = item.Name,
                    X = item.X,
                    Y = item.Y,
                    Height = item.Height,
                    Width = item.Width,
                    DefectRuleList = new List<DiagnosisRule>()
                };
                item.DefectRuleList?.ForEach(rule =>
                {
                    targetDTO.DefectRuleList.Add(new DiagnosisRule
                    {
                        Description = rule.Description,
                        Enable = rule.Enable,
                        Level = rule.Level,
                        Rule = rule.Rule

                    });
                });

                targetList.Add(targetDTO);
            }
            return targetList;
        }
    }

    /// <summary>
    /// Public template-to-DTO conversion that produces the same fields as LedgerAssembler's private
    /// helper. The target copying is split out into ToTargetList, which fills the list created
    /// here.
    /// </summary>
    public static class PointTemplateAssembler
    {
        public static PointTemplateDTO ToPointTemplate(PointTemplate pointTemplate)
        {
            if (pointTemplate == null)
            {
                return null;
            }

            PointTemplateDTO pointTemplateDTO = new PointTemplateDTO
            {
                DCPath = pointTemplate.DCPath,
                IRPath = pointTemplate.IRPath,
                ORBPath = pointTemplate.ORBPath,
                UpdateTicks = pointTemplate.UpdateTicks,

                State = pointTemplate.State,
                DetectionTargetList = new List<DetectionTargetDTO>()
            };

            ToTargetList(pointTemplate, pointTemplateDTO);

            return pointTemplateDTO;
        }

        /// <summary>
        /// Appends to pointTemplateDTO.DetectionTargetList, so that list must already exist;
        /// ToPointTemplate creates it before making this call. A null InspectionTargetList on the
        /// entity adds nothing.
        /// </summary>
        private static void ToTargetList(PointTemplate pointTemplate, PointTemplateDTO pointTemplateDTO)
        {
            pointTemplate.InspectionTargetList?.ForEach(a =>
            {
                DetectionTargetDTO targetDTO = new DetectionTargetDTO()
                {
                    Id = a.Id,
                    Emissivity = a.Emissivity,
                    IsDeleted = a.IsDeleted,
                    IndependentEnable=a.IndependentEnable,
                    Name = a.Name,
                    X = a.X,
                    Y = a.Y,
                    Height = a.Height,
                    Width = a.Width,
                    DefectRuleList = new List<DiagnosisRuleDTO>()
                };
                a.DefectRuleList?.ForEach(rule =>
                {
                    targetDTO.DefectRuleList.Add(new DiagnosisRuleDTO
                    {
                        Description = rule.Description,
                        Enable = rule.Enable,
                        Level = rule.Level,
                        Rule = rule.Rule
                       
                    });
                });

                pointTemplateDTO.DetectionTargetList.Add(targetDTO);
            });
        }
    }
}
