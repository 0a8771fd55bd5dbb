// Engine stand-in: WWW and WWWForm. Real HTTP through the proxy that http_proxy names, by default the
// server stand-in on 127.0.0.1:18080, so no address the game names is called (GET, or a POST of the
// form); file:// URLs read local files. The request completes before the constructor returns,
// so no frame passes while it is in flight.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, byte[]>> m_fields = new List<KeyValuePair<string, byte[]>>();

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, byte[]>(fieldName, Encoding.UTF8.GetBytes(value ?? ""))); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { m_fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents)); }

		/// <summary>The form as application/x-www-form-urlencoded, as Unity sends a form without files.</summary>
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, byte[]> f in m_fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(Encoding.UTF8.GetString(f.Value)));
				}
				return Encoding.ASCII.GetBytes(sb.ToString());
			}
		}
	}

	public sealed class WWW : IDisposable
	{
		byte[] m_bytes = new byte[0];
		string m_error;
		public readonly string url;

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://")) { m_bytes = File.ReadAllBytes(new Uri(url).LocalPath); return; }
				HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
				string proxy = Environment.GetEnvironmentVariable("http_proxy");
				request.Proxy = new WebProxy(string.IsNullOrEmpty(proxy) ? "http://127.0.0.1:18080" : proxy);
				request.Timeout = 30000;
				if (postData != null)
				{
					request.Method = "POST";
					request.ContentType = "application/x-www-form-urlencoded";
					request.ContentLength = postData.Length;
					using (Stream s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
					m_bytes = ReadAll(response.GetResponseStream());
			}
			catch (WebException e)
			{
				HttpWebResponse r = e.Response as HttpWebResponse;
				m_error = r != null ? (int)r.StatusCode + " " + r.StatusDescription : e.Message;
			}
			catch (Exception e) { m_error = e.Message; }
		}

		static byte[] ReadAll(Stream s)
		{
			using (MemoryStream ms = new MemoryStream()) { s.CopyTo(ms); return ms.ToArray(); }
		}

		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return m_error; } }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
		public Texture2D texture { get { return new Texture2D { name = System.IO.Path.GetFileName(url) }; } }
		AssetBundle m_bundle;
		public AssetBundle assetBundle
		{
			get
			{
				if (m_bundle == null && m_error == null) m_bundle = AssetBundle.FromBytes(System.IO.Path.GetFileName(url), m_bytes);
				return m_bundle;
			}
		}
		public void Dispose() { }
	}
}
