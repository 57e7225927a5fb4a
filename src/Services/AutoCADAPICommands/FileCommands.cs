using WelnoLin.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace WelnoLin.Services.AutoCADAPICommands {

	public class FileCommands {

		/// <summary>
		/// Writes &lt;drawing name&gt;.json beside the drawing. dwgname already includes ".dwg",
		/// which gives "&lt;name&gt;.dwg.json".
		/// </summary>
		public static void ExportListOfAllBlocks(List<AutoCADBlock> blocks) {
			// get properties from drawing
			var doc = Application.DocumentManager.MdiActiveDocument;
			var db = doc.Database;
			var ed = doc.Editor;

			// Get Drawing Name
			string fileName = (string)Application.GetSystemVariable("dwgname");

			// Get directory of current drawing and store as string
			string drawingPath = Path.GetDirectoryName(db.OriginalFileName);

			// Combine drawing path with file name to create full path
			string fullPath = Path.Combine(drawingPath, fileName + ".json");

			ed.WriteMessage(drawingPath);

			// serialize collection
			var json = JsonConvert.SerializeObject(blocks, Newtonsoft.Json.Formatting.Indented);

			// write file
			try {
				File.WriteAllText(fullPath, json);
				ed.WriteMessage("\n A list of all blocks in the drawing has been exported to: " + fullPath);
			}
			catch (System.Exception) {
				ed.WriteMessage("An error has occurred whilst exporting a list of all blocks in the drawing to the following location: " + fullPath + ". If this issue persists please contact the IxreZa Helpdesk.");
			}
		}

		/// <summary>
		/// Writes content as given.
		/// </summary>
		public static void ExportJsonFile(string content, string fileName) {
			// get properties from drawing
			var doc = Application.DocumentManager.MdiActiveDocument;
			var db = doc.Database;
			var ed = doc.Editor;

			// Get directory of current drawing and store as string
			string drawingPath = Path.GetDirectoryName(db.OriginalFileName);

			// Combine drawing path with file name to create full path
			string fullPath = Path.Combine(drawingPath, fileName + ".json");
			// write file
			try {
				File.WriteAllText(fullPath, content);
				ed.WriteMessage("\n A json file has been exported to: " + fullPath);
			}
			catch (System.Exception) {
				ed.WriteMessage("An error has occurred whilst saving the json file to the following location: " + fullPath + ". If error persists please contact the IxreZa Helpdesk.");
			}
		}
	}
}
