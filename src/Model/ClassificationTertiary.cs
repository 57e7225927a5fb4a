/*
 * JSON shape for a tertiary classification, with a string id and a name and no children.
 */
using Newtonsoft.Json;

namespace WelnoLin.Model
{
    [JsonObject]
    public class ClassificationTertiary
    {
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
    }
}
