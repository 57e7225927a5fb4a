/*
 * Holds a version string read from the JSON key "Version".
 */
using System;
using Newtonsoft.Json;

namespace WelnoLin.Model
{
    [JsonObject]
    public class VLXVersion
    {
        [JsonProperty(PropertyName = "Version")]
        public string Version { get; set; }
    }
}
