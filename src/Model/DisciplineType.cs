/*
 * JSON shape for a discipline type, with its id, its name, and the list of disciplines it
 * contains.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WelnoLin.Model
{
    [JsonObject]
    public class DisciplineType
    {
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }

        [JsonProperty(PropertyName = "disciplines")]
        public List<Discipline> disciplines { get; set; }
    }
}
