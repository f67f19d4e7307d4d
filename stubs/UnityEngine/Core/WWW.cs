// Stand-in for Unity's WWW and WWWForm: a real HTTP request made synchronously when constructed (HttpClient honours the proxy setting), done at once.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		/// <summary>The fields url-encoded (application/x-www-form-urlencoded).</summary>
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_Fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
	}

	public class WWW : IDisposable
	{
		byte[] m_Bytes = new byte[0];

		public bool isDone { get; private set; }
		/// <summary>Null on success; the reason on failure (no connection, timeout, non-2xx status).</summary>
		public string error { get; private set; }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				// After 10 seconds the request is abandoned and error becomes "Request timeout".
				// Unity's WWW has no timeout of its own.
				using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
				using (HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url))
				{
					if (postData != null)
					{
						req.Content = new ByteArrayContent(postData);
						string type = "application/x-www-form-urlencoded";
						if (headers != null && headers.TryGetValue("Content-Type", out string ct)) type = ct;
						req.Content.Headers.TryAddWithoutValidation("Content-Type", type);
					}
					if (headers != null)
						foreach (KeyValuePair<string, string> h in headers)
							if (h.Key != "Content-Type") req.Headers.TryAddWithoutValidation(h.Key, h.Value);
					using (HttpResponseMessage res = client.Send(req))
					{
						m_Bytes = res.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
						if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
			}
			catch (Exception e) { error = e is System.Threading.Tasks.TaskCanceledException ? "Request timeout" : e.InnerException?.Message ?? e.Message; }
			isDone = true;
		}
		/// <summary>
		/// This does nothing because the request has already ended inside the constructor. Unity's
		/// Dispose, by contrast, cancels a download that is still running.
		/// </summary>
		public void Dispose() { }
	}
}
