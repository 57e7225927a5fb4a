/*
 * JSON shape for a format option: a string id and a display name.
 */
using Newtonsoft.Json;

namespace WelnoLin.Model
{
    [JsonObject]
    public class Format
    {
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
    }
}
