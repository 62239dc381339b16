/*
 * Converts between the application layer's ledger DTOs and the web app's view models, in both
 * directions. A ledger DTO keeps flat lists of locations, devices and inspection points, linked by
 * LocationID and DeviceID. The methods that build view models rebuild the location, device and
 * point tree by filtering those lists. The add and update methods go the other way, creating GUID
 * IDs and appending to the flat lists. Template conversion turns a rule string into a threshold
 * temperature and back, and embeds the exported image files as Base64.
 */
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using PelriBex.Navitir.WebApp.Ledger.ViewModel;
using PelriBex.Navitir.WebApp.IR;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.Navitir.WebApp.Utils;
using System.Collections.Generic;
using System;

namespace PelriBex.Navitir.WebApp.Ledger.Converter
{
    public static class LedgerConvert
    {
        /// <summary>
        /// A null input gives an empty list, never null, and each DTO maps to one model in the same
        /// order.
        /// </summary>
        public static List<LedgerInfoModel> ToLedgerInfoModelList(List<LedgerInfoDTO> ledgerInfoDTOs)
        {
            List<LedgerInfoModel> ledgerModelList = new List<LedgerInfoModel>();

            if (ledgerInfoDTOs != null)
            {
                ledgerInfoDTOs.ForEach(ledger =>
                {
                    ledgerModelList.Add(ToLedgerInfoModel(ledger));
                });
            }

            return ledgerModelList;
        }

        private static LedgerInfoModel ToLedgerInfoModel(LedgerInfoDTO ledgerInfoDTO)
        {
            return new LedgerInfoModel()
            {
                ID = ledgerInfoDTO.ID,
                Name = ledgerInfoDTO.Name,
                CreateDate = ledgerInfoDTO.CreateDate,
                ModifyDate = ledgerInfoDTO.ModifiedDate,
                InspectPointCount = ledgerInfoDTO.InspectPointCount,
                TemplateInspectPointCount = ledgerInfoDTO.TemplateInspectPointCount,
                UserName = ledgerInfoDTO.UserName
            };
        }

        /// <summary>
        /// Builds the nested view by filtering, so a device is shown under a location only when its
        /// LocationID equals that location's ID, and a point only when its DeviceID equals the
        /// device's ID. Entries that match nothing are left out of the tree. Each location scans
        /// every device and each device scans every point.
        /// </summary>
        public static LedgerModel ToLedgerModel(LedgerDTO ledgerDTO)
        {
            LedgerModel ledgerModel = new LedgerModel()
            {
                ID = ledgerDTO.ID,
                Name = ledgerDTO.Name,
                InspectPointCount = ledgerDTO.InspectPointCount,
                TemplateInspectPointCount = ledgerDTO.TemplateInspectPointCount
            };

            ledgerDTO.LocationList.ForEach(location =>
            {
                LocationModel locationModel = new LocationModel()
                {
                    Name = location.Name,
                    InspectPointCount = location.InspectPointCount,
                    TemplateInspectPointCount = location.TemplateInspectPointCount
                };

                // string.Equals is ordinal and case-sensitive, and two null IDs count as equal.
                ledgerDTO.DeviceList.FindAll(a => string.Equals(a.LocationID, location.ID)).ForEach(device =>
                {
                    DeviceInfoModel deviceModel = new DeviceInfoModel()
                    {
                        Name = device.Name,
                        DeviceNo = device.DeviceNo,
                        InspectPointCount = device.InspectPointCount,
                        TemplateInspectPointCount = device.TemplateInspectPointCount
                    };

                    ledgerDTO.InspectionPointList.FindAll(a => string.Equals(a.DeviceID, device.ID)).ForEach(inspectPoint =>
                    {
                        deviceModel.InspectPointList.Add(new InspectPointInfoModel()
                        {
                            ID = inspectPoint.ID,
                            Part = inspectPoint.Part,
                            Phase = inspectPoint.Phase,
                            HaveTemplate = inspectPoint.IsTemplateValid
                        });
                    });

                    locationModel.DeviceList.Add(deviceModel);
                });

                ledgerModel.LocationList.Add(locationModel);
            });

            return ledgerModel;
        }

