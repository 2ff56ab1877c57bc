// Stand-in for the game server (the API and CDN hosts that the version file names): an HttpListener on 127.0.0.1 that
// answers the client's API calls in the envelope its net layer reads and serves the data files its boot downloads.
// Written from the client's calls in src/ (ReqApi*.ToPostData, NetResponse, Roc*.Parse); not the real server.
using System;
using System.Buffers;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using MessagePack;
using PELDETRO.Net;

namespace GameServer
{
	/// <summary>The server: routing on the path's ending (<c>.../api/&lt;name&gt;</c>, <c>.../data/...</c>), the API envelope and the world state.</summary>
	public sealed class StandInServer : IDisposable
	{
		/// <summary>ServerResultCodeHelper's hex codes.</summary>
		public const int S_OK = 0x1000, FAILED = 0x8000;

		static readonly Dictionary<string, Action<Call>> s_apis = typeof(Api)
			.GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
			// an API is a void method(Call) named as its ApiName (snake_case); helpers have other names or signatures
			.Where(m => m.ReturnType == typeof(void) && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(Call)
				&& m.Name.All(ch => char.IsLower(ch) || char.IsDigit(ch) || ch == '_'))
			.ToDictionary(m => m.Name, m => (Action<Call>)Delegate.CreateDelegate(typeof(Action<Call>), m));

		readonly HttpListener m_listener = new HttpListener();
		readonly object m_lock = new object();

		public int Port { get; }
		public World World { get; }
		public Files Files { get; }
		/// <summary>Names of the APIs this server answers.</summary>
		public static IEnumerable<string> ApiNames => s_apis.Keys;
		/// <summary>When not 0, every API answers this result code and no Roc but the server time (for the client's server-error path).</summary>
		public int ForcedResult { get; set; }
		/// <summary>Writes one line per request when set (Program sets it to the console).</summary>
		public Action<string> Log { get; set; }

		StandInServer(int port, string seedDir)
		{
			Port = port;
			seedDir = seedDir ?? Path.Combine(AppContext.BaseDirectory, "data");
			World = World.Load(seedDir);
			Files = new Files(seedDir);
			m_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			m_listener.Prefixes.Add("http://localhost:" + port + "/");
		}

		/// <summary>Starts listening on 127.0.0.1:port with the seed of seedDir (default: the data folder beside the assembly).</summary>
		public static StandInServer Start(int port, string seedDir = null)
		{
			var server = new StandInServer(port, seedDir);
			server.m_listener.Start();
			Task.Run(server.AcceptLoop);
			return server;
		}

		public static int FreePort()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		public void Stop()
		{
			if (m_listener.IsListening) m_listener.Stop();
			m_listener.Close();
		}

		public void Dispose() => Stop();

		async Task AcceptLoop()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = await m_listener.GetContextAsync().ConfigureAwait(false); }
				catch (Exception) { return; }
				_ = Task.Run(() => Handle(ctx));
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			int status = 200;
			byte[] body;
			string path = ctx.Request.Url.AbsolutePath;
			try
			{
				int api = path.LastIndexOf("/api/", StringComparison.Ordinal);
				int data = path.IndexOf("/data/", StringComparison.Ordinal);
				if (api >= 0 && ctx.Request.HttpMethod == "POST")
				{
					string form;
					using (var r = new StreamReader(ctx.Request.InputStream)) form = r.ReadToEnd();
					body = Answer(path.Substring(api + 5).Trim('/'), form, out status);
				}
				else if (data >= 0)
				{
					lock (m_lock) body = Files.Get(path.Substring(data + 1), World);
					if (body == null) status = 404;
				}
				else { status = 404; body = null; }
			}
			catch (Exception e)
			{
				status = 500;
				body = System.Text.Encoding.UTF8.GetBytes(e.ToString());
			}
			Log?.Invoke(ctx.Request.HttpMethod + " " + path + " -> " + status);
			try
			{
				ctx.Response.StatusCode = status;
				ctx.Response.ContentType = "application/octet-stream";
				body = body ?? System.Text.Encoding.UTF8.GetBytes("not found: " + path);
				ctx.Response.ContentLength64 = body.Length;
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
			catch (Exception) { }
		}

		/// <summary>Another player applies to be the player's friend (Api.ApplyToMe), between two requests.</summary>
		public Friend ApplyToMe(int playerId) { lock (m_lock) return Api.ApplyToMe(World, playerId); }

		/// <summary>Runs one API call and packs its answer: [[ResultCode, PlayerId, TargetPlayerId, NewSessionId], [roc, ...]].</summary>
		public byte[] Answer(string apiName, string form, out int status)
		{
			status = 200;
			if (!s_apis.TryGetValue(apiName, out var handler))
			{
				status = 404;
				return null;
			}
			var call = new Call(apiName, form, World);
			lock (m_lock)
			{
				try
				{
					if (ForcedResult != 0) throw new ApiRefused("forced result", ForcedResult);
					Api.PassTime(World);		// the points recover and the pennant season plays by the world's clock
					handler(call);
				}
				catch (Exception e)
				{
					// a request the rules cannot carry out: an error answer, as the server's FAILED
					Log?.Invoke("  " + apiName + " failed: " + e.Message);
					call.Rocs.Clear();
					call.Result = e is ApiRefused r ? r.Code : FAILED;
				}
				call.Add(ServerClassCode.RocServertime, World.Now);
				var m = World.Maintenance;
				if (m != null) call.Add(ServerClassCode.RocEmergencyMaintenance, m.StartTime, m.EndTime, m.Title, m.Message, m.Id, m.RedisplayTime);
				var top = new object[]
				{
					new object[] { call.Result, World.Player.PlayerId, call.TargetPlayerId, World.SessionId },
					call.Rocs.ToArray(),
				};
				return Pack(top);
			}
		}

