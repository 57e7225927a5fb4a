/*
 * Loads the user's project-schedule export settings when the form opens and puts them into the
 * radio buttons and the layer-name box. On Save it builds a new settings object from the controls
 * and keeps the loaded copy to spot a submission with no changes. After a successful save that new
 * object becomes the baseline and the form closes. A failed save leaves the form open.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

using WelnoLin.Model;
using WelnoLin.Services;
using static WelnoLin.Constants.NotificationConstants;

namespace WelnoLin.Forms
{
    /// <summary>
    /// Shows the user's project-schedule export settings and saves them when they have changed.
    /// </summary>
    public partial class ExportSettingsForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Baseline for spotting changes. It stays null until Load runs, and the form closes if the
        /// fetch returns null.
        /// </summary>
        private ProjectScheduleExportConfigurationSettings loadedSettings;

        public ExportSettingsForm()
        {
            InitializeComponent();
        }

        private void ExportSettingsForm_Load(object sender, EventArgs e)
        {
            // The fetch runs through Task.Run, off the UI context, so blocking on Result does not wait on this thread.
            loadedSettings = Task.Run(async () => await ProjectScheduleExportConfigurationSettingsService.GetUserProjectScheduleExportSettings()).Result;
            if (loadedSettings == null)
            {
                MessageBox.Show(LoadConfigurationSettingsError);
                Close();
                return;
            }

            // A missing layer name shows as an empty box, so compare it as empty too.
            loadedSettings.newItemLayerName = loadedSettings.newItemLayerName ?? string.Empty;
            exportByDepartment_RadioButton.Checked = loadedSettings.exportByDepartment;
            exportWholeStore_RadioButton.Checked = loadedSettings.exportWholeStore;
            exportAllItems_RadioButton.Checked = loadedSettings.exportAllItems;
            exportNewItems_RadioButton.Checked = loadedSettings.exportNewItems;
            newItemLayerName_TextBox.Text = loadedSettings.newItemLayerName;
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            ProjectScheduleExportConfigurationSettings settings = new ProjectScheduleExportConfigurationSettings
            {
                exportByDepartment = exportByDepartment_RadioButton.Checked,
                exportWholeStore = exportWholeStore_RadioButton.Checked,
                exportAllItems = exportAllItems_RadioButton.Checked,
                exportNewItems = exportNewItems_RadioButton.Checked,
                newItemLayerName = newItemLayerName_TextBox.Text
            };

            // An unchanged form counts as unchanged only if the settings type's Equals compares
            // values. The layer name matches because Load turned null into the empty string that
            // the text box gives back.
            if (settings.Equals(loadedSettings))
            {
                MessageBox.Show(NoChangesDetected);
                return;
            }

            if (ProjectScheduleExportConfigurationSettingsService.SetUserProjectScheduleExportSettings(settings))
            {
                loadedSettings = settings;
                MessageBox.Show(UpdateComplete);
                Close();
            }
            else
            {
                // The form stays open with the user's edits, so Save can be pressed again.
                MessageBox.Show(SetConfigurationSettingsError);
            }
        }
    }
}
