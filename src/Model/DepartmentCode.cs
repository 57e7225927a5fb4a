/*
 * JSON shape for a department code: an id and a name, with the departments it groups.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WelnoLin.Model
{
    [JsonObject]
    public class DepartmentCode
    {
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }

        /// <summary>
        /// The JSON key is the singular "department", but it fills the plural list property.
        /// </summary>
        [JsonProperty(PropertyName = "department")]
        public List<Department> departments { get; set; }
    }
}
