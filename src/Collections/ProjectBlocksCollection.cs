/*
 * Holds a project id together with the block data list that belongs to that project.
 */
using WelnoLin.Model;
using System.Collections.Generic;

namespace WelnoLin.Collections {

	public class ProjectBlocksCollection {

		public int projectId { get; set; }

		public List<BlockData> data { get; set; }
	}
}
