/*
 * JSON shape for a secondary classification: an id, a name, and the list of tertiary
 * classifications beneath it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WelnoLin.Model
{
    [JsonObject]
    public class ClassificationSecondary
    {
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }

        [JsonProperty(PropertyName = "tertiary")]
        public List<ClassificationTertiary> tertiary { get; set; }
    }
}
