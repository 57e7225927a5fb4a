using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using WelnoLin.Constants;
using WelnoLin.Model;
using WelnoLin.Services;

namespace WelnoLin.Forms
{
    /// <summary>
    /// this is the same as the project selection dialog before the exporting is started to make sure it is nabbing/saving
    /// the correct project
    /// </summary>
    public partial class ProjectSelectionOptions : System.Windows.Forms.Form
    {
        /// <summary>
        /// The chosen project goes back to the caller through these static fields. They keep their
        /// last values between openings of the dialog.
        /// </summary>
        public static string selectedProjectDescription;
        public static int selectedProjectId;
        public List<Project> projectList;

        public ProjectSelectionOptions()
        {
            InitializeComponent();
        }

        private async Task<List<Project>> SetProjects()
        {
            // fetch the complete list of projects from ICON database
            try
            {
                // If the fetch throws, this empty list is returned and shown rather than null.
                projectList = new List<Project>();
                projectList = await ProjectService.GetAllProjects();
            }
            catch(Exception ex)
            {
                MessageBox.Show("There was a problem loading the project list. If this issue persists, please contact the IconSystem Helpdesk.");
            }

            return projectList;
        }

        private void ProjectSelectionOptions_Load(object sender, EventArgs e)
        {
            // The fetch below runs through Task.Run, off the UI context. Blocking on Result
            // therefore does not wait for a continuation that needs this thread.
            Cursor.Current = Cursors.WaitCursor;

            // list to hold the list of projects
            projectList_ListBox.DataSource = Task.Run(async () => await SetProjects()).Result;
            projectList_ListBox.DisplayMember = "projectPath";
            projectList_ListBox.ValueMember = "projectId";

            Cursor.Current = Cursors.Default;
        }

        private void searchBox_TextChanged(object sender, EventArgs e)
        {
            projectList_ListBox.BeginUpdate();
            projectList_ListBox.DataSource = null;

            string searchString = searchBox.Text;

            // Filters the full list every time, so clearing the box restores every project. An
            // empty search matches all rows, because IndexOf("") is 0.
            projectList_ListBox.DataSource = projectList.FindAll(s => s.projectPath.IndexOf(searchString, StringComparison.OrdinalIgnoreCase) >= 0);
            projectList_ListBox.DisplayMember = "projectPath";
            projectList_ListBox.ValueMember = "projectId";

            projectList_ListBox.EndUpdate();
        }

        private void projectList_ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            exportQuantitiesButton.Enabled = true;
        }

        private void exportQuantitiesButton_Click(object sender, EventArgs e)
        {
            if (sender == exportQuantitiesButton)
            {
                // make sure a row is actually selected for us.
                if (projectList_ListBox.SelectedIndex == -1)
                {
                    MessageBox.Show(NotificationConstants.SelectRowPrompt);
                    return;
                }
                else
                {
                    // get the name of the selected project
                    selectedProjectDescription = projectList_ListBox.GetItemText(projectList_ListBox.Text);

                    // get the id of the selected project
                    try
                    {
                        // SelectedValue is the row's projectId, as set by ValueMember.
                        selectedProjectId = Convert.ToInt32(projectList_ListBox.SelectedValue.ToString());
                    }
                    catch(Exception ex)
                    {
                        MessageBox.Show("There was a problem processsing the selected project. If this issue persists, please contact the IconSystem Helpdesk.");
                    }
                    
                    // send the primary key of the selected project back
                    DialogResult = DialogResult.OK;
                    
                }

                // Reached only with a selection; without one the dialog stays open for the user to pick a row.
                Close();
            }
        }
    }
}
