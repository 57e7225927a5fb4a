/*
 * Shows a fixed dialog that loads every department through DepartmentService, lets the user narrow
 * the list by typing, and on confirmation stores the chosen description and id in public static
 * fields before closing with DialogResult.OK. Load blocks the UI thread while the asynchronous
 * fetch runs and binds the whole list. The search handler later rebinds a filtered copy of the
 * static departmentList, so it depends on Load having filled that list first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

using WelnoLin.Constants;
using WelnoLin.Model;
using WelnoLin.Services;

namespace WelnoLin.Forms
{
    public partial class SchedulingDepartments : System.Windows.Forms.Form
    {
        public static string selectedDepartmentDescription;
        public static int selectedDepartmentId;
        /// <summary>
        /// Static, so all instances of the dialog share it; filtering always starts from this full
        /// list, never from what the list box currently shows.
        /// </summary>
        public static List<Department> departmentList;

        public SchedulingDepartments()
        {
            InitializeComponent();
        }

        private async Task<List<Department>> SetDepartments()
        {
            // fetch the complete list of departments from ICON database
            try
            {
                // If the fetch throws, the await never assigns, so the list stays this empty one
                // and the dialog shows no rows instead of binding null.
                departmentList = new List<Department>();
                departmentList = await DepartmentService.GetAllDepartments();
            }
            catch(Exception ex)
            {
                MessageBox.Show("There was a problem loading the list of departments. If this issue persists, please contact the IconSystem Helpdesk.");
            }

            return departmentList;
        }

        private void SchedulingDepartments_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            
            // list to hold the list of departments
            departmentList_ListBox.DataSource = Task.Run(async () => await SetDepartments()).Result;
            departmentList_ListBox.DisplayMember = "description";
            departmentList_ListBox.ValueMember = "id";
            
            Cursor.Current = Cursors.Default;

        }

        private void proceedToPolylineSelectionButton_Click(object sender, EventArgs e)
        {
            if(sender == proceedToPolylineSelection_Button)
            {
                // make sure a row is actually selected for us.
                if(departmentList_ListBox.SelectedIndex == -1)
                {
                    // Returning here leaves the dialog open so the user can pick a row.
                    MessageBox.Show(NotificationConstants.SelectRowPrompt);
                    return;
                }

                // get the name of the selected department
                selectedDepartmentDescription = departmentList_ListBox.GetItemText(departmentList_ListBox.Text);

                // get the id of the selected department
                selectedDepartmentId = Convert.ToInt32(departmentList_ListBox.SelectedValue.ToString());

                // send the primary key of the selected department back
                this.DialogResult = DialogResult.OK;

                // close the estimating department list window.
                this.Close();
            }
        }

        #region Form Event Handlers

        private void searchBox_TextChanged(object sender, EventArgs e)
        {
            departmentList_ListBox.BeginUpdate();
            departmentList_ListBox.DataSource = null;

            string searchString = searchBox.Text;

            // Case-insensitive substring match: typing "weld" keeps "Welding Shop", and an empty
            // box matches every department because IndexOf of an empty string returns 0.
            departmentList_ListBox.DataSource = departmentList.FindAll(d => d.description.IndexOf(searchString, StringComparison.OrdinalIgnoreCase) >= 0);
            departmentList_ListBox.DisplayMember = "description";
            departmentList_ListBox.ValueMember = "id";

            departmentList_ListBox.EndUpdate();
        }


        #endregion
    }
}