        /// <summary>
        /// The point ID comes from inspectPointInfoID, not from the template DTO. Both images are
        /// read from the temporary files named in iRInfoModel and embedded as Base64 strings.
        /// </summary>
        public static TemplateInfoModel ToTemplateModel(PointTemplateDTO pointTemplateDTO, InspectPointID inspectPointInfoID, IRInfoModel iRInfoModel)
        {
            TemplateInfoModel templateInfoModel = new TemplateInfoModel();
            templateInfoModel.PointID = inspectPointInfoID.PointID;
            templateInfoModel.TemplateImage = new TemplateImageModel()
            {
                DcImageData = FileUtil.FileToBase64String(iRInfoModel.DCPath),
                IrImageData = FileUtil.FileToBase64String(iRInfoModel.IRPath),
                Height = iRInfoModel.Height,
                Width = iRInfoModel.Width,
                ViewModel = iRInfoModel.ViewModel,
            };

            // Each detection target keeps its position, size and emissivity, and each of its
            // defect rules is reduced to a single threshold number.
            pointTemplateDTO.DetectionTargetList.ForEach(a =>
            {
                InspectPointTargetModel inspectTargetModel = new InspectPointTargetModel()
                {
                    Id = a.Id,
                    Name = a.Name,
                    Emissivity = a.Emissivity,
                    Height = a.Height,
                    Width = a.Width,
                    X = a.X,
                    Y = a.Y,
                    IndependentEnable = a.IndependentEnable,
                };

                a.DefectRuleList.ForEach(rule =>
                {
                    DiagnosisRuleModel ruleModel = new DiagnosisRuleModel()
                    {
                        Description = rule.Description,
                        Enable = rule.Enable,
                        Level = rule.Level,
                        Rule = GetRuleTemperature(rule.Rule)
                    };

                    inspectTargetModel.DefectRuleList.Add(ruleModel);
                });
                templateInfoModel.InspectTargetList.Add(inspectTargetModel);
            });

            return templateInfoModel;
        }

        /// <summary>
        /// Takes the text after the last '=' as the threshold. For example, "# $ T1.Max&gt;=85.5"
        /// splits into "# $ T1.Max&gt;" and "85.5" and gives 85.5. A string without '=' is parsed
        /// whole, and float.Parse throws on text that is not a number and uses the current
        /// culture's number format.
        /// </summary>
        private static float GetRuleTemperature(string rule)
        {
            if (!string.IsNullOrEmpty(rule))
            {
                string[] arr = rule.Split(new char[] { '=' });
                return float.Parse(arr[arr.Length - 1]);
            }

            // A null or empty rule gives this default value.
            return 273.15f;
        }

        /// <summary>
        /// Builds a new ledger with exactly one location and one device, and attaches every
        /// submitted point to that device. The ledger, location and device IDs are new GUIDs in "N"
        /// format, which is 32 hex digits with no hyphens.
        /// </summary>
        public static LedgerDTO ToLedgerDTO(AddLedgerInfoModel addLedgerInfoModel)
        {
            string ledgerID = Guid.NewGuid().ToString("N");
            string locationID = Guid.NewGuid().ToString("N");
            string deviceID = Guid.NewGuid().ToString("N");

            LedgerDTO ledgerDTO = new LedgerDTO()
            {
                ID = ledgerID,
                Name = addLedgerInfoModel.LedgerInfo.Name
            };

            ledgerDTO.LocationList.Add(new LocationDTO()
            {
                ID = locationID,
                Name = addLedgerInfoModel.LocationInfo.Name
            });

            ledgerDTO.DeviceList.Add(new DeviceDTO()
            {
                ID = deviceID,
                LocationID = locationID,
                Name = addLedgerInfoModel.DeviceInfo.Name,
                DeviceNo = addLedgerInfoModel.DeviceInfo.DeviceNo
            });

            addLedgerInfoModel.DeviceInfo.InspectPointList.ForEach(point =>
            {
                ledgerDTO.InspectionPointList.Add(new InspectionPointDTO()
                {
                    ID = Guid.NewGuid().ToString(),
                    Part = point.Part,
                    Phase = point.Phase,
                    LocationID = locationID,
                    DeviceID = deviceID
                });
            });

            return ledgerDTO;
        }

