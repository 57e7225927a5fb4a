/*
 * Base for logic classes: the constructor creates an AutoCADCommands helper and stores the editor
 * of the document that is active at construction time.
 */
namespace WelnoLin.Logic
{
    public abstract class BaseLogic
    {
        public AutoCADCommands autoCADCommands;

        public Autodesk.AutoCAD.EditorInput.Editor editor;

        public BaseLogic()
        {
            autoCADCommands = new AutoCADCommands();
            editor = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor;
        }
    }
}
