/*
 * JSON shape naming a task item by its task ID and point ID.
 */
using Newtonsoft.Json;
using System;

namespace PelriBex.Navitir.Device.Api.Model
{
    

    public class TaskItemIDModel
    {
        [JsonProperty("taskId")]
        public String TaskId { get; set; }

        [JsonProperty("pointId")]
        public String PointId { get; set; }
    }
}