        /// <summary>
        /// Changes ledgerDTO in place. It reuses the first location whose Name equals the requested
        /// name exactly, or else appends a new location. It always appends a new device with new
        /// points, so calling it twice with the same input adds two devices.
        /// </summary>
        public static void AddLocationDeviceToLedgerDTO(LedgerDTO ledgerDTO, AddDeviceInfoModel ledgerModel)
        {
            LocationDTO locationDTO = ledgerDTO.LocationList.Find(a => string.Equals(a.Name, ledgerModel.LocationInfo.Name));
            if (locationDTO == null)
            {
                locationDTO = new LocationDTO()
                {
                    ID = Guid.NewGuid().ToString("N"),
                    LedgerID = ledgerDTO.ID,
                    Name = ledgerModel.LocationInfo.Name
                };
                ledgerDTO.LocationList.Add(locationDTO);
            }

            // The device ID is created before the points so that each point can carry it as its
            // DeviceID.
            var deviceID = Guid.NewGuid().ToString("N");
            DeviceDTO deviceDTO = new DeviceDTO()
            {
                ID = deviceID,
                LocationID = locationDTO.ID,
                Name = ledgerModel.DeviceInfo.Name,
                DeviceNo = ledgerModel.DeviceInfo.DeviceNo
            };

            ledgerModel.DeviceInfo.InspectPointList.ForEach(a =>
            {
                deviceDTO.InspectionPointList.Add(new InspectionPointDTO()
                {
                    ID = Guid.NewGuid().ToString("N"),
                    DeviceID = deviceID,
                    LocationID = locationDTO.ID,
                    Part = a.Part,
                    Phase = a.Phase
                });
            });
            // The points are kept both in the device's own list and in the ledger's flat list. The
            // flat list is the one the tree-building methods filter.
            ledgerDTO.InspectionPointList.AddRange(deviceDTO.InspectionPointList);
            ledgerDTO.DeviceList.Add(deviceDTO);
        }

        /// <summary>
        /// Finds the location and the device by comparing the StringToBase64 form of their names
        /// with LocationID and DeviceID in the request, so those request fields carry encoded
        /// names, not DTO IDs. The device lookup is limited to devices under the matched location,
        /// and both lookups are expected to find an entry.
        /// </summary>
        public static void AddPointToLedgerDTO(LedgerDTO ledgerDTO, UpdateDeviceModel ledgerModel)
        {
            LocationDTO locationDTO = ledgerDTO.LocationList.Find(a => string.Equals(a.Name.StringToBase64(), ledgerModel.LocationID));
            DeviceDTO deviceDTO = ledgerDTO.DeviceList.Find(a => string.Equals(a.LocationID, locationDTO.ID) && string.Equals(a.Name.StringToBase64(), ledgerModel.DeviceID));
            List<InspectionPointDTO> inspectionPointDTOs = new List<InspectionPointDTO>();
            ledgerModel.InspectPointInfoList.ForEach(a =>
            {
                inspectionPointDTOs.Add(new InspectionPointDTO()
                {
                    ID = Guid.NewGuid().ToString("N"),
                    DeviceID = deviceDTO.ID,
                    LocationID = locationDTO.ID,
                    Part = a.Part,
                    Phase = a.Phase
                });
            });

            // The rename comes after the lookup, so the device is found by its old name and then
            // takes the new one.
            deviceDTO.Name = ledgerModel.Device;
            deviceDTO.DeviceNo = ledgerModel.DeviceNo;

            // Replaces the device's points as a whole: every existing point with this DeviceID is
            // removed and the new points, with fresh IDs, are added. Earlier point IDs, and any
            // template attached to those point DTOs, do not carry over.
            ledgerDTO.InspectionPointList.RemoveAll(a => string.Equals(a.DeviceID, deviceDTO.ID));
            ledgerDTO.InspectionPointList.AddRange(inspectionPointDTOs);
            if (!ledgerDTO.DeviceList.Contains(deviceDTO))
                ledgerDTO.DeviceList.Add(deviceDTO);
        }

        /// <summary>
        /// Builds the save request from the cached image files and the edited targets. Each
        /// view-model rule threshold is turned back into a rule string, the reverse of
        /// GetRuleTemperature.
        /// </summary>
        public static SavePointTemplateRequest ToSavePointTemplateRequest(TemplateImageCacheModel templateCache, TemplateTargetInfoModel templateTargetInfoModel)
        {
            SavePointTemplateRequest templateRequest = new SavePointTemplateRequest();
            templateRequest.DCFilePath = templateCache.DCFilePath;
            templateRequest.IRFilePath = templateCache.IRFilePath;
            // Size takes width first and then height.
            templateRequest.IRSize = new System.Drawing.Size(templateCache.Width, templateCache.Height);
            templateRequest.InspectionTargetList = new List<DetectionTargetDTO>();
            templateTargetInfoModel.InspectTargetList.ForEach(target =>
            {
                DetectionTargetDTO detectionTarget = new DetectionTargetDTO()
                {
                    Id = target.Id,
                    X = target.X,
                    Y = target.Y,
                    Height = target.Height,
                    Width = target.Width,
                    Name = target.Name,
                    Emissivity = target.Emissivity,
                    IndependentEnable = target.IndependentEnable,
                    DefectRuleList = new List<DiagnosisRuleDTO>()
                };

                target.DefectRuleList.ForEach(rule =>
                {
                    DiagnosisRuleDTO diagnosisRule = new DiagnosisRuleDTO();
                    diagnosisRule.Level = rule.Level;
                    diagnosisRule.Description = rule.Description;
                    diagnosisRule.Enable = rule.Enable;

                    // A non-zero threshold becomes "# $ <target name>.Max>=<value>"; for target T1
                    // and 85.5 that gives "# $ T1.Max>=85.5". A zero threshold leaves Rule unset.
                    if (rule.Rule != 0)
                    {
                        diagnosisRule.Rule = "# $ " + target.Name + ".Max>=" + rule.Rule.ToString();
                    }

                    detectionTarget.DefectRuleList.Add(diagnosisRule);
                });

                templateRequest.InspectionTargetList.Add(detectionTarget);
            });

            return templateRequest;
        }

