/*
 * User id and hash pair, filled by the upload-token request in ServiceBase.
 */
using Newtonsoft.Json;

namespace WelnoLin.Model {
	public class User {
		public int userId { get; set; }

		public string userHash { get; set; }
	}
}
