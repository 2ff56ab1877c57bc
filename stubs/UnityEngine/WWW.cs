// Stand-in for the Unity engine (UnityEngine.WWW) and the host map of the stand-ins: written from the calls in
// src/; not Unity's code. WWW does real HTTP (and file://) on a worker thread; every URL goes through HostMap.Rewrite.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>Sends the game's server host names to other addresses (the server stand-in on 127.0.0.1), as a device's DNS
	/// would. Read at first use from env UNITY_HOST_MAP="hostA=127.0.0.1:5000,hostB=127.0.0.1:5000".</summary>
	public static class HostMap
	{
		static Dictionary<string, string> s_Map;

		static Dictionary<string, string> Map
		{
			get
			{
				if (s_Map != null) return s_Map;
				var map = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach (var pair in (Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
				{
					var kv = pair.Split('=');
					if (kv.Length == 2) map[kv[0].Trim()] = kv[1].Trim();
				}
				return s_Map = map;
			}
		}

		public static void Set(string host, string hostAndPort) { lock (Map) Map[host] = hostAndPort; }
		public static void Clear() { lock (Map) Map.Clear(); }

		/// <summary>The URL with its host (or host:port) replaced when mapped; a mapped https URL becomes http (the stand-in speaks plain HTTP).</summary>
		public static string Rewrite(string url)
		{
			if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out var u) || (u.Scheme != "http" && u.Scheme != "https")) return url;
			string to;
			lock (Map)
				if (!Map.TryGetValue(u.Host + ":" + u.Port, out to) && !Map.TryGetValue(u.Host, out to)) return url;
			int start = url.IndexOf("//", StringComparison.Ordinal) + 2;
			int end = url.IndexOfAny(new[] { '/', '?', '#' }, start);
			return "http://" + to + (end < 0 ? "" : url.Substring(end));
		}
	}

	/// <summary>A download (GET) or upload (POST of bytes). It runs at once; isDone turns true when the answer is in.</summary>
	public sealed class WWW : YieldInstruction, IDisposable
	{
		static readonly HttpClient s_Http = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = true }) { Timeout = TimeSpan.FromSeconds(100) };
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error, m_Charset;
		Texture2D m_Texture;
		AssetBundle m_Bundle;

		public WWW(string url) : this(url, null, null) { }
		/// <summary>POST of postData (GET when it is null) with the request headers.</summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			var target = HostMap.Rewrite(url);
			var task = target.StartsWith("file://", StringComparison.OrdinalIgnoreCase)
				? Task.Run(() => ReadFile(target))
				: Task.Run(() => Fetch(target, postData, headers));
			EngineLoop.Track(task);
		}

		public string url { get; }
		public bool isDone => m_Done;
		/// <summary>Null while running and when it went well; else the failure ("404 Not Found", a connection message).</summary>
		public string error => m_Done ? m_Error : null;
		public byte[] bytes => m_Done ? m_Bytes : new byte[0];
		public string text
		{
			get
			{
				if (!m_Done) return "";
				Encoding enc = Encoding.UTF8;
				try { if (!string.IsNullOrEmpty(m_Charset)) enc = Encoding.GetEncoding(m_Charset.Trim('"')); } catch (ArgumentException) { }
				return new StreamReader(new MemoryStream(m_Bytes), enc, true).ReadToEnd();
			}
		}
		/// <summary>A blank texture for the downloaded image (null while running or after an error).</summary>
		public Texture2D texture => !m_Done || m_Error != null ? null : m_Texture ?? (m_Texture = new Texture2D { name = Path.GetFileName(url) });
		/// <summary>The downloaded bundle (its contents load as blank placeholders).</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!m_Done || m_Error != null || m_Bytes.Length == 0) return null;
				return m_Bundle ?? (m_Bundle = new AssetBundle(Path.GetFileNameWithoutExtension(new Uri(url, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(url).AbsolutePath : url), m_Bytes));
			}
		}

		public void Dispose() { if (!m_Done) m_Cancel.Cancel(); }

		async Task Fetch(string target, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				using (var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target))
				{
					if (postData != null)
					{
						req.Content = new ByteArrayContent(postData);
						req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					}
					if (headers != null)
						foreach (var h in headers)
						{
							if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase) && req.Content != null)
							{
								req.Content.Headers.Remove(h.Key);
								req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
							else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					using (var res = await s_Http.SendAsync(req, m_Cancel.Token).ConfigureAwait(false))
					{
						m_Bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
						m_Charset = res.Content.Headers.ContentType?.CharSet;
						if ((int)res.StatusCode >= 400) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
					}
				}
			}
			catch (Exception e) { m_Error = e is OperationCanceledException ? "Request aborted" : e.GetBaseException().Message; }
			finally { m_Done = true; }
		}

		void ReadFile(string target)
		{
			try { m_Bytes = File.ReadAllBytes(target.Substring("file://".Length)); }
			catch (Exception e) { m_Error = "Couldn't open file " + target + ": " + e.Message; }
			finally { m_Done = true; }
		}

		/// <summary>Escapes a string for a URL or form field (UTF-8, space as '+').</summary>
		public static string EscapeURL(string s) => s == null ? null : WebUtility.UrlEncode(s);
	}
}
