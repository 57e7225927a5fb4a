/*
 * Root of the search options read from JSON. FullSearch holds one member per section, under
 * PascalCase keys, while the members inside each section use lowercase keys. Most sections pair a
 * display label with a list of options.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WelnoLin.Model
{
    [JsonObject]
    public class FullSearch
    {
        #region Section Label and Related Options

        [JsonProperty(PropertyName = "DisciplineSection")]
        public DisciplineSection DisciplineSection { get; set; }
        
        [JsonProperty(PropertyName = "DepartmentSection")]
        public DepartmentSection DepartmentSection { get; set; }
        
        [JsonProperty(PropertyName = "Classifications")]
        public Classifications Classifications { get; set; }
        
        [JsonProperty(PropertyName = "SupplierSection")]
        public SupplierSection SupplierSection { get; set; }
        
        [JsonProperty(PropertyName = "PackageSection")]
        public PackageSection PackageSection { get; set; }
        
        [JsonProperty(PropertyName = "FormatsSection")]
        public FormatSection FormatsSection { get; set; }
        
        /// <summary>
        /// Unlike the other sections, file types arrive directly as a list, with no label wrapper.
        /// </summary>
        [JsonProperty(PropertyName = "FileTypeSection")]
        public List<FileType> FileTypeSection { get; set; }

        #endregion
    }

    /// <summary>
    /// Discipline options: a label plus discipline types, each of which nests its own disciplines.
    /// </summary>
    [JsonObject]
    public class DisciplineSection
    {
        [JsonProperty(PropertyName = "disciplinelabel")]
        public string disciplinelabel { get; set; }

        [JsonProperty(PropertyName = "disciplinetypes")]
        public List<DisciplineType> disciplinetypes { get; set; }
    }

    /// <summary>
    /// Department options: a label, department codes that each nest departments, and a separate
    /// list of room datasheets.
    /// </summary>
    [JsonObject]
    public class DepartmentSection
    {
        [JsonProperty(PropertyName = "departmentlabel")]
        public string departmentlabel { get; set; }

        [JsonProperty(PropertyName = "departmentcode")]
        public List<DepartmentCode> departmentcode { get; set; }

        [JsonProperty(PropertyName = "roomdatasheets")]
        public List<RoomDatasheet> roomdatasheets { get; set; }
    }

    /// <summary>
    /// Has no label; it holds only the top-level primary classifications.
    /// </summary>
    [JsonObject]
    public class Classifications
    {
        [JsonProperty(PropertyName = "primary")]
        public List<ClassificationPrimary> primary { get; set; }
    }

    [JsonObject]
    public class PackageSection
    {
        [JsonProperty(PropertyName = "packagelabel")]
        public string packagelabel { get; set; }

        [JsonProperty(PropertyName = "packages")]
        public List<Package> packages { get; set; }
    }

    /// <summary>
    /// Filled from the "FormatsSection" key of FullSearch.
    /// </summary>
    [JsonObject]
    public class FormatSection
    {
        [JsonProperty(PropertyName = "formatlabel")]
        public string formatlabel { get; set; }

        [JsonProperty(PropertyName = "formats")]
        public List<Format> formats { get; set; }
    }

    [JsonObject]
    public class SupplierSection
    {
        [JsonProperty(PropertyName = "supplierlabel")]
        public string supplierlabel { get; set; }

        [JsonProperty(PropertyName = "suppliers")]
        public List<Supplier> suppliers { get; set; }
    }
}
