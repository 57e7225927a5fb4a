/*
 * One block reference read from a drawing for JSON export: name, layer, department label,
 * insertion coordinates kept as preformatted strings, and a project id.
 */
using Newtonsoft.Json;

namespace WelnoLin.Model {
	public class AutoCADBlock {
		public string blockName { get; set; }

		public string departmentName { get; set; }

		public string layerName { get; set; }

		public string insertionPointX { get; set; }

		public string insertionPointY { get; set; }

		public string insertionPointZ { get; set; }

		public int projectId { get; set; }
	}
}
