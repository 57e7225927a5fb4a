/*
 * JSON shape for the departments response, where the departments array maps onto a list of
 * Department objects.
 */
using WelnoLin.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WelnoLin.Collections {

	[JsonObject()]
	public class DepartmentCollection {

		[JsonProperty("departments")]
		public List<Department> departments { get; set; }
	}
}
