// Stand-in for the Unity engine: WWW and WWWForm (real HTTP requests with HttpClient; the frame loop polls them).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		// application/x-www-form-urlencoded, as Unity sends a form without files.
		public byte[] data
		{
			get
			{
				List<string> parts = new List<string>();
				foreach (KeyValuePair<string, string> f in m_fields)
					parts.Add(Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value));
				return System.Text.Encoding.UTF8.GetBytes(string.Join("&", parts));
			}
		}
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient();
		readonly Task<byte[]> m_task;
		bool m_done;
		byte[] m_bytes = new byte[0];
		string m_error;

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		// With post data a POST (form encoded), without a GET.
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			m_task = Fetch(url, postData);
			Player.s_downloads.Add(this);
		}

		static async Task<byte[]> Fetch(string url, byte[] postData)
		{
			HttpResponseMessage answer;
			if (postData == null) answer = await s_client.GetAsync(url).ConfigureAwait(false);
			else
			{
				ByteArrayContent body = new ByteArrayContent(postData);
				body.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
				answer = await s_client.PostAsync(url, body).ConfigureAwait(false);
			}
			using (answer)
			{
				byte[] bytes = await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!answer.IsSuccessStatusCode)
					throw new HttpRequestException((int)answer.StatusCode + " " + answer.ReasonPhrase);
				return bytes;
			}
		}

		// Called by the frame loop: takes the answer once it is in, so isDone changes only between frames.
		internal bool Poll()
		{
			if (m_done) return true;
			if (!m_task.IsCompleted) return false;
			if (m_task.IsFaulted || m_task.IsCanceled)
			{
				Exception e = m_task.Exception == null ? null : m_task.Exception.GetBaseException();
				m_error = e == null ? "Request cancelled" : e.Message;
			}
			else m_bytes = m_task.Result;
			m_done = true;
			return true;
		}

		public string url { get; private set; }
		public bool isDone { get { return m_done; } }
		public string error { get { return m_error; } }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }

		/// <summary>
		/// Only takes the request off the frame loop's poll list, so the HTTP request itself keeps
		/// running to its end; Unity's Dispose aborts a download that is still in progress.
		/// </summary>
		public void Dispose() { Player.s_downloads.Remove(this); }
	}
}
