using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using Newtonsoft.Json;
using WelnoLin.Collections;
using WelnoLin.Constants;
using WelnoLin.Forms;
using WelnoLin.Logic;
using WelnoLin.Model;
using WelnoLin.Services;
using WelnoLin.Services.AutoCADAPICommands;
using WelnoLin.View;
using WelnoLin.Web;

namespace WelnoLin
{
    /// <summary>
    /// The plug-in's typed commands.
    /// </summary>
    public class AutoCADCommands
    {
        /// <summary>
        /// Opens the block-library window, where the user signs in. The App is created once, here on AutoCAD's UI
        /// thread, which runs commands, since its constructor captures that thread's dispatcher.
        /// </summary>
        [CommandMethod("IconCADLibrary")]
        public void ShowICONCADLibrary()
        {
            if (System.Windows.Application.Current == null)
            {
                new App();
            }
            new LibraryWindow().Show();
        }

        /// <summary>
        /// The signed-in site, or null when not signed in.
        /// </summary>
        public string GetICONURL()
        {
            return App.IsSignedIn ? Queries.CurrentSite?.ToString() : null;
        }

        /// <summary>
        /// Writes the list of every model-space block to &lt;dwgname&gt;.json beside the drawing.
        /// </summary>
        [CommandMethod("ExportBlockList")]
        public static void ExportListOfAllBlocks()
        {
            FileCommands.ExportListOfAllBlocks(BlockCommands.GetAllBlocksInDrawing());
        }

        /// <summary>
        /// Sends the drawing's block quantities to the project that the user picks.
        /// </summary>
        [CommandMethod("ExportQuantities")]
        public void ExportBlockQuantitiesToProject()
        {
            if (!RoleService.CheckUserHasAccessToProjectScheduling())
            {
                MessageBox.Show(NotificationConstants.UserHasNoAccessToProjectSchedulingPrompt);
                return;
            }

            List<AutoCADBlock> blocks = BlockCommands.GetAllBlocksInDrawing();
            if (blocks == null || blocks.Count == 0)
            {
                MessageBox.Show(NotificationConstants.NoBlocksFoundPrompt);
                return;
            }

            using (ProjectSelectionOptions projectSelection = new ProjectSelectionOptions())
            {
                if (projectSelection.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }

            ProjectBlocksCollection projectBlocks = new ProjectBlocksCollection
            {
                projectId = ProjectSelectionOptions.selectedProjectId,
                data = blocks.Select(b => new BlockData { blockName = b.blockName, layerName = b.layerName, blockLocation = b.departmentName }).ToList()
            };
            new ProjectSchedulingLogic().PostBlockQuantitiesToProject(JsonConvert.SerializeObject(projectBlocks));
        }

        /// <summary>
        /// Sets the location attribute of the blocks inside a picked polyline to the department that the user picks.
        /// </summary>
        [CommandMethod("SetBlockLocationByDepartment")]
        public void SetBlockLocationByDepartment()
        {
            using (SchedulingDepartments schedulingDepartments = new SchedulingDepartments())
            {
                if (schedulingDepartments.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
            }
            PolylineCommands.UpdateBlockAttributesByPolyline(BlockAttributeTagConstants.BlockLocation, SchedulingDepartments.selectedDepartmentDescription);
        }

        [CommandMethod("ConfigureExportSettings")]
        public void ConfigureExportSettings()
        {
            using (ExportSettingsForm exportSettingsForm = new ExportSettingsForm())
            {
                exportSettingsForm.ShowDialog();
            }
        }
    }
}
