/*
 * JSON shape for a room datasheet, tied to its department by departmentid.
 */
using Newtonsoft.Json;

namespace WelnoLin.Model
{
    [JsonObject]
    public class RoomDatasheet
    {
        /// <summary>
        /// The JSON key "id" fills the property named itemid.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string itemid { get; set; }

        [JsonProperty(PropertyName = "departmentid")]
        public string departmentid { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
    }
}
