// Stand-in for the Unity engine: WWW (http(s) GET on a worker thread; file:// and jar:file:// read from disk).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		readonly string m_Url;
		readonly Task m_Task;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public WWW(string url)
		{
			m_Url = url;
			if (url.StartsWith("http://") || url.StartsWith("https://")) m_Task = Task.Run(Fetch);
			else ReadFile();
		}

		public bool isDone => m_Task == null || m_Task.IsCompleted;
		public float progress => isDone ? 1f : 0f;
		public string error => isDone ? m_Error : null;
		public byte[] bytes => isDone ? m_Bytes : new byte[0];
		public string text => isDone ? Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF') : "";

		/// <summary>A coroutine waiting on this gives it up to two seconds once, so a local server answers within the frame.</summary>
		internal void WaitBriefly() => m_Task?.Wait(TimeSpan.FromSeconds(2));

		void ReadFile()
		{
			string path = m_Url;
			if (path.StartsWith("jar:")) path = path.Substring(4).Replace("!/", "/");
			try
			{
				if (path.StartsWith("file://")) path = new Uri(path).LocalPath;
				m_Bytes = File.ReadAllBytes(path);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is UriFormatException || e is ArgumentException || e is NotSupportedException)
			{
				m_Error = "Couldn't open file " + path;
			}
		}

		async Task Fetch()
		{
			try
			{
				using (HttpResponseMessage response = await s_Client.GetAsync(m_Url).ConfigureAwait(false))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException)
			{
				m_Error = e.Message;
			}
		}
	}
}
