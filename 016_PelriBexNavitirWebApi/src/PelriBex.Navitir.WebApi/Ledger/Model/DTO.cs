/*
 * Response shapes for ledger data, serialized by Newtonsoft.Json under camelCase names. They nest
 * as ledger, locations, equipment, inspection points, template, regions and rules;
 * LedgerDetailModel adds the location tree to the summary fields of LedgerModel.
 */
using PelriBex.Navitir.WebApi.Model.Dto;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Web;

namespace PelriBex.Navitir.WebApi.Ledger.Model
{
    public class DeviceModel
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("inspectionPoints")]
        public List<InspectionPointModel> InspectionPoints { get; set; }

    }

    /// <summary>
    /// UpdateTime travels as a string, so no date format is enforced here.
    /// </summary>
    public class InspectionPointModel
    {
        [JsonProperty("part")]
        public string Part { get; set; }
        [JsonProperty("phase")]
        public string Phase { get; set; }
        [JsonProperty("updateTime")]
        public string UpdateTime { get; set; }
        [JsonProperty("templateStatus")]
        public bool TemplateStatus { get; set; }
        [JsonProperty("id")]
        public string ID { get; set; }
        [JsonProperty("templateInfo")]
        public TemplateModel TemplateInfo { get; set; }
    }

    /// <summary>
    /// DeviceList is serialized under the JSON name equipments, not deviceList.
    /// </summary>
    public class LocationModel
    {
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("equipments")]
        public List<DeviceModel> DeviceList { get; set; }
    }

    /// <summary>
    /// Level is an int, and Rule is a string that nothing here parses.
    /// </summary>
    public class RuleModel
    {
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("enable")]
        public bool Enable { get; set; }
        [JsonProperty("level")]
        public int Level { get; set; }
        [JsonProperty("rule")]
        public string Rule { get; set; }
    }

    /// <summary>
    /// Pairs two images, dc and ir, each with a path and a file id, plus the regions measured on
    /// them.
    /// </summary>
    public class TemplateModel
    {
        [JsonProperty("dcPath")]
        public string DCPath { get; set; }
        [JsonProperty("irPath")]
        public string IRPath { get; set; }
        [JsonProperty("irFileId")]
        public string IRFileId { get; set; }
        [JsonProperty("dcFileId")]
        public string DCFileId { get; set; }
        [JsonProperty("templateROIs")]
        public List<TemplateROIＭodel> TemplateROIs { get; set; }

    }

    /// <summary>
    /// One rectangle given by X, Y, Width and Height as floats, with its own emissivity and its own
    /// list of rules.
    /// </summary>
    public class TemplateROIＭodel
    {
        [JsonProperty("emissivity")]
        public float Emissivity { get; set; }
        [JsonProperty("x")]
        public float X { get; set; }
        [JsonProperty("y")]
        public float Y { get; set; }
        [JsonProperty("width")]
        public float Width { get; set; }
        [JsonProperty("height")]
        public float Height { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("independentEnable")]
        public bool IndependentEnable { get; set; }
        [JsonProperty("rules")]
        public List<RuleModel> Rules { get; set; }
    }

    /// <summary>
    /// Inherits siteName, id, updateTime and inspectionPointCount, so a detail response is a
    /// summary plus its locations.
    /// </summary>
    public class LedgerDetailModel: LedgerModel
    {
        [JsonProperty("locations")]
        public List<LocationModel> Locations { get; set; }
    }

    /// <summary>
    /// InspectionPointCount is set by whoever fills the model; nothing here derives it from the
    /// locations.
    /// </summary>
    public class LedgerModel
    {
        [JsonProperty("siteName")]
        public string SiteName { get; set; }
        [JsonProperty("id")]
        public string ID { get; set; }
        [JsonProperty("updateTime")]
        public string UpdateTime { get; set; }
        [JsonProperty("inspectionPointCount")]
        public int InspectionPointCount { get; set; }
    }
}
