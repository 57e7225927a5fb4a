/*
 * Reads and saves the user's project schedule export settings through the web API, guarded by the
 * signed-in flag. The getter awaits the request, while the setter blocks on the post and reports
 * the outcome as a boolean; every failure path shows a message box.
 */
using WelnoLin.Constants;
using WelnoLin.Model;
using WelnoLin.Web;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using WelnoLin.Common;

namespace WelnoLin.Services {

	public class ProjectScheduleExportConfigurationSettingsService : ServiceBase {

		// get user settings
		public async static Task<ProjectScheduleExportConfigurationSettings> GetUserProjectScheduleExportSettings() {
			ProjectScheduleExportConfigurationSettings responseModel = new ProjectScheduleExportConfigurationSettings();

			if (App.IsSignedIn) {
				// get json
				Uri getProjectScheduleExportSettingsUri = Queries.GetProjectScheduleExportConfigurationSettings;

				try {
					// get json
					responseModel = await ICONAPI.GetAndHandleErrors<ProjectScheduleExportConfigurationSettings>(getProjectScheduleExportSettingsUri, CTS.Token);
				}
				catch (Exception conError) {
					MessageBox.Show(NotificationConstants.LoadConfigurationSettingsError);
					// A failed request returns null, whereas the signed-out path returns the
					// default-constructed settings object.
					return null;
				}
			}
			else {
				MessageBox.Show(NotificationConstants.SignInPrompt);
			}
			return responseModel;
		}

		// save user settings
		public static bool SetUserProjectScheduleExportSettings(ProjectScheduleExportConfigurationSettings settings) {
			bool success;
			if (App.IsSignedIn) {
				Uri setProjectScheduleExportSettingsUri = Queries.SetProjectScheduleExportConfigurationSettings;

				try {
					// get json
					var settingsAsJson = JsonConvert.SerializeObject(settings, Newtonsoft.Json.Formatting.Indented);
					// The client version id is appended as a ClientAppVersionId query parameter
					// through the AddQuery extension.
					setProjectScheduleExportSettingsUri = Queries.SetProjectScheduleExportConfigurationSettings.AddQuery("ClientAppVersionId", ApplicationVersionId.GetApplicationVersionId().ToString());
					// The indented settings string goes through SerializeObject a second time, so
					// the body is a quoted JSON string literal.
					StringContent content = new StringContent(JsonConvert.SerializeObject(settingsAsJson), Encoding.UTF8, "application/x-www-form-urlencoded");
					// Wait() blocks until the post completes; a failure arrives wrapped in an
					// AggregateException, lands in the catch, and yields false.
					ICONAPI.PostAndHandleErrors<object>(setProjectScheduleExportSettingsUri, content).Wait();
					success = true;
				}
				catch (Exception conError) {
					MessageBox.Show(NotificationConstants.LoadUserSettingsError);
					success = false;
				}
			}
			else {
				MessageBox.Show(NotificationConstants.SignInPrompt);
				return false;
			}
			return success;
		}
	}
}
