// J04-J08, J10, J11: account registration and transfer, title options, settings, new player, tutorial, login bonus, the dock.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using PELDETRO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class OnboardingTests
	{
		static void Tap(string name, string method) => GameObject.Find(name).SendMessage(method);

		/// <summary>Types into a form's input label and sends the form the input's submit message.</summary>
		static void Type(Component form, string input, string text, string submit)
		{
			form.GetComponentsInChildren<UISysFontLabel>().First(l => l.name == input).Text = text;
			form.SendMessage(submit);
		}

		static LoginData Login => YTSApp.SharedInstance.LocalData.Login;

		/// <summary>A copy of the server's seed with world.json changed.</summary>
		static string Seed(Action<JsonObject> change)
		{
			string dir = GameHost.CopySeed(), file = Path.Combine(dir, "world.json");
			var world = JsonNode.Parse(File.ReadAllText(file)).AsObject();
			change(world);
			File.WriteAllText(file, world.ToJsonString());
			return dir;
		}

		[Fact]
		public void ReturningPlayerSkipsTheTermsAndLogsInToMyPage()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				Assert.Equal(LoginData.State.Dummy, Login.NowState);
				// 仮アカウントのまま: 規約は出ず、本登録の案内から「プレイ」でマイページへ
				StartFromTheTitle(game, provisional: true);
				Assert.Equal(LoginData.State.Dummy, Login.NowState);
			}
		}

		/// <summary>From a first login: the title's registration (mail address, password, birthday, terms), then the next
		/// start's main login to my page.</summary>
		static void RegisterAndLogIn(GameHost game, string mail, string password)
		{
			game.LoginToMyPage();
			game.Restart();
			Assert.True(game.RunUntil(() => GameObject.Find("Screen_Title") != null), "title screen");
			Tap("Screen_Title", "DidTapMainRegist");
			View_ListItem_MainLoginRegist form = null;
			Assert.True(game.RunUntil(() => (form = Find<View_ListItem_MainLoginRegist>()) != null), "registration form");
			game.RunUntil(() => false, 2);	// the form's Start sets its inputs up
			Type(form, "PGM_MailAdress", mail, "OnSubmitInputMail");
			Type(form, "PGM_Password1", password, "OnSubmitInputPassward1");
			Type(form, "PGM_Password2", password, "OnSubmitInputPassward2");
			Type(form, "PGM_Year", "1990", "OnSubimtInputAgeYear");
			Type(form, "PGM_Month", "4", "OnSubimtInputAgeMonth");
			Type(form, "PGM_Day", "1", "OnSubimtInputAgeDay");
			form.CheckAgreement.SendMessage("OnClick");
			form.SendMessage("DidTapDecide");
			Assert.True(game.RunUntil(() => GameObject.Find("Dialog_SystemYesNo(Clone)") != null), "confirm");
			Tap("Dialog_SystemYesNo(Clone)", "DidTapYes");
			Assert.True(game.RunUntil(() => GameObject.Find("Dialog_SystemClose(Clone)") != null), "registered");
			Assert.Equal(LoginData.State.NowRegistering, Login.NowState);
			Tap("Dialog_SystemClose(Clone)", "DidTap");
			StartFromTheTitle(game);
		}

		/// <summary>Starts the app again and taps Start on the title (no terms; the provisional account's notice when said) to my page.</summary>
		static void StartFromTheTitle(GameHost game, bool provisional = false)
		{
			game.Restart();
			Assert.True(game.RunUntil(() => GameObject.Find("Screen_Title") != null), "title screen");
			Tap("Screen_Title", "DidTapStart");
			if (provisional)
			{
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_ProvisionalPlay(Clone)") != null), "provisional play notice");
				Assert.Null(GameObject.Find("Dialog_LoginAgreement(Clone)"));
				Tap("Dialog_ProvisionalPlay(Clone)", "DidTapPlay");
			}
			Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Mypage), "my page");
		}

		[Fact]
		public void RegisteringAMailAddressMakesTheNextStartAMainLogin()
		{
			using (var game = new GameHost())
			{
				RegisterAndLogIn(game, "owner@example.com", "abc123");
				Assert.Equal(LoginData.State.Registered, Login.NowState);
				Assert.Equal("owner@example.com", Login.AccountID);
				Assert.Equal(1, game.Server.World.Player.Registered);
				Assert.Equal("owner@example.com", game.Server.World.Player.AccountId);
			}
		}

		[Fact]
		public void PasswordChangedInTheTitleOptionsIsUsedByTheNextLogin()
		{
			using (var game = new GameHost())
			{
				RegisterAndLogIn(game, "owner@example.com", "abc123");
				game.Restart();
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Title") != null), "title screen");
				Tap("Screen_Title", "DidTapOption");
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Option") != null), "options");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_ID: owner@example.com")), game.Screen);
				Tap("Screen_Option", "DidTapLicense");
				Assert.True(game.RunUntil(() => game.Screen.Contains("MessagePack 2.5.307")), game.Screen);
				Tap("Dialog_Agreement(Clone)", "DidTapClose");
				Tap("Screen_Option", "DidTapChangePassward");
				Dialog_PasswordChange dialog = null;
				Assert.True(game.RunUntil(() => (dialog = Find<Dialog_PasswordChange>()) != null), "password dialog");
				game.RunUntil(() => false, 2);	// the dialog's Start sets its inputs up
				Type(dialog, "PGM_MailAdress", "owner@example.com", "OnSubmitInputMail");
				Type(dialog, "PGM_Password_New1", "xyz789", "OnSubmitInputPassward_New1");
				Type(dialog, "PGM_Password_New2", "xyz789", "OnSubmitInputPassward_New2");
				dialog.SendMessage("DidTapDecide");
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_SystemYesNo(Clone)") != null), "confirm");
				Tap("Dialog_SystemYesNo(Clone)", "DidTapYes");
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_SystemClose(Clone)") != null), "changed");
				Assert.Equal("xyz789", game.Server.World.Player.Password);
				Assert.Equal(LoginData.State.ChangingPassword, Login.NowState);
				Tap("Dialog_SystemClose(Clone)", "DidTap");
				StartFromTheTitle(game);
				Assert.Equal(LoginData.State.Registered, Login.NowState);
			}
		}

		static bool MyPageNoticesDone => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Mypage
			&& UnityEngine.Object.FindObjectOfType(typeof(MypageNoticeSController)) == null;

		[Fact]
		public void TheDaysLoginBonusIsTakenOnMyPageOnceADay()
		{
			using (var game = new GameHost(Seed(w => w["login_bonus"]["taken_today"] = 0)))
			{
				int presents = game.Server.World.Presents.Count;
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_LoginBonus") != null), "login bonus");
				Assert.Contains("PGM_ItemName: 500YP", game.Screen);
				Tap("Dialog_LoginBonus", "DidTapLoginBonus");
				// 翌日分の予告 → お知らせ
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_LoginBonusNext") != null), "next day's bonus");
				Tap("Dialog_LoginBonusNext", "DidTapLoginBonusNext");
				Assert.Equal(presents + 1, game.Server.World.Presents.Count);
				Assert.Equal(1, game.Server.World.LoginBonus.Step);

				// 同じ日の2回目のログイン: ボーナスは出ない
				StartFromTheTitle(game, provisional: true);
				Assert.True(game.RunUntil(() => MyPageNoticesDone), "my page notices");
				Assert.Null(GameObject.Find("Dialog_LoginBonus"));
				Assert.Equal(presents + 1, game.Server.World.Presents.Count);
			}
		}

		/// <summary>Opens a dock tab's sub-menu and taps its entry that reads label.</summary>
		static void TapDockEntry(GameHost game, string tab, string label)
		{
			Dock.SharedInstance.SendMessage(tab);
			Func<View_ListItem_DockSubMenu> entry = () => UnityEngine.Object.FindObjectsOfType(typeof(View_ListItem_DockSubMenu)).Cast<View_ListItem_DockSubMenu>()
				.FirstOrDefault(e => e.GetComponentsInChildren<UILabel>().Any(l => l.text == label));
			Assert.True(game.RunUntil(() => entry() != null), "dock entry " + label + "\n" + game.Screen);
			entry().SendMessage("DidTap");
		}

		[Fact]
		public void DockTabsOpenTheirMenusAndAnEntryGoesToItsScreen()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				Dock.SharedInstance.SendMessage("DidTapPlayer");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Label: 保有カード")), game.Screen);
				// 保有カード数の表示
				Assert.Contains("PGM_Num: " + game.Server.World.NowNumCard, game.Screen);
				Dock.SharedInstance.SendMessage("DidTapEtc");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Label: 設定") && !game.Screen.Contains("PGM_Label: 保有カード")), "one menu at a time");
				TapDockEntry(game, "DidTapPlayer", "保有カード");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.PlayerList), "player list");
				Dock.SharedInstance.DidTapMyPage();
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Mypage), "back to my page");
			}
		}

		[Fact]
		public void ConfigChangesTheTeamsAbbreviation()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDockEntry(game, "DidTapEtc", "設定");
				Screen_Config config = null;
				Assert.True(game.RunUntil(() => (config = Find<Screen_Config>()) != null
					&& config.TeamNameLabel.Text == "パワ"), "config " + game.Screen);
				config.TeamNameLabel.Text = "ホム";
				config.SendMessage("DidSubmitInput");
				config.SendMessage("DidTapChangeName");
				Assert.True(game.RunUntil(() => YTSApp.SharedInstance.MyUser.Info.Static.AbbreviatedTeamName == "ホム"), "changed");
				Assert.Equal("ホム", game.Server.World.Player.AbbreviatedTeamName);
			}
		}

		static T Find<T>() where T : Component => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

		/// <summary>A seed whose player is not created yet (no team name) and has not started the tutorial.</summary>
		static string NewPlayerSeed() => Seed(w => { w["player"]["team_name"] = ""; w["player"]["tutorial_count"] = 0; });

		[Fact]
		public void NewPlayerCreatesTheTeamThenStartsTheTutorialOnMyPage()
		{
			using (var game = new GameHost(NewPlayerSeed()))
			{
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Title") != null), "title screen");
				Tap("Screen_Title", "DidTapStart");
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_LoginAgreement(Clone)") != null), "terms of use");
				Tap("Dialog_LoginAgreement(Clone)", "DidTapNext");
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_ProvisionalPlay(Clone)") != null), "provisional play notice");
				Tap("Dialog_ProvisionalPlay(Clone)", "DidTapPlay");
				Assert.True(game.RunUntil(() => Find<Screen_StartEdit_Create>() != null), "start edit");
				Find<Screen_StartEdit_Create>().SendMessage("DidTapNextButton");
				// チーム情報: おすすめの名前・ホームタウン・ファン球団が入った状態で「次へ」→ 確認
				Assert.True(game.RunUntil(() => Find<Screen_StartEdit_TeamInfo>() != null && game.Screen.Contains("PGM_HomeTown_Text: ")), "team info");
				Find<Screen_StartEdit_TeamInfo>().SendMessage("DidTapNextButton");
				Assert.True(game.RunUntil(() => Find<Dialog_StartEdit_Confirm>() != null), "confirm");
				var team = Find<Dialog_StartEdit_Confirm>().GetComponentsInChildren<UISysFontLabel>().First(l => l.name == "PGM_TeamName").Text;
				Find<Dialog_StartEdit_Confirm>().SendMessage("DidTapDecide");
				Assert.True(game.RunUntil(() => Find<Screen_StartEdit_CardGet>() != null), "the team's cards");
				Assert.Equal(team, game.Server.World.Player.TeamName);
				Assert.Equal(team, YTSApp.SharedInstance.MyUser.Info.Static.TeamName);
				Find<Screen_StartEdit_CardGet>().SendMessage("DidTapNextButton");
				Assert.True(game.RunUntil(() => Find<MypageTutorialSController>() != null), "my page's tutorial");
				Assert.Equal(0, YTSApp.SharedInstance.Tutorial.Count);
			}
		}

		[Fact]
		public void TutorialStepTakenOnMyPageIsKeptByTheServerAndLeadsToTeamEdit()
		{
			using (var game = new GameHost(Seed(w => w["player"]["tutorial_count"] = 0)))
			{
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => Find<MypageTutorialSController>() != null), "my page's tutorial");
				Assert.True(game.RunUntil(() => Find<View_TutorialSecretaryMessage>() != null), "the secretary's guide");
				// 秘書の案内どおり編集アイコンをタップ → 進行がサーバーに記録され、チーム編成のチュートリアルへ
				Find<MypageTutorialSController>().SendMessage("DidTapTeamEdit");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.TeamEdit && Find<TeamEditTutorialSController>() != null), "team edit's tutorial");
				Assert.Equal(1, game.Server.World.Player.TutorialCount);
				Assert.Equal(1, YTSApp.SharedInstance.Tutorial.Count);

				// 次の起動: 続きのチーム編成から再開
				game.Restart();
				Assert.True(game.RunUntil(() => GameObject.Find("Screen_Title") != null), "title screen");
				Tap("Screen_Title", "DidTapStart");
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_ProvisionalPlay(Clone)") != null), "provisional play notice");
				Tap("Dialog_ProvisionalPlay(Clone)", "DidTapPlay");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.TeamEdit), "team edit again");
			}
		}
	}
}
