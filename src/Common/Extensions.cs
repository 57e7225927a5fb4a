/*
 * Adds one URL-encoded key=value pair to a URI's query string and keeps any query the URI already
 * has.
 */
using System;
using System.Net.Http;
using System.Web;

namespace WelnoLin.Common {
	public static class Extensions {

		public static Uri AddQuery(this Uri uri, string key, string value) {
			UriBuilder builder = new UriBuilder(uri);
			string query = HttpUtility.UrlEncode(key) + "=" + HttpUtility.UrlEncode(value);
			// Query includes its leading '?', which Substring(1) drops before joining, so "?a=1"
			// plus b = "x y" becomes "a=1&b=x+y"; a query of just "?" counts as empty.
			if (builder.Query != null && builder.Query.Length > 1) {
				builder.Query = builder.Query.Substring(1) + "&" + query;
			}
			else {
				builder.Query = query;
			}
			return builder.Uri;
		}
	}
}
