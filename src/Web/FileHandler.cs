using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace WelnoLin.Web {

	/// <summary>
	/// Downloads through the signed-in session. A failed download throws.
	/// </summary>
	public static class FileHandler {

		public static async Task DownloadFile(string url, string directory, string fileName, CancellationToken token) {
			using (HttpResponseMessage response = await ICONAPI.Client.GetAsync(url, token).ConfigureAwait(false)) {
				response.EnsureSuccessStatusCode();
				byte[] data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				File.WriteAllBytes(Path.Combine(directory, fileName), data);
			}
		}

		/// <summary>
		/// Synchronous, for callers on a thread of their own.
		/// </summary>
		public static void DownloadImage(string url, string directory, string fileName) {
			DownloadFile(url, directory, fileName, CancellationToken.None).GetAwaiter().GetResult();
		}
	}
}
