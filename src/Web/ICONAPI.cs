using WelnoLin.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace WelnoLin.Web {

	/// <summary>
	/// Calls to the site. One client, with one cookie container, serves every call, so the sign-in's session carries.
	/// </summary>
	public static class ICONAPI {

		internal static readonly HttpClient Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

		/// <summary>
		/// True when the site accepts the credentials, false when it refuses them. An account without access to this
		/// client throws HttpException "403"; a site that can't be reached throws HttpRequestException.
		/// </summary>
		public static async Task<bool> SignIn(string email, string password) {
			FormUrlEncodedContent content = new FormUrlEncodedContent(new Dictionary<string, string> {
				{ "email", email },
				{ "password", password }
			});
			using (HttpResponseMessage response = await Client.PostAsync(Queries.SignIn, content).ConfigureAwait(false)) {
				if (response.StatusCode == HttpStatusCode.Forbidden) {
					throw new HttpException(403, "403");
				}
				return response.IsSuccessStatusCode;
			}
		}

		public static Task<FullSearch> GetFullSearch() {
			return GetAndHandleErrors<FullSearch>(Queries.FullSearchOptions, CancellationToken.None);
		}

		public static Task<T> GetAndHandleErrors<T>(Uri uri, CancellationToken token) {
			return SendAndHandleErrors<T>(Client.GetAsync(uri, token), token);
		}

		public static Task<T> PostAndHandleErrors<T>(Uri uri, HttpContent content, CancellationToken token = default(CancellationToken)) {
			return SendAndHandleErrors<T>(Client.PostAsync(uri, content, token), token);
		}

		/// <summary>
		/// A status other than success throws HttpException with the status code as its message. A success gives the
		/// JSON body as T, and an empty body default(T); so does a request cancelled through the token.
		/// </summary>
		private static async Task<T> SendAndHandleErrors<T>(Task<HttpResponseMessage> request, CancellationToken token) {
			try {
				using (HttpResponseMessage response = await request.ConfigureAwait(false)) {
					int status = (int)response.StatusCode;
					if (!response.IsSuccessStatusCode) {
						throw new HttpException(status, status.ToString());
					}
					string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					return string.IsNullOrWhiteSpace(body) ? default(T) : JsonConvert.DeserializeObject<T>(body);
				}
			}
			catch (OperationCanceledException) when (token.IsCancellationRequested) {
				return default(T);
			}
		}
	}
}
