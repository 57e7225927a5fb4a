/*
 * JSON shape for a series option: a string id and a display name.
 */
using Newtonsoft.Json;

namespace WelnoLin.Model
{
    [JsonObject]
    public class Series
    {
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
    }
}
