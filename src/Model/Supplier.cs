/*
 * JSON shape for a supplier option: a string id and a display name.
 */
using Newtonsoft.Json;

namespace WelnoLin.Model
{
    [JsonObject]
    public class Supplier
    {
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
    }
}
