// Stands in for the Unity engine: UnityEngine.WWW, which really requests URLs on this machine only; any other host fails at once, as offline.
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static HttpClient s_Client;

		Task<byte[]> m_Task;
		string m_Error;
		byte[] m_Bytes;

		public WWW(string url)
		{
			Uri uri;
			// A relative URL or any scheme but http and https fails here; Unity's WWW also reads
			// file: URLs.
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
			{
				m_Error = "Could not resolve host: " + url;
				return;
			}
			if (uri.Host != "localhost" && uri.Host != "127.0.0.1")
			{
				m_Error = "Could not resolve host: " + uri.Host;
				return;
			}
			if (s_Client == null)
				s_Client = new HttpClient();
			m_Task = s_Client.GetByteArrayAsync(uri);
		}

		public bool isDone
		{
			get
			{
				if (m_Task == null)
					return true;
				if (!m_Task.IsCompleted)
					return false;
				if (m_Bytes == null && m_Error == null)
				{
					if (m_Task.Status == TaskStatus.RanToCompletion)
						m_Bytes = m_Task.Result;
					else
						m_Error = m_Task.Exception == null ? "Request cancelled" : m_Task.Exception.GetBaseException().Message;
				}
				return true;
			}
		}

		public string error { get { return isDone ? m_Error : null; } }

		public byte[] bytes { get { return isDone && m_Bytes != null ? m_Bytes : new byte[0]; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

	}
}
