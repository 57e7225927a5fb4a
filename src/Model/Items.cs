/*
 * Wraps search results under the JSON key "SearchResults", in an observable collection that is not
 * null when the key is absent.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace WelnoLin.Model
{
    [JsonObject]
    public class Items
    {
        public Items()
        {
            ItemsList = new ObservableCollection<Item>();
        }

        [JsonProperty(PropertyName = "SearchResults")]
        public ObservableCollection<Item> ItemsList { get; set; }
    }
}
