using System;

namespace WelnoLin.Web {

	/// <summary>
	/// The site's address and every endpoint below it, set together by SetUris.
	/// </summary>
	public static class Queries {

		public static Uri CurrentSite { get; private set; }

		public static Uri SignIn { get; private set; }

		/// <summary>The option lists of the search form.</summary>
		public static Uri FullSearchOptions { get; private set; }

		/// <summary>The search itself; the criteria go in its query.</summary>
		public static Uri FullSearch { get; private set; }

		public static Uri ICONProjectsData { get; private set; }

		public static Uri ICONDepartmentsData { get; private set; }

		public static Uri GetProjectScheduleExportConfigurationSettings { get; private set; }

		public static Uri SetProjectScheduleExportConfigurationSettings { get; private set; }

		public static Uri UserCanExportQuantities { get; private set; }

		public static Uri GetUserCADProjectScheduleUploadToken { get; private set; }

		public static Uri PostExportedQuantities { get; private set; }

		/// <summary>
		/// Points every endpoint at the site. A malformed address throws UriFormatException and changes nothing.
		/// </summary>
		public static void SetUris(string site) {
			Uri siteUri = new Uri(site, UriKind.Absolute);

			CurrentSite = siteUri;
			SignIn = new Uri(siteUri, "api/account/signin");
			FullSearchOptions = new Uri(siteUri, "api/cadlibrary/searchoptions");
			FullSearch = new Uri(siteUri, "api/cadlibrary/search");
			ICONProjectsData = new Uri(siteUri, "api/projectschedule/projects");
			ICONDepartmentsData = new Uri(siteUri, "api/projectschedule/departments");
			GetProjectScheduleExportConfigurationSettings = new Uri(siteUri, "api/projectschedule/exportsettings");
			SetProjectScheduleExportConfigurationSettings = new Uri(siteUri, "api/projectschedule/exportsettings/save");
			UserCanExportQuantities = new Uri(siteUri, "api/projectschedule/role");
			GetUserCADProjectScheduleUploadToken = new Uri(siteUri, "api/projectschedule/uploadtoken");
			PostExportedQuantities = new Uri(siteUri, "api/projectschedule/quantities");
		}
	}
}
