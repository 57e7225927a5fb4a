/*
 * Declares two ways a polygon selects objects: by crossing or by window.
 */
namespace Autodesk.AutoCAD.EditorInput
{
    public enum PolygonSelectionMode
    {
        Crossing,
        Window
    }
}
