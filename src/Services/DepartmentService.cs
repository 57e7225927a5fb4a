/*
 * Fetches the department list from the web API while the user is signed in, and shows a message
 * box when signed out or when the request throws.
 */
using WelnoLin.Collections;
using WelnoLin.Constants;
using WelnoLin.Model;
using WelnoLin.Web;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace WelnoLin.Services {

	public class DepartmentService : ServiceBase {

		public async static Task<List<Department>> GetAllDepartments() {
			DepartmentCollection response = new DepartmentCollection();

			if (App.IsSignedIn) {
				// get json
				Uri getDepartmentsUri = Queries.ICONDepartmentsData;

				try {
					// get json
					response = await ICONAPI.GetAndHandleErrors<DepartmentCollection>(getDepartmentsUri, CTS.Token);
				}
				catch (Exception conError) {
					MessageBox.Show(NotificationConstants.LoadUserDepartmentsError);
				}
			}
			else {
				MessageBox.Show(NotificationConstants.SignInPrompt);
			}
			// In both failure cases response is still the freshly built collection, whose
			// departments list was never set, so callers receive null.
			return response.departments;
		}
	}
}
