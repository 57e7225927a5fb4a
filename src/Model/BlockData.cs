/*
 * One block record for the web API: name, layer, location text and department id.
 */
namespace WelnoLin.Model {

	public class BlockData {

		public string blockName { get; set; }

		public string layerName { get; set; }

		public string blockLocation { get; set; }

		public int departmentId { get; set; }
	}
}
