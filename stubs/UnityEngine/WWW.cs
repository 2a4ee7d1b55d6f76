// Stand-in for the Unity engine (not rebuilt): WWW makes a real HTTP GET, finished when it is constructed.
using System;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW
	{
		static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text = "", error;

		public WWW(string url) {
			try {
				HttpResponseMessage r = client.GetAsync(url).Result;
				text = r.Content.ReadAsStringAsync().Result;
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			} catch (Exception e) {
				error = e.GetBaseException().Message;
			}
		}
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
