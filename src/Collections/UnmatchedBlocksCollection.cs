/*
 * Server reply to a block upload: the blocks read from the unmatchedBlocks JSON field, plus an
 * upload flag.
 */
using WelnoLin.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WelnoLin.Collections {

	public class UnmatchedBlocksCollection {
		[JsonProperty("unmatchedBlocks")]
		public List<BlockData> blocks { get; set; }

		public bool blocksUploaded { get; set; }
	}
}
