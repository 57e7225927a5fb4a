/*
 * Describes one search result item for data binding. JSON supplies the raw fields, and
 * JSON-ignored properties derive display values such as the size, a trimmed name and the thumbnail
 * url from them. Change notification is raised only from the cadBlockThumbnail setter.
 */
using WelnoLin.Web;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Globalization;

namespace WelnoLin.Model
{
    [JsonObject]
    public class Item : INotifyPropertyChanged
    {
        [JsonProperty(PropertyName = "fileid")]
        public string fileid { get; set; }

        [JsonProperty(PropertyName = "cadblockid")]
        public string cadblockid { get; set; }

        [JsonProperty(PropertyName = "displayname")]
        public string displayname { get; set; }

        [JsonProperty(PropertyName = "filename")]
        public string filename { get; set; }

        [JsonProperty(PropertyName = "filelocation")]
        public string filelocation { get; set; }

        [JsonProperty(PropertyName = "thumbnail")]
        public string thumbnail { get; set; }

        [JsonProperty(PropertyName = "classification")]
        public string classification { get; set; }

        [JsonProperty(PropertyName = "filesize")]
        public string filesize { get; set; }

        [JsonProperty(PropertyName = "date")]
        public string date { get; set; }

        [JsonProperty(PropertyName = "cadblockimage")]
        public string cadblockimage { get; set; }

        [JsonProperty(PropertyName = "resultgroup")]
        public string resultgroup { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string description { get; set; }

        /// <summary>
        /// The JSON key "familyversion" fills the property named fileversion.
        /// </summary>
        [JsonProperty(PropertyName = "familyversion")]
        public int fileversion { get; set; }

        [JsonProperty(PropertyName = "filetype")]
        public string filetype { get; set; }

        [JsonProperty(PropertyName = "applicationdescription")]
        public string applicationdescription { get; set; }

        /// <summary>
        /// Falls back to filename only when description is null; an empty description is returned
        /// as is.
        /// </summary>
        public string displaydescription {
            get {
                return description ?? filename;
            }
        }

        #region Required Json Exclusions

        /// <summary>
        /// Backing field for cadBlockThumbnail; it starts as null.
        /// </summary>
        [JsonIgnore]
        protected string _cadBlockThumbnail = null;

        [JsonIgnore]
        public double filesizedouble
        {
            get
            {
                // Parses with the invariant culture, so "1.5" gives 1.5 whatever the machine
                // locale. Null or unparseable text gives 0.
                if(double.TryParse(filesize, NumberStyles.Float, CultureInfo.InvariantCulture, out double size))
                {
                    return size;
                }
                return 0;
            }
        }

        [JsonIgnore]
        public string filesizestring
        {
            get {
                // Appends " MB" unless the text is exactly "Not given"; a null filesize yields "
                // MB".
                if(filesize != "Not given")
                {
                    return filesize + " MB";
                }
                return filesize;
            }
        }

        [JsonIgnore]
        public string filenametrim
        {
            get
            {
                string filenameWithoutExtension = string.Empty;
                if (!string.IsNullOrWhiteSpace(filename))
                {
                    // TrimEnd removes any trailing run of characters found in filetype, not the
                    // exact extension; the dot is trimmed afterwards. For example, "plan.dwg" with
                    // filetype "dwg" gives "plan". A blank filename gives an empty string.
                    filenameWithoutExtension = filename.TrimEnd(filetype.ToCharArray()).TrimEnd(new char[] { '.' });
                }
                return filenameWithoutExtension;
            }
        }
        
        [JsonIgnore]
        public string fullfilename 
        {
            get {
                // Rebuilds the name from the trimmed part, so a blank filename with filetype "dwg"
                // gives ".dwg".
                return filenametrim + "." + filetype;
            }
        }

        /// <summary>
        /// UI-only state, kept out of JSON.
        /// </summary>
        [JsonIgnore]
        public bool isinshortlist { get; set; }

        [JsonIgnore]
        public FileStatus status { get; set; }

        [JsonIgnore]
        public string cadBlockThumbnail
        {
            get
            {
                return _cadBlockThumbnail;
            }
            // Raises PropertyChanged on every set, even when the value is the same.
            set
            {
                _cadBlockThumbnail = value;
                NotifyPropertyChanged("cadBlockThumbnail");
            }
        }

        [JsonIgnore]
        public string itemThumbnail
        {
            get
            {
                // Prefixes the relative thumbnail path with the current site. A null site leaves
                // only the thumbnail path.
                return Queries.CurrentSite?.ToString() + thumbnail;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged(string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
