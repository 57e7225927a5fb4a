/*
 * Asks the web API whether the user may use project schedule import and blocks until the answer
 * arrives. Not being signed in, a failed request, a null reply or a false flag all give false.
 */
using WelnoLin.Constants;
using WelnoLin.Model;
using WelnoLin.Web;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace WelnoLin.Services {
	public class RoleService : ServiceBase {

		public static bool CheckUserHasAccessToProjectScheduling() {
			Roles roles = new Roles();

			bool userHasRole = false;

			if (App.IsSignedIn) {
				// get role
				Uri getExportPermission = Queries.UserCanExportQuantities;
				try {
					roles = Task.Run(async () => {
						return await ICONAPI.GetAndHandleErrors<Roles>(getExportPermission, CTS.Token);
					}).Result;
					// Only a non-null reply with autoCadProjectScheduleImportEnabled set grants
					// access.
					if (roles != null && roles.autoCadProjectScheduleImportEnabled == true) {
						userHasRole = true;
					}
				}
				catch (Exception conError) {
					MessageBox.Show(NotificationConstants.LoadUserSettingsError);
				}
			}
			else {
				MessageBox.Show(NotificationConstants.SignInPrompt);
			}
			return userHasRole;
		}
	}
}
