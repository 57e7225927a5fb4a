using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using WelnoLin.Constants;
using WelnoLin.Model;
using System;
using System.Collections.Generic;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace WelnoLin.Services.AutoCADAPICommands {

	public class BlockCommands {

		[CommandMethod("GetAllBlocksInDrawing")]
		public static List<AutoCADBlock> GetAllBlocksInDrawing() {
			// get properties from drawing
			Document doc = Application.DocumentManager.MdiActiveDocument;
			Database db = doc.Database;
			Editor ed = doc.Editor;

			// Create a TypedValue array to define the filter criteria
			TypedValue[] acTypValAr = new TypedValue[1];

			// Collect the block table records of the model space references
			ObjectIdCollection modelSpaceBlockRefIds = new ObjectIdCollection();

			// Create field of blocks for json
			List<AutoCADBlock> blocks = new List<AutoCADBlock>();

			// Loops through block references to find attribute values
			using (Transaction tr = db.TransactionManager.StartTransaction()) {
				// A filter on DXF start "INSERT" selects only block references.
				acTypValAr.SetValue(new TypedValue((int)DxfCode.Start, "INSERT"), 0);

				// Assign the filter criteria to a SelectionFilter object
				SelectionFilter acSelFtr = new SelectionFilter(acTypValAr);

				// Request for objects to be selected in the drawing area
				PromptSelectionResult acSSPrompt = ed.SelectAll(acSelFtr);

				// If the prompt status is OK, encode the SelectionSet to an ObjectId array
				if (acSSPrompt.Status != PromptStatus.OK) {
					ed.WriteMessage("\n An error has occurred whilst retrieving a list of blocks from the model. If this issue persists please contact the IxreZa Helpdesk.");
					// Also returns null when the drawing has no block references, since SelectAll
					// then reports a non-OK status.
					return null;
				}

				ObjectId modelSpaceObjectId = SymbolUtilityServices.GetBlockModelSpaceId(db);

				// foreach block found in the drawing
				foreach (ObjectId bref in acSSPrompt.Value.GetObjectIds()) {
					BlockReference block = tr.GetObject(bref, OpenMode.ForRead) as BlockReference;
					// Skips references that are not in model space, for example ones in paper
					// space layouts.
					if (block.OwnerId != modelSpaceObjectId) {
						continue;
					}

					// Possible excessive accuracy is coming from corrupt / manually typed location.
					string insertPointX = Math.Round(block.Position.X, 2).ToString("N2");
					string insertPointY = Math.Round(block.Position.Y, 2).ToString("N2");
					string insertPointZ = Math.Round(block.Position.Z, 2).ToString("N2");

					BlockTableRecord btr = (BlockTableRecord)tr.GetObject(block.BlockTableRecord, OpenMode.ForRead, false);
					// Blocks without the location attribute report this text. If several carry the
					// tag, the last one wins.
					string blockLocation = NotificationConstants.UnsetBlockLocationValue;
					foreach (ObjectId attId in block.AttributeCollection) {
						AttributeReference attRef = (AttributeReference)tr.GetObject(attId, OpenMode.ForRead, false);
						if (attRef.Tag == BlockAttributeTagConstants.BlockLocation) {
							blockLocation = attRef.TextString;
						}
					}

					blocks.Add(new AutoCADBlock() {
						blockName = btr.Name,
						insertionPointX = insertPointX,
						insertionPointY = insertPointY,
						insertionPointZ = insertPointZ,
						layerName = block.Layer,
						departmentName = blockLocation
					});

					// Counts one entry per reference, not per distinct definition, so the total
					// printed below equals the number of blocks.
					modelSpaceBlockRefIds.Add(block.BlockTableRecord);
				}

				tr.Commit();
			}
			ed.WriteMessage("Total block references in ModelSpace : " + modelSpaceBlockRefIds.Count + "\n");
			return blocks;
		}
	}
}
