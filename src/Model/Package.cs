/*
 * JSON shape for a package: its id, its name, and the series it contains.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace WelnoLin.Model
{
    [JsonObject]
    public class Package
    {
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
        
        [JsonProperty(PropertyName = "series")]
        public List<Series> series { get; set; }
    }
}
