/*
 * Base for the web services, holding one shared cancellation source and a blocking fetch of the
 * user's upload token.
 */
using WelnoLin.Model;
using WelnoLin.Web;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace WelnoLin.Services {

	public abstract class ServiceBase {

		/// <summary>
		/// Every request passing CTS.Token shares this source, so cancelling it stops them all, and
		/// it stays cancelled.
		/// </summary>
		public static CancellationTokenSource CTS = new CancellationTokenSource();

		public static User GetUserCADProjectScheduleUploadToken() {
			User userHash = new User();

			// get userHash
			Uri getUserHashUri = Queries.GetUserCADProjectScheduleUploadToken;
			// Blocks the caller; any failure escapes as an AggregateException for the caller to
			// handle.
			userHash = Task.Run(async () => {
				return await ICONAPI.GetAndHandleErrors<User>(getUserHashUri, CTS.Token);
			}).Result;

			return userHash;
		}
	}
}
