/*
 * JSON shape for a department; the export logic matches block locations against description and
 * converts the string id to an int.
 */
using Newtonsoft.Json;

namespace WelnoLin.Model
{
    [JsonObject]
    public class Department
    {
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string description { get; set; }

    }
}
