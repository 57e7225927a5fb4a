/*
 * Lets the user pick a polyline and writes one attribute value onto each block reference selected
 * inside it; by default this resets the block location tag to the unset value. Each selected
 * reference is reduced to its block name and rounded position, then passed to
 * BlockAttributeCommands.AddOrUpdateAttribute, which looks up and edits the matching model-space
 * references in a nested transaction.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using WelnoLin.Constants;
using System;
using System.Linq;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace WelnoLin.Services.AutoCADAPICommands {

	public class PolylineCommands {

		/*
            Updated details include IXREZABLOCKLOCATION.
        */

		[CommandMethod("ResetBlockLocation")]
		public static void UpdateBlockAttributesByPolyline(string attributeTag = BlockAttributeTagConstants.BlockLocation, string attributeValue = NotificationConstants.UnsetBlockLocationValue, bool removeInMemoryBlock = false) {
			Document doc = Application.DocumentManager.MdiActiveDocument;
			Database db = doc.Database;
			Editor ed = doc.Editor;

			PromptEntityOptions peOpts = new PromptEntityOptions("\nSelect polyline: ");
			peOpts.SetRejectMessage("\nMust be a polyline.");
			peOpts.AddAllowedClass(typeof(Polyline), true);

			// Only Polyline entities are accepted; a cancelled or failed pick ends the command
			// before any transaction is opened.
			PromptEntityResult result = ed.GetEntity(peOpts);
			if (result.Status != PromptStatus.OK)
				return;

			using (Transaction tr = db.TransactionManager.StartTransaction()) {
				try {
					// get polyline
					Polyline pl = (Polyline)tr.GetObject(result.ObjectId, OpenMode.ForRead);

					// Select blocks in Polyline boundary
					var selRes = ed.SelectByPolyline(
									pl,
									PolygonSelectionMode.Window,
									new TypedValue[] { new TypedValue((int)DxfCode.Start, "INSERT") });

					// Returning here disposes the transaction without committing it, so nothing
					// changes.
					if (selRes.Status != PromptStatus.OK)
						return;

					ObjectId[] selBlocks = selRes.Value.GetObjectIds();
					ed.WriteMessage($"\n {selBlocks.Count()} block(s) found!");

					// check for blocks, then edit.
					if (selBlocks.Count() > 0) {
						var autoCadCommands = new AutoCADCommands();

						// works in-memory
						foreach (var blockId in selBlocks) {
							BlockReference bref = (BlockReference)tr.GetObject(blockId, OpenMode.ForRead, false);

							// These strings use the same rounding and "N2" format that
							// AddOrUpdateAttribute compares against; in any other format no
							// reference would match.
							string posx = Math.Round(bref.Position.X, 2).ToString("N2");
							string posy = Math.Round(bref.Position.Y, 2).ToString("N2");
							string posz = Math.Round(bref.Position.Z, 2).ToString("N2");

							// Update Attribute on model.
							BlockAttributeCommands.AddOrUpdateAttribute((tr.GetObject(bref.BlockTableRecord, OpenMode.ForWrite) as BlockTableRecord).Name, posx, posy, posz, attributeTag, attributeValue);
						}
					}
					else {
						ed.WriteMessage("No blocks found within polyline");
					}
					ed.WriteMessage($"\n Set {selBlocks.Count()} Blocks to '{attributeValue}'.");
					// Edits from the nested transactions opened by AddOrUpdateAttribute persist
					// only once this outer transaction commits, so an exception caught below rolls
					// back every update.
					tr.Commit();
				}
				catch (System.Exception) {
					ed.WriteMessage("An error has occurred whilst updating IXREZABLOCKLOCATION attribute");
				}
			}
		}
	}
}
