// Stand-in for UnityEngine.WWW: the request is made for real (System.Net.Http for http/https, the file
// system for file://), once, when the code first reads its result; the read waits for the answer.
// error is null on success, else the failure's text.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

		readonly string m_Url;
		readonly byte[] m_PostData;
		bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public WWW(string url) { m_Url = url; }
		public WWW(string url, byte[] postData) { m_Url = url; m_PostData = postData; }

		void Fetch()
		{
			if (m_Done) return;
			m_Done = true;
			try
			{
				Uri uri = new Uri(m_Url);
				if (uri.IsFile)
				{
					m_Bytes = File.ReadAllBytes(uri.LocalPath);
					return;
				}
				if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
				{
					m_Error = "Unsupported URL: " + m_Url;
					return;
				}
				HttpResponseMessage response;
				if (m_PostData == null)
					response = s_Http.GetAsync(uri).GetAwaiter().GetResult();
				else
				{
					ByteArrayContent content = new ByteArrayContent(m_PostData);
					content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					response = s_Http.PostAsync(uri, content).GetAwaiter().GetResult();
				}
				using (response)
				{
					m_Bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode)
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is IOException || e is UriFormatException
				|| e is System.Threading.Tasks.TaskCanceledException || e is UnauthorizedAccessException || e is ArgumentException)
			{
				m_Error = e.Message;
			}
		}

		public bool isDone { get { Fetch(); return true; } }
		public string error { get { Fetch(); return m_Error; } }
		public string text { get { Fetch(); return System.Text.Encoding.UTF8.GetString(m_Bytes); } }

		// A texture from the answer's image (a 2x2 one when it is no image the stand-in reads).
		public Texture2D texture
		{
			get
			{
				Fetch();
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(m_Bytes);
				return tex;
			}
		}

		public void Dispose() { }
	}
}
