/*
 * Fetches the signed-in user's project list from the web API, and shows a message box when signed
 * out or when the request throws.
 */
using WelnoLin.Collections;
using WelnoLin.Constants;
using WelnoLin.Model;
using WelnoLin.Web;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace WelnoLin.Services {

	public class ProjectService : ServiceBase {

		// get projects
		public async static Task<List<Project>> GetAllProjects() {
			ProjectCollection response = new ProjectCollection();

			if (App.IsSignedIn) {
				// get json
				Uri getSurveyionProjectsForUserUri = Queries.ICONProjectsData;

				try {
					// get json
					response = await ICONAPI.GetAndHandleErrors<ProjectCollection>(getSurveyionProjectsForUserUri, CTS.Token);
				}
				catch (Exception) {
					MessageBox.Show(NotificationConstants.LoadUserProjectsError);
				}
			}
			else {
				MessageBox.Show(NotificationConstants.SignInPrompt);
			}
			// On either failure path response is the freshly built collection, whose projects list
			// was never set, so callers receive null.
			return response.projects;
		}
	}
}
