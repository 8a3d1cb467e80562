// Stand-in for the Unity engine's WWW: a real HTTP GET through HttpClient, which honours http_proxy.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		readonly Task<string> request;
		public readonly string url;

		public WWW(string url)
		{
			this.url = url;
			request = Get(url);
		}

		static async Task<string> Get(string url)
		{
			var proxy = Environment.GetEnvironmentVariable("http_proxy");
			using var handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy != null ? new WebProxy(proxy, true) : null };
			using var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
			using var response = await client.GetAsync(url);
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadAsStringAsync();
		}

		/// <summary>Waits until the request is done; a coroutine that yields it resumes then.</summary>
		internal bool Wait()
		{
			((IAsyncResult)request).AsyncWaitHandle.WaitOne();
			return true;
		}

		public string error => request.IsFaulted ? request.Exception.GetBaseException().Message : "";
		public string text => request.IsCompletedSuccessfully ? request.Result : "";

		public static string EscapeURL(string s) => Uri.EscapeDataString(s);
	}
}
