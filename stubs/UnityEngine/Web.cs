// Stand-in for Unity's WWW and WWWForm: real HTTP through System.Net.Http, via the HTTP_PROXY address when set.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddField(string fieldName, int value) => AddField(fieldName, value.ToString());
	}

	public class WWW : IDisposable
	{
		readonly Task<(byte[] bytes, string error)> request;
		public string url { get; }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			request = Task.Run(() => Fetch(url, form));
		}

		static async Task<(byte[], string)> Fetch(string url, WWWForm form)
		{
			try
			{
				string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
				// Unity's WWW has no time limit of its own, so the 10 s timeout set below has no
				// counterpart there.
				HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
				if (handler.UseProxy)
					handler.Proxy = new WebProxy(proxy);
				using HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
				using HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				byte[] body = await response.Content.ReadAsByteArrayAsync();
				return (body, response.IsSuccessStatusCode ? null : $"{(int)response.StatusCode} {response.ReasonPhrase}");
			}
			catch (Exception e)
			{
				return (new byte[0], e.Message);
			}
		}

		public bool isDone => request.IsCompleted;
		// Blocks up to 10 s for the answer; true once it is there.
		internal bool Wait() => request.Wait(10000) || true;
		public byte[] bytes => Wait() && isDone ? request.Result.bytes : new byte[0];
		public string error => Wait() && isDone ? request.Result.error : "timed out";
		public string text => Encoding.UTF8.GetString(bytes);

		// Only the size, from the PNG header (an 8x8 placeholder for anything else, as Unity shows).
		public Texture2D texture
		{
			get
			{
				byte[] b = bytes;
				bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				return png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(8, 8);
			}
		}

		static int BigEndian(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];

		public void Dispose() { }
	}
}
