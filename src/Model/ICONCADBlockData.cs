/*
 * CADBlockResult wraps a list of block records under the JSON key "CADBlockData". Its constructor
 * starts with an empty list, so the list is not null when that key is absent. Each
 * ICONCADBlockData record carries the file name, url, classification, description, and an
 * under-review flag. It also carries item and CAD file versions and statuses, as strings.
 * Alongside these it holds a CAD application version id as an int.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WelnoLin.Model
{
    public class CADBlockResult
    {
        public CADBlockResult()
        {
            CADBlock = new List<ICONCADBlockData>();
        }

        [JsonProperty(PropertyName = "CADBlockData")]
        public List<ICONCADBlockData> CADBlock { get; set; }
    }

    public class ICONCADBlockData
    {
        [JsonProperty(PropertyName = "filename")]
        public string filename { get; set; }

        [JsonProperty(PropertyName = "url")]
        public string url { get; set; }

        [JsonProperty(PropertyName = "classification")]
        public string classification { get; set; }

        [JsonProperty(PropertyName = "itemversion")]
        public string itemversion { get; set; }

        [JsonProperty(PropertyName = "itemstatus")]
        public string itemstatus { get; set; }

        [JsonProperty(PropertyName = "cadfileversion")]
        public string cadfileversion { get; set; }

        [JsonProperty(PropertyName = "cadfilestatus")]
        public string cadfilestatus { get; set; }

        [JsonProperty(PropertyName = "itemdescription")]
        public string itemdescription { get; set; }

        [JsonProperty(PropertyName = "underreview")]
        public bool underreview { get; set; }

        [JsonProperty(PropertyName = "cadapplicationversionid")]
        public int cadapplicationversionid { get; set; }
    }
}
