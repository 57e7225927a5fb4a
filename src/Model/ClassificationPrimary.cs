/*
 * JSON mapping of a primary classification: a string id, a name and its nested list of secondary
 * classifications.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WelnoLin.Model {
	[JsonObject()]
	public class ClassificationPrimary {

		[JsonProperty(PropertyName = "id")]
		public string id { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string name { get; set; }

		[JsonProperty(PropertyName = "secondary")]
		public List<ClassificationSecondary> secondary { get; set; }
	}
}
