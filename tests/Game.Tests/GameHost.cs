// One game on the engine stand-in against the game-server stand-in on a free port, as examples/Boot starts it.
extern alias GS;
using System;
using System.IO;
using GS::GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Tests run one at a time (the assembly attribute above) because the host resets the static
	/// engine loop, replaces the process' error writer and sets an environment variable. Dispose
	/// fails the test if the run logged an exception.
	/// </summary>
	public sealed class GameHost : IDisposable
	{
		public readonly StandInServer Server;
		readonly string m_dataDir;
		readonly TextWriter m_error = Console.Error;
		readonly StringWriter m_logged = new StringWriter();

		/// <param name="seedDir">the server's seed folder; null for the one shipped with it.</param>
		public GameHost(string seedDir = null)
		{
			// Reset first, so nothing a previous test built is still in the loop.
			EngineLoop.Reset();
			// The log still reaches the console, and a copy is kept for the check in Dispose.
			Console.SetError(new Tee(m_error, m_logged));
			m_dataDir = Path.Combine(Path.GetTempPath(), "peldetro-test-" + Guid.NewGuid().ToString("N"));
			// A fresh data folder per host: each game starts as a new device. Restart keeps this
			// folder, so its saved data stays.
			Environment.SetEnvironmentVariable("UNITY_DATA_DIR", m_dataDir);
			int port = StandInServer.FreePort();
			Server = StandInServer.Start(port, seedDir);
			// The hosts are mapped before the scene is built, so the game talks to this host's
			// server.
			BootScene.MapHosts("127.0.0.1:" + port);
			BootScene.Build();
		}

		/// <summary>The seeded account's ID (its mail address) and password (data/world.json).</summary>
		public const string SeedMail = "owner@example.com", SeedPassword = "owner123";

		/// <summary>Boots to the title and logs in (to my page, before its start-up notices are answered) with the seeded account (or another of the seed's), as on a new device: "I have an ID", its
		/// mail address and password typed over the form's hints and each submitted, then OK.</summary>
		public void LogIn(string mail = SeedMail, string password = SeedPassword)
		{
			Assert.True(RunUntil(() => UserInput.Find("Screen_Title") != null), "title screen");
			Tap("Screen_Title", "DidTapHaveID");
			Assert.True(RunUntil(() => UserInput.Find("Screen_Login(Clone)/PGM_Password") != null), "login form");
			RunUntil(() => false, 2);	// the form's Start shows its hints
			foreach (var (input, text, submit) in new[] { ("PGM_MailAdress", mail, "OnSubmitInputMail"), ("PGM_Password", password, "OnSubmitInputPassward") })
			{
				// One backspace per character of the label's current text clears the hint first. A
				// 10-character hint gets 10 '\b' before the typed text.
				Type("Screen_Login(Clone)/" + input, new string('\b', UserInput.Find("Screen_Login(Clone)/" + input).GetComponent<UISysFontLabel>().Text.Length) + text);
				Tap("Screen_Login(Clone)", submit);
				RunUntil(() => false, 2);
			}
			Tap("Screen_Login(Clone)", "DidTapDecide");
			Assert.True(RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == PELDETRO.YTSScene.Mypage
				&& UserInput.Find("Screen_MypageMain(Clone)") != null && UserInput.Find("Dock(Clone)") != null), "my page\n" + Screen);
		}

		/// <summary>Logs in with the seeded account and answers my page's start-up notices until its icons are up.</summary>
		public void LoginToMyPage(string mail = SeedMail, string password = SeedPassword)
		{
			LogIn(mail, password);
			AnswerNotices(() => UserInput.Find("ListItem_MypageIcon_TeamEdit(Clone)") != null);
		}

		/// <summary>Answers my page's start-up notices as a player does (the event bonus' draw and its progress, the day's bonus,
		/// the next day's, the news, the announcements, the pennant's news, the notice page) until the condition holds.</summary>
		public void AnswerNotices(Func<bool> until)
		{
			var answered = new System.Collections.Generic.HashSet<GameObject>();
			// For dialogs that must be answered once: the set holds each object answered, so the
			// same object is not tapped again while it closes. A new object of the same name is
			// answered again.
			void Once(string name, string handler)
			{
				var go = UserInput.Find(name);
				if (go != null && answered.Add(go)) go.SendMessage(handler);
			}
			// Up to 6000 frames, as the notices come one after another.
			Assert.True(RunUntil(() =>
			{
				if (until()) return true;
				// These are tapped on every frame; a missing object makes the tap return false,
				// which is not checked here.
				UserInput.Tap("Dialog_ItemGacha(Clone)", "DidTapStop");
				UserInput.Tap("Dialog_ItemGacha(Clone)", "DidTapBack");
				UserInput.Tap("Dialog_AnnounceRankingResult(Clone)", "DidTapSkip");
				UserInput.Tap("Screen_UpdatePennant(Clone)", "DidTapBody");		// the secretary's news of the pennant's games played meanwhile
				Once("Dialog_LoginBonusNextEvent(Clone)", "DidTapOn");
				Once("Dialog_LoginBonus", "DidTapLoginBonus");
				Once("Dialog_LoginBonusNext", "DidTapLoginBonusNext");
				Once("Dialog_LoginNews", "DidTap");
				Once("Screen_WebView", "DidTapClose");
				return false;
			}, 6000), Screen);
		}

		/// <summary>Starts the app again on the same device (its saved data kept) and the same server.</summary>
		public void Restart()
		{
			// The server and the data folder are left as they are.
			EngineLoop.Reset();
			BootScene.Build();
		}

		/// <summary>
		/// At most 3000 frames unless told otherwise; false if the condition never held.
		/// </summary>
		public bool RunUntil(Func<bool> cond, int maxFrames = 3000) => EngineLoop.RunUntil(cond, maxFrames);

		public string Screen => EngineLoop.DumpScreen();

		/// <summary>The program's input (UserInput): a tap, typing, a drag on what the screen shows; each asserts that it reached its object.</summary>
		public void Tap(string spec, string method) => Assert.True(UserInput.Tap(spec, method), "tap " + spec + " " + method);
		public void Type(string spec, string text) => Assert.True(UserInput.Type(spec, text), "type into " + spec);
		public void Drag(string spec, float dx, float dy) => Assert.True(UserInput.Drag(spec, dx, dy), "drag " + spec);

		/// <summary>A copy of the server's shipped seed in a temporary folder, for a test that changes it.</summary>
		public static string CopySeed()
		{
			string src = Path.Combine(AppContext.BaseDirectory, "data");
			string dst = Path.Combine(Path.GetTempPath(), "peldetro-seed-" + Guid.NewGuid().ToString("N"));
			// Subfolders are copied with their relative paths. The copy belongs to the caller;
			// Dispose removes only the data folder.
			foreach (var f in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
			{
				var to = Path.Combine(dst, Path.GetRelativePath(src, f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(f, to);
			}
			return dst;
		}

		public void Dispose()
		{
			string logged = m_logged.ToString();	// what the run logged, before the process' end
			// The first logged exception, if any; the message shows at most 1500 characters from
			// it.
			int at = logged.IndexOf("[Exception]", StringComparison.Ordinal);
			// the process would end here: the open screen lets go of the static events it listens to
			if (YTSScreenNavigator.SharedInstance != null) YTSScreenNavigator.SharedInstance.Dispose();
			// The loop is reset before the server stops.
			EngineLoop.Reset();
			Server.Dispose();
			// A folder that cannot be removed does not hide the test's own result.
			try { Directory.Delete(m_dataDir, true); } catch (IOException) { }
			// The console is given back before the check, so a failing assert leaves it as it was.
			Console.SetError(m_error);
			Assert.True(at < 0, at < 0 ? "" : logged.Substring(at, Math.Min(1500, logged.Length - at)));	// a run that logs an exception has failed, even where the frame loop goes on
		}

		/// <summary>The log as the console shows it, kept for the check at the game's end.</summary>
		sealed class Tee : TextWriter
		{
			readonly TextWriter m_a, m_b;
			public Tee(TextWriter a, TextWriter b) { m_a = a; m_b = b; }
			public override System.Text.Encoding Encoding => m_a.Encoding;
			/// <summary>
			/// TextWriter's other Write overloads fall back on Write(char), so both writers get
			/// every character.
			/// </summary>
			public override void Write(char value) { m_a.Write(value); m_b.Write(value); }
			public override void Write(string value) { m_a.Write(value); m_b.Write(value); }
			public override void WriteLine(string value) { m_a.WriteLine(value); m_b.WriteLine(value); }
		}
	}
}
