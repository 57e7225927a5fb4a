/*
 * Runs the plug-in's drawing commands against a drawing described as JSON. OpenDrawing writes that
 * JSON into a new temp folder and starts the host on it. Type hands the host console text to read
 * as the typed command and its answers. Location reads attributes back through a transaction. The
 * tests check which references a location reset changes, what the block list reports, and what the
 * export command writes beside the drawing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AcadHost;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Newtonsoft.Json.Linq;
using WelnoLin.Model;
using WelnoLin.Services.AutoCADAPICommands;
using Xunit;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace WelnoLin.Tests
{
    public class DrawingCommandsTests
    {
        // A square polyline round (0,0)-(10,10); two chairs and a desk inside it, a chair and a bed outside, a title in paper space.
        public const string Drawing = @"{ ""entities"": [
            { ""handle"": ""10"", ""type"": ""LWPOLYLINE"", ""vertices"": [[0, 0], [10, 0], [10, 10], [0, 10]] },
            { ""handle"": ""11"", ""type"": ""INSERT"", ""block"": ""CHAIR-01"", ""layer"": ""NEW"", ""position"": [2, 2, 0], ""attributes"": { ""IXREZABLOCKLOCATION"": ""ICU"" } },
            { ""handle"": ""12"", ""type"": ""INSERT"", ""block"": ""CHAIR-01"", ""layer"": ""NEW"", ""position"": [20, 2, 0], ""attributes"": { ""IXREZABLOCKLOCATION"": ""ICU"" } },
            { ""handle"": ""13"", ""type"": ""INSERT"", ""block"": ""DESK-01"", ""layer"": ""OLD"", ""position"": [5, 8, 0] },
            { ""handle"": ""14"", ""type"": ""INSERT"", ""block"": ""BED-01"", ""layer"": ""NEW"", ""position"": [30, 30, 0], ""attributes"": { ""IXREZABLOCKLOCATION"": ""Ward"" } },
            { ""handle"": ""15"", ""type"": ""INSERT"", ""block"": ""TITLE"", ""space"": ""paper"", ""position"": [1, 1, 0] } ] }";

        /// <summary>
        /// Each call writes to a new temp folder, so a file one test writes beside the drawing
        /// never meets another test. The path is returned so a test can find such files, as in
        /// drawing + ".json".
        /// </summary>
        internal static string OpenDrawing(string json = Drawing)
        {
            string path = Path.Combine(Site.TempFolder(), "Plan.json");
            File.WriteAllText(path, json);
            Host.Start(path, typeof(AppStart).Assembly);
            return path;
        }

        /// <summary>
        /// Each "\n" ends one answer to a prompt. Console.SetIn replaces the input for the whole
        /// process, which is one reason TestSupport turns off parallel tests.
        /// </summary>
        internal static void Type(string input)
        {
            System.Console.SetIn(new StringReader(input));
            Host.Run();
        }

        /// <summary>The location attribute of the block reference at (x, y), or null where it has none.</summary>
        private static string Location(double x, double y)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                // Single throws unless exactly one reference sits at (x, y), so every INSERT in a
                // test drawing needs its own position. Exact double comparison suits the
                // whole-number positions in Drawing.
                BlockReference block = doc.Editor.SelectAll(new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, "INSERT") })).Value.GetObjectIds()
                    .Select(id => (BlockReference)tr.GetObject(id, OpenMode.ForRead)).Single(b => b.Position.X == x && b.Position.Y == y);
                // SingleOrDefault gives null for a reference without the tag, as DESK-01 at (5, 8)
                // has none, and throws if the tag appears twice.
                return block.AttributeCollection.Select(id => (AttributeReference)tr.GetObject(id, OpenMode.ForRead))
                    .Where(a => a.Tag == "IXREZABLOCKLOCATION").Select(a => a.TextString).SingleOrDefault();
            }
        }

        [Fact]
        public void ResetBlockLocationSetsTheBlocksInsideThePickedPolylineOnly()
        {
            OpenDrawing();
            // The desk starts without the attribute, so the later check shows that the reset adds
            // the attribute and does not only rewrite existing ones.
            Assert.Null(Location(5, 8));

            // The first answer names a block, which the prompt refuses; the second names the polyline.
            Type("RESETBLOCKLOCATION\n11\n10\n");

            // Both references inside the (0,0)-(10,10) square change. CHAIR-01 at (20, 2) keeps
            // ICU although it shares its block name with (2, 2), so the reset selects by position
            // inside the polyline, not by name.
            Assert.Equal("location not yet set", Location(2, 2));
            Assert.Equal("location not yet set", Location(5, 8));
            Assert.Equal("ICU", Location(20, 2));
            Assert.Equal("Ward", Location(30, 30));
        }

        [Fact]
        public void GetAllBlocksInDrawingListsModelSpaceBlocksWithTheirLocations()
        {
            OpenDrawing();

            List<AutoCADBlock> blocks = BlockCommands.GetAllBlocksInDrawing();

            // Four entries are expected, in drawing order. The paper-space TITLE is left out, and
            // DESK-01, which has no location attribute, reports the placeholder text.
            Assert.Equal(new[] { "CHAIR-01 ICU NEW", "CHAIR-01 ICU NEW", "DESK-01 location not yet set OLD", "BED-01 Ward NEW" },
                blocks.Select(b => b.blockName + " " + b.departmentName + " " + b.layerName));
            // The X coordinate comes back as text with two decimals, so position 5 reads "5.00".
            Assert.Equal("5.00", blocks[2].insertionPointX);
        }

        [Fact]
        public void GetAllBlocksInDrawingGivesNullForADrawingWithoutBlocks()
        {
            // A drawing with only a polyline and no INSERT expects null, not an empty list.
            OpenDrawing(@"{ ""entities"": [ { ""handle"": ""10"", ""type"": ""LWPOLYLINE"", ""vertices"": [[0, 0], [1, 0], [1, 1]] } ] }");

            Assert.Null(BlockCommands.GetAllBlocksInDrawing());
        }

        [Fact]
        public void ExportBlockListWritesTheModelSpaceBlocksBesideTheDrawing()
        {
            string drawing = OpenDrawing();

            Type("ExportBlockList\n");

            // The export file is the drawing's path plus ".json", here Plan.json.json. It holds a
            // JSON array of the four model-space blocks, again without TITLE.
            JArray written = JArray.Parse(File.ReadAllText(drawing + ".json"));
            Assert.Equal(new[] { "CHAIR-01", "CHAIR-01", "DESK-01", "BED-01" }, written.Select(b => (string)b["blockName"]));
        }
    }
}