		#region MsgPack
		/// <summary>Packs boxed values: strings as str, byte[] as bin, lists as arrays, enums as their numbers.</summary>
		public static byte[] Pack(object o)
		{
			var buffer = new ArrayBufferWriter<byte>();
			var w = new MessagePackWriter(buffer);
			Write(ref w, o);
			w.Flush();
			return buffer.WrittenSpan.ToArray();
		}

		static void Write(ref MessagePackWriter w, object o)
		{
			switch (o)
			{
				case null: w.WriteNil(); return;
				case string s: w.Write(s); return;
				case byte[] b: w.Write(b); return;
				case bool v: w.Write(v); return;
				case Enum e: w.Write(Convert.ToInt64(e)); return;
				case ulong v: w.Write(v); return;
				case float v: w.Write(v); return;
				case double v: w.Write(v); return;
				case IDictionary map:
					w.WriteMapHeader(map.Count);
					foreach (DictionaryEntry kv in map) { Write(ref w, kv.Key); Write(ref w, kv.Value); }
					return;
				case IList list:
					w.WriteArrayHeader(list.Count);
					foreach (var item in list) Write(ref w, item);
					return;
				case IConvertible c when c.GetTypeCode() >= TypeCode.SByte && c.GetTypeCode() <= TypeCode.Int64:
					w.Write(Convert.ToInt64(c));
					return;
				case IConvertible c when c.GetTypeCode() >= TypeCode.Single && c.GetTypeCode() <= TypeCode.Decimal:
					w.Write(Convert.ToDouble(c));
					return;
			}
			throw new ArgumentException("cannot pack " + o.GetType().FullName);
		}
		#endregion
	}

	/// <summary>One API call: the form fields sent, the answer's result code and Roc arrays.</summary>
	public sealed class Call
	{
		readonly Dictionary<string, string> m_form = new Dictionary<string, string>();

		public string Name { get; }
		public World W { get; }
		public int Result { get; set; } = StandInServer.S_OK;
		public int TargetPlayerId { get; set; }
		public List<object[]> Rocs { get; } = new List<object[]>();

		public Call(string name, string form, World world)
		{
			Name = name;
			W = world;
			foreach (var pair in (form ?? "").Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq), value = eq < 0 ? "" : pair.Substring(eq + 1);
				// the client sends most values as they are; escaped ones (WWW.EscapeURL) are decoded
				m_form[key] = value.Contains('%') ? WebUtility.UrlDecode(value) : value;
			}
		}

		public bool Has(string key) => m_form.ContainsKey(key);
		public string Str(string key) => m_form.TryGetValue(key, out var v) ? v : "";
		public int Int(string key, int def = 0) => int.TryParse(Str(key), out var v) ? v : def;
		public ulong ULong(string key) => ulong.TryParse(Str(key), out var v) ? v : 0;
		/// <summary>A comma-separated list of numbers (card_index_csv ...).</summary>
		public int[] Ints(string key) => Str(key).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
			.Select(s => int.TryParse(s, out var v) ? v : 0).ToArray();

		/// <summary>Adds a Roc array: [classCode, fields...].</summary>
		public void Add(ServerClassCode code, params object[] fields) => Rocs.Add(Roc.Make(code, fields));
		public void Add(object[] roc) => Rocs.Add(roc);

		/// <summary>Ends the call with an error code (a request the rules refuse).</summary>
		public void Fail(string why, int code = StandInServer.FAILED) => throw new ApiRefused(why, code);
	}

	public sealed class ApiRefused : Exception
	{
		public int Code { get; }
		public ApiRefused(string message, int code) : base(message) { Code = code; }
	}

	/// <summary>Builds Roc arrays: element 0 is the class code (src's ServerClassCode), the rest in the order of Roc*.Parse.</summary>
	public static class Roc
	{
		public static object[] Make(ServerClassCode code, params object[] fields)
		{
			var roc = new object[fields.Length + 1];
			roc[0] = (int)code;
			Array.Copy(fields, 0, roc, 1, fields.Length);
			return roc;
		}

		/// <summary>An array of Roc arrays (a List, so that a lone list argument of Make is not taken for its params array).</summary>
		public static List<object> List<T>(IEnumerable<T> items, Func<T, object[]> make) => items.Select(make).Cast<object>().ToList();

		/// <summary>An array of one Roc array.</summary>
		public static List<object> One(object[] roc) => new List<object> { roc };

		public static List<object> Empty => new List<object>();
	}
}
