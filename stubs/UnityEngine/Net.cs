// Stand-in for the Unity engine: WWW and WWWForm (real HTTP, each request made and waited for in the constructor).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine {
	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string url { get; }
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = Array.Empty<byte>();
		public string text => Encoding.UTF8.GetString(bytes);

		public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
			this.url = url;
			try {
				using var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
				if (postData != null) {
					request.Content = new ByteArrayContent(postData);
					request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
				}
				if (headers != null) {
					foreach (var h in headers) {
						if (request.Content != null && h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(h.Value);
						else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
				using HttpResponseMessage response = client.Send(request);
				var body = new MemoryStream();
				response.Content.ReadAsStream().CopyTo(body);
				bytes = body.ToArray();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error = string.IsNullOrEmpty(e.Message) ? "connection failed" : e.Message;
			}
			isDone = true;
		}

		/// <summary>
		/// Does nothing here; Unity's Dispose aborts a request still in progress and frees it.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
		public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
	}

	public class WWWForm {
		readonly StringBuilder fields = new StringBuilder();
		public Hashtable headers { get; } = new Hashtable { { "Content-Type", "application/x-www-form-urlencoded" } };
		public byte[] data => Encoding.UTF8.GetBytes(fields.ToString());
		public void AddField(string fieldName, string value) {
			if (fields.Length > 0) fields.Append('&');
			fields.Append(WWW.EscapeURL(fieldName)).Append('=').Append(WWW.EscapeURL(value ?? ""));
		}
	}
}
