/*
 * Sets one attribute on model-space references of a named block that sit at a given insertion
 * point, passed as strings. AddOrUpdateAttribute collects candidates through
 * GetAllBlockReferenceByName, compares each candidate's rounded, formatted position with the
 * strings passed in, and then either rewrites the attribute carrying the tag or appends a new
 * hidden one.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

namespace WelnoLin.Services.AutoCADAPICommands {

	public class BlockAttributeCommands {

		[CommandMethod("AddOrUpdateAttribute")]
		public static void AddOrUpdateAttribute(string blockName, string insertionPointX, string insertionPointY, string insertionPointZ, string attributeTag, string attributeValue) {
			Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
			Database db = HostApplicationServices.WorkingDatabase;

			// Start the transaction

			using (Transaction trans = db.TransactionManager.StartTransaction()) {
				try {
					ObjectIdCollection blockRefIds = GetAllBlockReferenceByName(blockName, db);
					foreach (ObjectId blockReferenceId in blockRefIds) {
						BlockReference bref = (BlockReference)trans.GetObject(blockReferenceId, OpenMode.ForWrite, false);

						// Positions are rounded to two decimals and formatted with "N2", which
						// follows the current culture, so callers must build their strings the
						// same way: X = 1234.567 becomes "1,234.57" under en-US and must match
						// exactly.
						string insertPointX = Math.Round(bref.Position.X, 2).ToString("N2");
						string insertPointY = Math.Round(bref.Position.Y, 2).ToString("N2");
						string insertPointZ = Math.Round(bref.Position.Z, 2).ToString("N2");
						if (insertPointX == insertionPointX && insertPointY == insertionPointY && insertPointZ == insertionPointZ) {
							BlockTableRecord btr = (BlockTableRecord)trans.GetObject(bref.BlockTableRecord, OpenMode.ForWrite, false);
							BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead, false);

							AttributeCollection attCol = bref.AttributeCollection;
							bool found = false;
							bool updated = false;
							// Every attribute carrying the tag is overwritten, so duplicate tags
							// all receive the value.
							foreach (ObjectId attId in attCol) {
								AttributeReference attRef = (AttributeReference)trans.GetObject(attId, OpenMode.ForWrite, false);
								if (attRef.Tag == attributeTag) {
									found = true;
									attRef.TextString = attributeValue;
									updated = true;
								}
							}
							// With no attribute of that tag, a new invisible attribute is appended
							// at the origin, and AddNewlyCreatedDBObject registers it with the
							// transaction so it is saved on commit.
							if (found == false) {
								AttributeReference ar = new AttributeReference();
								ar.Position = Point3d.Origin;
								ar.Tag = attributeTag;
								ar.TextString = attributeValue;
								ar.Height = 1;
								ar.Justify = AttachmentPoint.BottomCenter;
								ar.Invisible = true;

								bref.AttributeCollection.AppendAttribute(ar);
								trans.AddNewlyCreatedDBObject(ar, true);
								updated = true;
							}
							if (updated == false) {
								ed.WriteMessage("IXREZABLOCKLOCATION Attribute not updated for block: " + btr.Name);
							}
						}
					}
					// Only Autodesk.AutoCAD.Runtime.Exception is caught, through the alias above,
					// and other exception types reach the caller; either way Commit is skipped and
					// disposing the transaction discards this call's edits.
					trans.Commit();
				}
				catch (Exception e) {
					ed.WriteMessage("An error has occurred whilst updating an attribute. If this issue persists please contact the IxreZa Helpdesk.");
				}
			}
		}

		/// <summary>
		/// Returns the ids of references to the named block whose owner is model space, using its
		/// own transaction, which runs nested when called from AddOrUpdateAttribute.
		/// </summary>
		private static ObjectIdCollection GetAllBlockReferenceByName(string name, Database db) {
			ObjectIdCollection blockRefIds = new ObjectIdCollection();

			// Start the transaction
			using (Transaction trans = db.TransactionManager.StartTransaction()) {
				BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
				BlockTableRecord btr = (BlockTableRecord)trans.GetObject(bt[name], OpenMode.ForRead);

				// Id of ModelSpace
				ObjectId modelSpaceId = ((BlockTableRecord)trans.GetObject(
						bt[BlockTableRecord.ModelSpace],
						OpenMode.ForRead)).ObjectId;

				// GetBlockReferenceIds(true, true) yields direct references only, and the owner
				// check keeps just those placed in model space, not those in layouts.
				foreach (ObjectId id in btr.GetBlockReferenceIds(true, true)) {
					DBObject dbobj = trans.GetObject(id, OpenMode.ForRead);

					if (dbobj.OwnerId == modelSpaceId)
						blockRefIds.Add(id);
				}

				trans.Commit();
			}
			return blockRefIds;
		}
	}
}
