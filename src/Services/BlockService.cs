/*
 * Uploads a project's block data to the web API and returns the server's list of unmatched blocks.
 * The collection is serialised, wrapped with the user id and hash fetched through ServiceBase, and
 * posted; any exception is written to the editor, and null is returned.
 */
using WelnoLin.Collections;
using WelnoLin.Model;
using WelnoLin.Web;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace WelnoLin.Services {

	public class BlockService : ServiceBase {

		public static UnmatchedBlocksCollection ExportBlockQuantities(ProjectBlocksCollection blocks) {
			Autodesk.AutoCAD.EditorInput.Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

			UnmatchedBlocksCollection response = null;
			// post
			try {
				var blocksJson = JsonConvert.SerializeObject(blocks);

				// get signed request
				Uri postExportedQuantitiesUri = Queries.PostExportedQuantities;

				// get userHash
				User user = GetUserCADProjectScheduleUploadToken();

				// create blocksJson payload
				var blockCoordinatesModelSignedJson = new {
					userHash = user.userHash,
					userId = user.userId,
					blockJson = blocksJson,
				};
				// The blocks travel as a JSON string inside the blockJson field, so the body
				// carries JSON nested as text.
				StringContent content = new StringContent(JsonConvert.SerializeObject(blockCoordinatesModelSignedJson), Encoding.UTF8, "application/json");
				// Task.Run(...).Result blocks the caller until the post finishes, and a failure
				// surfaces as an AggregateException handled by the catch below.
				response = Task.Run<UnmatchedBlocksCollection>(async () => {
					return await ICONAPI.PostAndHandleErrors<UnmatchedBlocksCollection>(postExportedQuantitiesUri, content, CTS.Token);
				}).Result;
			}
			catch (System.Exception e) {
				ed.WriteMessage(e.ToString());
			}
			return response;
		}
	}
}
