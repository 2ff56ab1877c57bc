// The boot (version file, downloads, end-of-service check), the title, the first-play terms and the login.
using System.Linq;
using PELDETRO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test builds its own GameHost in a using block, so one test's boot, login or server
	/// changes cannot reach the next test's game.
	/// </summary>
	public class BootTests
	{
		/// <summary>
		/// Shows is true as soon as UserInput.Find resolves the spec to an object; inside RunUntil
		/// it is polled every step until it holds.
		/// </summary>
		static bool Shows(string spec) => UserInput.Find(spec) != null;

		[Fact]
		public void BootReachesTheTitleScreenWithItsOneWebView()
		{
			using (var game = new GameHost())
			{
				// RunUntil's result is asserted, so a condition that never holds fails the test;
				// the scene check comes before the lookups of the title object and its web view
				// text.
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Title));
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Title") != null));
				Assert.True(game.RunUntil(() => game.Screen.Contains("webview http://app.game.example/web/title")));
				// Assert.Single fails on zero as well as on two or more TitleWebView components,
				// so a second title web view is caught too.
				Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(TitleWebView)));
				Assert.Equal(YTSApp.ErrorStateType.None, YTSApp.SharedInstance.ErrorState);
			}
		}

		[Fact]
		public void ANewDeviceAgreesToTheTermsAndPlaysOnAsAProvisionalAccountWithNoPlayerYet()
		{
			using (var game = new GameHost())
			{
				// This test depends on OnboardingTests.StartAsANewPlayer leaving the game on the
				// StartEdit scene.
				OnboardingTests.StartAsANewPlayer(game);
				Assert.Equal(YTSScene.StartEdit, YTSScreenNavigator.SharedInstance.NowScene);
				Assert.Equal(LoginData.State.Dummy, YTSApp.SharedInstance.LocalData.Login.NowState);
				// The server's account is looked up by the AccountID the client saved locally, so
				// the client and the server must agree on that id.
				var account = game.Server.World.Account(YTSApp.SharedInstance.LocalData.Login.AccountID);
				// An empty team name and Registered equal to 0 show that the server has not
				// registered a player for this account yet.
				Assert.Equal("", account.TeamName);
				Assert.Equal(0, account.Registered);
			}
		}

		[Fact]
		public void TheSeededAccountLogsInByIdAndPassword()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_TeamName: パワフルズ")));
				Assert.True(YTSApp.SharedInstance.MyUser.IsFixedPlayerId);
				Assert.Equal(YTSApp.ErrorStateType.None, YTSApp.SharedInstance.ErrorState);
			}
		}

		/// <summary>"I have an ID": the mail address and password typed over the form's hints, each submitted, then OK.</summary>
		static void LogInWithId(GameHost game, string mail, string password)
		{
			Assert.True(game.RunUntil(() => Shows("Screen_Title")), "title screen");
			game.Tap("Screen_Title", "DidTapHaveID");
			// The wait is on the password field because the form is usable only once that field
			// exists.
			Assert.True(game.RunUntil(() => Shows("Screen_Login(Clone)/PGM_Password")), "login form");
			// The condition never holds, so this only runs the game for two steps and lets the
			// form settle; its result is not checked.
			game.RunUntil(() => false, 2);
			// Each tuple pairs a field with its text and the handler that submits it; the mail
			// address goes before the password.
			foreach (var (input, text, submit) in new[] { ("PGM_MailAdress", mail, "OnSubmitInputMail"), ("PGM_Password", password, "OnSubmitInputPassward") })
			{
				string spec = "Screen_Login(Clone)/" + input;
				// Backspaces erase the text the field already shows, one per character, before the
				// new text is typed: a 6-character hint gets six '\b' and then the mail address.
				game.Type(spec, new string('\b', UserInput.Find(spec).GetComponent<UISysFontLabel>().Text.Length) + text);
				game.Tap("Screen_Login(Clone)", submit);
				game.RunUntil(() => false, 2);
			}
			// The form is decided only after both fields have been submitted.
			game.Tap("Screen_Login(Clone)", "DidTapDecide");
		}

		[Fact]
		public void AWrongPasswordIsRefusedAndTheFormStays()
		{
			using (var game = new GameHost())
			{
				LogInWithId(game, GameHost.SeedMail, "wrong12");
				// Either of the two error dialogs passes, and a failure prints the screen dump.
				Assert.True(game.RunUntil(() => Shows("Dialog_SystemError(Clone)") || Shows("Dialog_SystemClose(Clone)")), game.Screen);
				// The game runs 30 more steps before the checks, so a late change of scene would
				// still be caught.
				game.RunUntil(() => false, 30);
				Assert.True(Shows("Screen_Login(Clone)"));
				Assert.NotEqual(YTSScene.Mypage, YTSScreenNavigator.SharedInstance.NowScene);
				Assert.NotEqual(LoginData.State.Registered, YTSApp.SharedInstance.LocalData.Login.NowState);
			}
		}

		[Fact]
		public void ABannedAccountIsShownTheBanAndDoesNotLogIn()
		{
			using (var game = new GameHost())
			{
				LogInWithId(game, "banned@example.com", "banned123");
				// The ban dialog must appear, and its text must be in the screen dump.
				Assert.True(game.RunUntil(() => Shows("Dialog_Ban(Clone)")), game.Screen);
				Assert.Contains("不正な手段でゲームを進めたため", game.Screen);
				game.Tap("Dialog_Ban(Clone)", "DidTapClose");
				game.RunUntil(() => false, 30);
				Assert.NotEqual(YTSScene.Mypage, YTSScreenNavigator.SharedInstance.NowScene);
				Assert.Equal(100001, game.Server.World.Player.PlayerId);	// the session stays the seed's
			}
		}

		[Fact]
		public void SecondBootReadsTheSavedVersionFileAndData()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				// The restart boots again over the data that the first login saved.
				game.Restart();
				// SharedInstance is checked for null first, because the navigator may not exist
				// yet right after the restart.
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance != null && YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Title));
				Assert.Equal(YTSApp.ErrorStateType.None, YTSApp.SharedInstance.ErrorState);
				Assert.Null(GameObject.Find("Dialog_SystemError(Clone)"));
			}
		}

		[Fact]
		public void VersionFileNamingAHostOutsideTheWhiteListEndsInTheFatalError()
		{
			using (var game = new GameHost())
			{
				// The version file then names another host, and the boot must end in the fatal
				// error state.
				game.Server.Files.HostOverride = "http://other.example/";
				Assert.True(game.RunUntil(() => YTSApp.SharedInstance.ErrorState == YTSApp.ErrorStateType.Fatal));
				// No terms dialog opens, because the boot stops before the login flow.
				Assert.Null(GameObject.Find("Dialog_LoginAgreement(Clone)"));
				Assert.NotEqual(YTSScene.Mypage, YTSScreenNavigator.SharedInstance.NowScene);
				// 文言ファイルを取る前: アプリ同梱の文言
				Assert.Contains("エラーが発生しました。タイトルに戻ります。", game.Screen);
			}
		}
	}
}
