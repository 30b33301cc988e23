// Stand-in for the Unity engine's WWW: real HTTP through HttpClient, usable as a coroutine yield.
// Time here runs by frames, not the clock, so a request completes within the frame that first asks isDone.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {
	public sealed class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int value) { AddField(fieldName, value.ToString()); }
	}

	public sealed class WWW {
		/// <summary>
		/// Requests fail after 30 seconds here, while Unity's WWW sets no timeout of its own.
		/// </summary>
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		byte[] body = new byte[0];
		string failure;
		Dictionary<string, string> headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, (HttpContent)null, null) { }
		public WWW(string url, WWWForm form) : this(url, new FormUrlEncodedContent(form.fields), null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, new ByteArrayContent(postData), headers) { }

		WWW(string url, HttpContent content, Dictionary<string, string> requestHeaders) {
			this.url = url;
			HttpRequestMessage request;
			try {
				request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url);
			} catch (Exception e) {
				failure = e.Message;
				task = Task.CompletedTask;
				return;
			}
			request.Content = content;
			if (requestHeaders != null)
				foreach (KeyValuePair<string, string> h in requestHeaders)
					if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && content != null) {
						content.Headers.Remove(h.Key);
						content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
			task = Send(request);
		}

		async Task Send(HttpRequestMessage request) {
			try {
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false)) {
					body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					Dictionary<string, string> h = new Dictionary<string, string>();
					foreach (KeyValuePair<string, IEnumerable<string>> pair in response.Headers) h[pair.Key.ToUpperInvariant()] = string.Join(", ", pair.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> pair in response.Content.Headers) h[pair.Key.ToUpperInvariant()] = string.Join(", ", pair.Value);
					h["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
					headers = h;
					if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				failure = e.Message;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { task.Wait(); return true; } }
		public string error { get { task.Wait(); return failure; } }
		public byte[] bytes { get { task.Wait(); return body; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Dictionary<string, string> responseHeaders { get { task.Wait(); return headers; } }
		public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }
	}
}
