// Stand-in for AutoCAD's Autodesk.AutoCAD.ApplicationServices: one application with one active document, opened from
// a JSON drawing file by the stand-in host.
using System;
using System.IO;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;

namespace Autodesk.AutoCAD.ApplicationServices
{
    public class Document
    {
        internal Document(string fileName)
        {
            Database = Database.Load(fileName);
            Editor = new Editor(this);
        }

        public Database Database { get; }
        public Editor Editor { get; }
    }

    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; private set; }

        /// <summary>Opens the drawing file and makes it the active document.</summary>
        internal Document Open(string fileName) => MdiActiveDocument = new Document(fileName);
    }

    public static class Application
    {
        /// <summary>The host's release, 21.0 (AutoCAD 2017).</summary>
        public static Version Version { get; } = new Version(21, 0);
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        /// <summary>DWGNAME is the active drawing's file name.</summary>
        public static object GetSystemVariable(string name)
        {
            string file = DocumentManager.MdiActiveDocument.Database.OriginalFileName;
            switch (name.ToUpperInvariant())
            {
                case "DWGNAME":
                    return Path.GetFileName(file);
                default:
                    throw new Runtime.Exception("eInvalidInput: unknown system variable " + name);
            }
        }
    }
}
