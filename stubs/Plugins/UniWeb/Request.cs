// Stand-in for the UniWeb HTTP plug-in (UniWeb.HTTP.Request / Response): written from the calls in src/
// (YTSHttpsConnection); not the plug-in's code. Does real HTTP with System.Net.Http on a worker thread; the URL goes
// through the engine stand-in's host map (UnityEngine.HostMap.Rewrite) as every HTTP of the stand-ins does, and the
// frame loop is told of the request (EngineLoop.Track) as it is of a WWW.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UniWeb.HTTP
{
	public class Response
	{
		public int status;
		public string message;
		public byte[] bytes;
		public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
	}

	public class Request : IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

		readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;

		public Request(string method, string uri) { this.method = method; this.uri = uri; }

		public string method;
		public string uri;
		public byte[] bytes;
		public Response response;
		public Exception exception;
		public bool isDone { get { return done; } }

		public void SetHeader(string name, string value) { headers[name] = value; }

		public void Send()
		{
			done = false;
			var task = Task.Run(async () =>
			{
				try
				{
					var msg = new HttpRequestMessage(new HttpMethod(method), UnityEngine.HostMap.Rewrite(uri));
					if (bytes != null) msg.Content = new ByteArrayContent(bytes);
					foreach (var kv in headers)
						if (!msg.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && msg.Content != null)
							msg.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
					using (var res = await client.SendAsync(msg, cancel.Token))
					{
						var r = new Response { status = (int)res.StatusCode, message = res.ReasonPhrase };
						r.bytes = await res.Content.ReadAsByteArrayAsync(cancel.Token);
						foreach (var h in res.Headers) r.headers[h.Key] = string.Join(",", h.Value);
						foreach (var h in res.Content.Headers) r.headers[h.Key] = string.Join(",", h.Value);
						response = r;
					}
				}
				catch (Exception e) { exception = e; }
				finally { done = true; }
			});
			UnityEngine.EngineLoop.Track(task);
		}

		public void Abort()
		{
			exception = exception ?? new OperationCanceledException("request aborted");
			cancel.Cancel();
		}

		public void Dispose() { cancel.Cancel(); }
	}
}
