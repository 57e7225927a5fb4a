/*
 * Adds two Editor extension methods. SelectByPolyline turns a polyline's vertices into a polygon
 * in the current UCS, zooms to the polyline through Zoom, runs a crossing or window selection with
 * the given filter, and then restores the saved view. Zoom fits the view to world extents by first
 * moving them into the view's eye coordinates.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    public static class EditorExtension
    {

        public static PromptSelectionResult SelectByPolyline(this Editor editor, Polyline pline, PolygonSelectionMode mode, params TypedValue[] filter)
        {
            #region Null Pointer Checkers

            if (editor == null)
            {
                System.Windows.Forms.MessageBox.Show(
                    "An error has occurred whilst accessing the AutoCAD model editor. If this issue persists please contact the IxreZa Helpdesk.");
            }

            if (pline == null)
            {
                System.Windows.Forms.MessageBox.Show(
                    "An error has occurred whilst accessing the AutoCAD polyline selection command. If this issue persists please contact the IxreZa Helpdesk.");
            }

            #endregion

            // Similar to SelectCrossingPolygon, but not the same
            //-------
            Matrix3d userUcsMatrix = editor.CurrentUserCoordinateSystem;
            // The inverse of the UCS matrix maps the polyline's world points into the current UCS,
            // which is the system that polygon selection takes its points in.
            Matrix3d wcsMapMatrix = userUcsMatrix.Inverse();
            Point3dCollection selectLocations = new Point3dCollection();
            // Only vertices are read, so bulged arc segments are treated as straight chords.
            for (int i = 0; i < pline.NumberOfVertices; i++)
            {
                selectLocations.Add(pline.GetPoint3dAt(i).TransformBy(wcsMapMatrix));
            }

            //Memorize the current state of the view
            //
            PromptSelectionResult results;
            // The view is saved first because on-screen selection only finds objects in the
            // visible area, so the zoom below has to be undone afterwards.
            using (ViewTableRecord currentView = editor.GetCurrentView())
            {
                //Zoom to the extents of the polyline
                //
                editor.Zoom(pline.GeometricExtents);

                // Any mode other than Crossing uses window selection, which takes only objects
                // lying wholly inside the polygon.
                if (mode == PolygonSelectionMode.Crossing)
                {
                    results = editor.SelectCrossingPolygon(selectLocations, new SelectionFilter(filter));
                }
                else
                {
                    results = editor.SelectWindowPolygon(selectLocations, new SelectionFilter(filter));
                }

                //Reset back to the previous zoom view
                //
                editor.SetCurrentView(currentView);

            }//ViewTableRecord
            return results;

        }

        public static void Zoom(this Editor editor, Extents3d extents)
        {
            #region Null Pointer Checkers

            if (editor == null)
            {
                System.Windows.Forms.MessageBox.Show(
                    "An error has occurred whilst accessing the AutoCAD model editor. If this issue persists please contact the IxreZa Helpdesk.");
            }

            #endregion

            using (ViewTableRecord view = editor.GetCurrentView())
            {
                // Builds the eye-to-world transform from the view's target, direction and twist,
                // then inverts it so the extents land in the view's own 2D frame.
                Matrix3d worldToEye = (Matrix3d.Rotation(-view.ViewTwist, view.ViewDirection, view.Target)
                                       * Matrix3d.Displacement(view.Target - Point3d.Origin)
                                       * Matrix3d.PlaneToWorld(view.ViewDirection)).Inverse();

                extents.TransformBy(worldToEye);
                // Width, height and centre come from the transformed box: eye-space min (0,0) and
                // max (10,4) give width 10, height 4 and centre (5,2).
                view.Width = extents.MaxPoint.X - extents.MinPoint.X;
                view.Height = extents.MaxPoint.Y - extents.MinPoint.Y;
                view.CenterPoint = new Point2d((extents.MaxPoint.X + extents.MinPoint.X) / 2.0,
                    (extents.MaxPoint.Y + extents.MinPoint.Y) / 2.0);
                editor.SetCurrentView(view);
            }
        }

    }

}
