// Stands in for UnityEngine.WWW: an HTTP request made with .NET's HttpClient. It starts when the
// object is made (GET, or POST of a WWWForm); a coroutine that yields it waits until it is done.
// On failure `error` holds the exception message or "<status code> <reason>" and `text` is "".
// While Native.Network is off every request fails.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IYieldDone, IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly string m_Url;
		readonly Task m_Request;
		volatile bool m_Done;
		string m_Text = "";
		string m_Error;
		byte[] m_Bytes = new byte[0];

		public WWW(string url)
		{
			m_Url = url;
			m_Request = Run(() => new HttpRequestMessage(HttpMethod.Get, url));
		}

		public WWW(string url, WWWForm form)
		{
			m_Url = url;
			byte[] body = form != null ? form.data : new byte[0];
			m_Request = Run(() =>
			{
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
				ByteArrayContent content = new ByteArrayContent(body);
				content.Headers.ContentType = new MediaTypeHeaderValue(WWWForm.ContentType);
				request.Content = content;
				return request;
			});
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : 0f; } }

		// The response body as text; "" until done and on failure.
		public string text { get { return m_Done ? m_Text : ""; } }
		// Null until done and on success.
		public string error { get { return m_Done ? m_Error : null; } }
		public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }

		public void WaitUntilDone()
		{
			m_Request.Wait();
		}

		public void Dispose()
		{
		}

		Task Run(Func<HttpRequestMessage> makeRequest)
		{
			// an offline phone reaches no server
			bool offline = !global::Native.Network;
			return Task.Run(async () =>
			{
				try
				{
					if (offline)
						throw new HttpRequestException("Network is unreachable");
					using (HttpRequestMessage request = makeRequest())
					using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
					{
						byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						if (response.IsSuccessStatusCode)
						{
							m_Bytes = body;
							m_Text = Decode(body, response.Content.Headers.ContentType);
							m_Error = null;
						}
						else
						{
							m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
				catch (Exception e)
				{
					m_Error = e.Message;
				}
				finally
				{
					m_Done = true;
				}
			});
		}

		// The body in the response's charset, else UTF-8, without a byte order mark.
		static string Decode(byte[] body, MediaTypeHeaderValue contentType)
		{
			Encoding encoding = Encoding.UTF8;
			string charset = contentType != null ? contentType.CharSet : null;
			if (!string.IsNullOrEmpty(charset))
			{
				try
				{
					encoding = Encoding.GetEncoding(charset.Trim('"'));
				}
				catch (ArgumentException)
				{
				}
			}
			string text = encoding.GetString(body);
			return text.Length > 0 && text[0] == '\uFEFF' ? text.Substring(1) : text;
		}
	}
}