        /// <summary>
        /// Rebuilds the same location, device and point tree as ToLedgerModel, but with import
        /// models.
        /// </summary>
        public static ImportLedgerInfoModel ToImportLedgerInfoModel(LedgerDTO ledgerDTO)
        {
            ImportLedgerInfoModel importLedgerInfoModel = new ImportLedgerInfoModel()
            {
                ID = ledgerDTO.ID,
                Name = ledgerDTO.Name,
                LocationList = new List<ImportLocationModel>()
            };

            ledgerDTO.LocationList.ForEach(a =>
            {
                ImportLocationModel locationModel = new ImportLocationModel()
                {
                    Name = a.Name,
                    DeviceList = new List<ImportDeviceModel>()
                };
                ledgerDTO.DeviceList.FindAll(d => string.Equals(d.LocationID, a.ID)).ForEach(d =>
                {
                    ImportDeviceModel deviceModel = new ImportDeviceModel()
                    {
                        Name = d.Name,
                        DeviceNo = d.DeviceNo,
                        InspectPointList = new List<ImportTestPointModel>()
                    };
                    ledgerDTO.InspectionPointList.FindAll(p => string.Equals(p.DeviceID, d.ID)).ForEach(p =>
                    {
                        deviceModel.InspectPointList.Add(new ImportTestPointModel()
                        {
                            ID = p.ID,
                            Part = p.Part,
                            Phase = p.Phase,
                            HaveTemplate = p.Template != null ? true : false
                        });
                    });
                    locationModel.DeviceList.Add(deviceModel);
                });
                importLedgerInfoModel.LocationList.Add(locationModel);
            });

            return importLedgerInfoModel;
        }

        /// <summary>
        /// The point ID is always set. When the point has no template, TemplateImage keeps its
        /// default and no targets are added.
        /// </summary>
        public static TemplateInfoModel ToTemplateInfoModel(InspectionPointDTO inspectionPointDTO, IRInfoModel iRInfoModel)
        {
            TemplateInfoModel templateInfoModel = new TemplateInfoModel();

            templateInfoModel.PointID = inspectionPointDTO.ID;

            // Only then are the image files read, so iRInfoModel's paths are used only for points
            // that have a template.
            if (inspectionPointDTO.Template != null)
            {
                templateInfoModel.TemplateImage = new TemplateImageModel()
                {
                    DcImageData = FileUtil.FileToBase64String(iRInfoModel.DCPath),
                    IrImageData = FileUtil.FileToBase64String(iRInfoModel.IRPath),
                    Height = iRInfoModel.Height,
                    Width = iRInfoModel.Width,
                    ViewModel = iRInfoModel.ViewModel,
                };

                // The target and rule mapping is the same as in ToTemplateModel, with each rule
                // string reduced to its threshold by GetRuleTemperature.
                inspectionPointDTO.Template.DetectionTargetList.ForEach(a =>
                {
                    InspectPointTargetModel inspectTargetModel = new InspectPointTargetModel()
                    {
                        Id = a.Id,
                        Name = a.Name,
                        Emissivity = a.Emissivity,
                        Height = a.Height,
                        Width = a.Width,
                        X = a.X,
                        Y = a.Y,
                        IndependentEnable = a.IndependentEnable,
                    };

                    a.DefectRuleList.ForEach(rule =>
                    {
                        DiagnosisRuleModel ruleModel = new DiagnosisRuleModel()
                        {
                            Description = rule.Description,
                            Enable = rule.Enable,
                            Level = rule.Level,
                            Rule = GetRuleTemperature(rule.Rule)
                        };

                        inspectTargetModel.DefectRuleList.Add(ruleModel);
                    });
                    templateInfoModel.InspectTargetList.Add(inspectTargetModel);
                });
            }

            return templateInfoModel;
        }
    }
}
