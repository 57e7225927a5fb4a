/*
 * Runs the export of block quantities to a project schedule. The input is a JSON string of block
 * data. After checking sign-in, the code deserializes the blocks and loads the user's export
 * settings synchronously. It filters the blocks by those settings and then replaces each block's
 * location with a department id. It writes the result to a JSON file, uploads it through
 * BlockService, opens the project schedule page in a browser, and reports any unmatched blocks.
 * Filtering must come before the department mapping, because the mapping blanks the location and
 * layer name that the filters test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using WelnoLin.Collections;
using WelnoLin.Constants;
using WelnoLin.Forms;
using WelnoLin.Model;
using WelnoLin.Services;
using WelnoLin.Services.AutoCADAPICommands;
using Newtonsoft.Json;
using static WelnoLin.Constants.NotificationConstants;

namespace WelnoLin.Logic
{
    public class ProjectSchedulingLogic : BaseLogic
    {
        public ProjectSchedulingLogic() : base() { }

        public void PostBlockQuantitiesToProject(string json)
        {
            // When the user is not signed in, nothing is exported; the sign-in prompt is shown and
            // the library is opened instead.
            if (App.IsSignedIn)
            {
                if (String.IsNullOrWhiteSpace(json))
                {
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage("No data available to export");
                    return;
                }

                // If the JSON deserializes to null, the else branch below shows LoadDataError.
                ProjectBlocksCollection projectBlocksCollection = Newtonsoft.Json.JsonConvert.DeserializeObject<ProjectBlocksCollection>(json);
                ProjectScheduleExportConfigurationSettings projectSchedulingSettings = GetUserProjectScheduleExportSettings();

                if (projectSchedulingSettings != null && projectBlocksCollection != null)
                {
                    // The filter changes the data list of the same collection in place and also
                    // returns it in the model.
                    ProjectBlocksModel filteredProjectBlocksModel = FilterProjectBlocksByUserSettings(projectBlocksCollection, projectSchedulingSettings);
                    projectBlocksCollection = filteredProjectBlocksModel.blockCollection;
                    // An invalid model means the layer-name prompt has already been shown, so the
                    // method returns without any further message.
                    if (!filteredProjectBlocksModel.modelIsValid)
                    {
                        return;
                    }
                    if (projectBlocksCollection.data.Count == 0)
                    {
                        MessageBox.Show(NoBlocksFoundBySettingsPrompt);
                        return;
                    }
                    // This must run after filtering, because it clears the blockLocation and
                    // layerName values that the filters read.
                    projectBlocksCollection = SetDepartmentValueInEachBlock(projectBlocksCollection);
                }
                else
                {
                    MessageBox.Show(LoadDataError);
                    return;
                }

                UnmatchedBlocksCollection unmatchedBlocksCollection = null;
                Boolean hasErrorOccured = false;
                try
                {
                    // Writes a file named "filteredBlocks" with the final data. An exception here
                    // is caught below and counts as an export error, just like a failed upload.
                    FileCommands.ExportJsonFile(JsonConvert.SerializeObject(projectBlocksCollection), "filteredBlocks");
                    unmatchedBlocksCollection = BlockService.ExportBlockQuantities(
                        projectBlocksCollection
                    );
                    // A false blocksUploaded is treated the same as a thrown exception.
                    if (unmatchedBlocksCollection.blocksUploaded)
                    {
                        editor.WriteMessage("\n Quantities have now been exported to your selected Project.");
                    }
                    else
                    {
                        hasErrorOccured = true;
                    }
                }
                catch (Exception)
                {
                    hasErrorOccured = true;
                }

                if(hasErrorOccured)
                {
                    MessageBox.Show(ExportDataError);
                    return;
                }

                if (projectBlocksCollection != null)
                {
                    OpenBrowserToProjectSchedulingPage(projectBlocksCollection.projectId);
                }

                // Runs only after a successful upload.
                HandleUnmatchedBlocks(unmatchedBlocksCollection);
            }
            else
            {
                MessageBox.Show(SignInPrompt);
                autoCADCommands.ShowICONCADLibrary();
            }
        }

        /// <summary>
        /// For each block, resets layerName to empty and departmentId to 0. When the block has a
        /// location, it takes the first department whose description contains that location, using
        /// a case-sensitive substring match. For example, location "Kitchen" matches a description
        /// of "Main Kitchen", and that department's string id is converted to an int.
        /// Convert.ToInt32 throws on an id that is not numeric. Every block's location is blanked
        /// afterwards, whether or not it matched.
        /// </summary>
        private ProjectBlocksCollection SetDepartmentValueInEachBlock(ProjectBlocksCollection projectBlocks)
        {
            List<Department> departments = GetDepartmentList();
            Department department = null;
            foreach (BlockData block in projectBlocks.data)
            {
                Boolean hasNoLocationValue = false;

                block.layerName = "";
                block.departmentId = 0;

                // A location counts as unset when it is "0", blank, or the unset sentinel in any
                // letter case.
                if (block.blockLocation == "0" || String.IsNullOrWhiteSpace(block.blockLocation) || block.blockLocation.ToLower() == Constants.NotificationConstants.UnsetBlockLocationValue)
                {
                    hasNoLocationValue = true;
                }
                if (!hasNoLocationValue)
                {
                    department = departments.Where(d => d.description.Contains(block.blockLocation)).FirstOrDefault();
                    if(department != null)
                    {
                        block.departmentId = Convert.ToInt32(department.id);
                    }
                }
                block.blockLocation = "";
            }
            return projectBlocks;
        }

        /// <summary>
        /// Blocks the calling thread until the async settings service finishes. A failure in the
        /// service surfaces from .Result as an AggregateException.
        /// </summary>
        public ProjectScheduleExportConfigurationSettings GetUserProjectScheduleExportSettings()
        {
            ProjectScheduleExportConfigurationSettings projectSchedulingSettings = Task.Run(async () =>
            {
                return await ProjectScheduleExportConfigurationSettingsService.GetUserProjectScheduleExportSettings();
            }).Result;

            return projectSchedulingSettings;
        }

        private List<Department> GetDepartmentList()
        {
            // Uses the cached SchedulingDepartments list when it is not null; otherwise it fetches
            // the list synchronously. The fetched list is not stored back into the cache here.
            List<Department> departmentList = SchedulingDepartments.departmentList;
            if (departmentList == null)
            {
                departmentList = Task.Run(async () =>
                {
                    return await DepartmentService.GetAllDepartments();
                }).Result;
            }
            return departmentList;
        }

        /// <summary>
        /// A null collection shows nothing. Null blocks count as 0, and the unmatched-blocks form
        /// opens only when there is at least one unmatched block.
        /// </summary>
        private void HandleUnmatchedBlocks(UnmatchedBlocksCollection blockCollection)
        {
            if (blockCollection != null)
            {
                int unmatchedBlocks = (blockCollection.blocks == null) ? 0 : blockCollection.blocks.Count();
                MessageBox.Show($"{NotificationConstants.ExportCompleteAlert} {unmatchedBlocks} unmatched blocks found.");
                editor.WriteMessage($"\n {NotificationConstants.ExportCompleteAlert} {unmatchedBlocks} unmatched blocks found.");
                if (blockCollection.blocks != null && blockCollection.blocks.Count > 0)
                {
                    ShowUnmatchedBlocksWindow(blockCollection);
                }
            }
        }

        private void ShowUnmatchedBlocksWindow(UnmatchedBlocksCollection blockCollection)
        {
            UnmatchedBlocksForm unmatchedBlocksForm = new UnmatchedBlocksForm(blockCollection);
            // Modal, so the export call does not return until the form is closed.
            unmatchedBlocksForm.ShowDialog();
        }
        
        private void OpenBrowserToProjectSchedulingPage(int projectId)
        {
            string currentSite = autoCADCommands.GetICONURL();
            // A blank site opens nothing. Otherwise a trailing slash is added if missing before
            // appending v4/CADProjectSchedule/DataIndex?projectId=N.
            if (!String.IsNullOrWhiteSpace(currentSite))
            {
                if (!currentSite.EndsWith("/"))
                {
                    currentSite = currentSite + "/";
                }
                System.Diagnostics.Process.Start(currentSite + "v4/CADProjectSchedule/DataIndex?projectId=" + projectId);
            }
        }

        /// <summary>
        /// Filters can apply in sequence. exportByDepartment drops blocks with no location.
        /// exportNewItems keeps only blocks whose layer name contains the setting, ignoring case,
        /// so "new" keeps "A-NEW-FURN". exportWholeStore and exportAllItems are not read here.
        /// </summary>
        private ProjectBlocksModel FilterProjectBlocksByUserSettings(ProjectBlocksCollection projectBlocks, ProjectScheduleExportConfigurationSettings settings)
        {
            ProjectBlocksModel model = new ProjectBlocksModel();
            model.modelIsValid = true;

            if (settings.exportByDepartment)
            {
                projectBlocks.data = projectBlocks.data.Where(b => b.blockLocation != "0" && !String.IsNullOrWhiteSpace(b.blockLocation) && b.blockLocation.ToLower() != Constants.NotificationConstants.UnsetBlockLocationValue).ToList();
            }

            if (settings.exportNewItems)
            {
                // When the layer name is blank, the prompt is shown and the model is marked
                // invalid, but the collection is still returned without the layer filter.
                if (String.IsNullOrWhiteSpace(settings.newItemLayerName))
                {
                    MessageBox.Show(NotificationConstants.LayerNameNotSetPrompt);
                    model.modelIsValid = false;
                }
                else
                {
                    projectBlocks.data = projectBlocks.data.Where(b => b.layerName.ToLower().Contains(settings.newItemLayerName.ToLower())).ToList();
                }
            }
            model.blockCollection = projectBlocks;
            return model;
        }
    }
}
