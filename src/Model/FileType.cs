/*
 * Describes a file type option: id and name come from JSON, and a checked flag is raised to
 * bindings through INotifyPropertyChanged.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace WelnoLin.Model
{
    [JsonObject]
    public class FileType : INotifyPropertyChanged
    {
        [JsonIgnore]
        bool _ischecked;

        #region Json Serializable Properties
        
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string name { get; set; }
        
        #endregion

        #region Required Json Exclusions
        
        /// <summary>
        /// Kept out of JSON so the check state stays local. The setter raises PropertyChanged only
        /// when the value actually changes, so setting the same value twice fires one event.
        /// </summary>
        [JsonIgnore]
        public bool ischecked
        {
            get
            {
                return _ischecked;
            }

            set
            {
                if (value != _ischecked)
                {
                    _ischecked = value;
                    NotifyPropertyChanged("ischecked");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }
        
        #endregion
    }
}
