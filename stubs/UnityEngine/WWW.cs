// Stand-in for Unity's API: WWW
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	// A real HTTP GET run in the background; coroutines wait while isDone is false.
	public class WWW
	{
		static readonly HttpClient s_client = new HttpClient();
		readonly Task m_task;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url) { m_task = Task.Run(() => Load(url)); }

		async Task Load(string url)
		{
			try
			{
				using (HttpResponseMessage r = await s_client.GetAsync(url))
				{
					if (!r.IsSuccessStatusCode) { m_error = (int)r.StatusCode + " " + r.ReasonPhrase; return; }
					m_bytes = await r.Content.ReadAsByteArrayAsync();
				}
			}
			catch (Exception e) { m_error = e.Message; }
		}

		public bool isDone { get { return m_task.IsCompleted; } }
		public string error { get { return m_error; } }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return m_error == null ? Encoding.UTF8.GetString(m_bytes) : ""; } }

		// Size from the PNG IHDR header; Unity's 8x8 placeholder otherwise.
		public Texture2D texture
		{
			get
			{
				byte[] b = m_bytes;
				bool png = m_error == null && b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				return png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(8, 8);
			}
		}

		static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
	}
}
