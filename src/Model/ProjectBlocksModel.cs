/*
 * Pairs a project block collection with a flag that records whether the model is valid.
 */
using WelnoLin.Collections;

namespace WelnoLin.Model {
	public class ProjectBlocksModel {

		public ProjectBlocksCollection blockCollection { get; set; }

		public bool modelIsValid { get; set; }
	}
}
