// Account registration and transfer, title options, settings, new player, tutorial, login bonus, the dock.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using PELDETRO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Drives the app through a GameHost from the title to my page by tapping objects found by
	/// path-like specs and calling their handler names. It then checks the screen text, the local
	/// login data and the server's world. Every test builds its own GameHost in a using block, so
	/// each one starts on a fresh host and disposes of it at the end.
	/// </summary>
	public class OnboardingTests
	{
		/// <summary>
		/// Shortcut to the app singleton's local login data; the tests read its NowState and
		/// AccountID after a start.
		/// </summary>
		static LoginData Login => YTSApp.SharedInstance.LocalData.Login;

		/// <summary>
		/// True when UserInput.Find resolves the spec to an object; used both to wait for screens
		/// and to assert they are absent.
		/// </summary>
		static bool Shows(string spec) => UserInput.Find(spec) != null;

		/// <summary>Types into a form's input over the hint it shows (deleting it first), then submits it as the keyboard's Done does.</summary>
		static void TypeOver(GameHost game, string form, string input, string text, string submit)
		{
			string spec = form + "/" + input;
			// The field's current text length sets how many backspaces go first, so the hint is
			// wiped before typing: a 5-character hint gives five backspaces and then the text. An
			// empty text therefore leaves the field empty, which the empty-team-name test relies
			// on.
			game.Type(spec, new string('\b', UserInput.Find(spec).GetComponent<UISysFontLabel>().Text.Length) + text);
			if (submit != null) game.Tap(form, submit);
			// A predicate that never holds makes RunUntil use its whole limit of 2, giving the
			// typed text and the submit that time before the caller goes on.
			game.RunUntil(() => false, 2);
		}

		/// <summary>Starts the app again and taps Start on the title (no terms; the provisional account's notice when said) to my page.</summary>
		static void StartFromTheTitle(GameHost game, bool provisional = false, YTSScene to = YTSScene.Mypage)
		{
			// Restart returns to the title while the account from earlier in the test stays on the
			// device, so only Start is tapped, with no terms step.
			game.Restart();
			Assert.True(game.RunUntil(() => Shows("Screen_Title")), "title screen");
			game.Tap("Screen_Title", "DidTapStart");
			// A provisional account gets the play notice instead of the terms, and the assert
			// below checks that the terms dialog stays away.
			if (provisional)
			{
				Assert.True(game.RunUntil(() => Shows("Dialog_ProvisionalPlay(Clone)")), "provisional play notice");
				Assert.False(Shows("Dialog_LoginAgreement(Clone)"));
				game.Tap("Dialog_ProvisionalPlay(Clone)", "DidTapPlay");
			}
			// The scene reached is checked against to, which defaults to my page; the tutorial
			// test passes TeamEdit to check where the start lands.
			Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == to), to.ToString());
		}

		/// <summary>A fresh device: Start, the terms, the provisional account's notice, to the start edit of a new player.</summary>
		internal static void StartAsANewPlayer(GameHost game)
		{
			// Called on a fresh host, where Start leads first to the terms and then to the
			// provisional notice; one test checks that the server's account count grew by one
			// after it.
			Assert.True(game.RunUntil(() => Shows("Screen_Title")), "title screen");
			game.Tap("Screen_Title", "DidTapStart");
			Assert.True(game.RunUntil(() => Shows("Dialog_LoginAgreement(Clone)")), "terms of use");
			game.Tap("Dialog_LoginAgreement(Clone)", "DidTapNext");
			Assert.True(game.RunUntil(() => Shows("Dialog_ProvisionalPlay(Clone)")), "provisional play notice");
			game.Tap("Dialog_ProvisionalPlay(Clone)", "DidTapPlay");
			Assert.True(game.RunUntil(() => Shows("Screen_StartEdit_Create")), "start edit");
		}

		/// <summary>The start edit as it suggests it (a name typed when given) to the new team's cards, then on to my page's tutorial.</summary>
		static void CreateTheTeam(GameHost game, string teamName = null)
		{
			// Runs for a limit of 30 before the first tap, as the wait of 200 on the card screen
			// does before its Next.
			game.RunUntil(() => false, 30);
			game.Tap("Screen_StartEdit_Create", "DidTapNextButton");
			// The hometown text label marks the team-info screen; a null teamName keeps the name
			// the screen suggests.
			Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_HomeTown_Text: ")), "team info");
			if (teamName != null)
			{
				game.Tap("Screen_StartEdit_TeamInfo", "DidTapTeamName");
				TypeOver(game, "Screen_StartEdit_TeamInfo", "TeamNameInput", teamName, "DidSubmitTeamName");
			}
			game.Tap("Screen_StartEdit_TeamInfo", "DidTapNextButton");
			Assert.True(game.RunUntil(() => Shows("StartEditSController/DialogConfirmPrefab")), "confirm");
			game.Tap("StartEditSController/DialogConfirmPrefab", "DidTapDecide");
			// That card view showing is taken as the new team's cards being on screen.
			Assert.True(game.RunUntil(() => Shows("OneLinePlayers4/View_StartEdit_Player5")), "the team's cards");
			game.RunUntil(() => false, 200);
			game.Tap("Screen_StartEdit_CardGet", "DidTapNextButton");
			Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Mypage), "my page");
		}

		[Fact]
		public void ARegisteredAccountLogsInByItselfOnTheNextStart()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				// LoginToMyPage leaves a registered account, so the restart below goes straight to
				// my page with no terms and no provisional notice.
				Assert.Equal(LoginData.State.Registered, Login.NowState);
				// 本登録済み: 次の起動は規約も仮プレイの案内もなく、保存したIDでマイページへ
				StartFromTheTitle(game);
				// The account ID kept on the device is the seed's mail, so the login came from the
				// saved ID.
				Assert.Equal(GameHost.SeedMail, Login.AccountID);
			}
		}

		[Fact]
		public void ARegisteredAccountMovesToAnotherDeviceWithItsTeam()
		{
			using (var game = new GameHost())
			{
				StartAsANewPlayer(game);
				CreateTheTeam(game, "ペルデトロズ");
				// タイトルの「本登録」: メールアドレス・パスワード・生年月日・規約
				game.Restart();
				Assert.True(game.RunUntil(() => Shows("Screen_Title")), "title screen");
				game.Tap("Screen_Title", "DidTapMainRegist");
				const string form = "ListItem_MainLoginRegist";
				Assert.True(game.RunUntil(() => Shows(form + "/PGM_Day")), "registration form");
				game.RunUntil(() => false, 2);
				TypeOver(game, form, "PGM_MailAdress", "new@example.com", "OnSubmitInputMail");
				TypeOver(game, form, "PGM_Password1", "abc123", "OnSubmitInputPassward1");
				TypeOver(game, form, "PGM_Password2", "abc123", "OnSubmitInputPassward2");
				TypeOver(game, form, "PGM_Year", "1990", "OnSubimtInputAgeYear");
				TypeOver(game, form, "PGM_Month", "4", "OnSubimtInputAgeMonth");
				TypeOver(game, form, "PGM_Day", "1", "OnSubimtInputAgeDay");
				game.Tap(form + "/CheckAgreement", "OnClick");
				game.Tap(form, "DidTapDecide");
				Assert.True(game.RunUntil(() => Shows("Dialog_SystemYesNo(Clone)")), "confirm");
				game.Tap("Dialog_SystemYesNo(Clone)", "DidTapYes");
				Assert.True(game.RunUntil(() => Shows("Dialog_SystemClose(Clone)")), "registered");
				var account = game.Server.World.Account("new@example.com");
				// The birthday joins the typed year, month and day, zero-padded: 1990, 4 and 1
				// give 19900401.
				Assert.Equal("19900401", account.Birthday);
				Assert.Equal("ペルデトロズ", account.TeamName);

				// 別の端末: 「IDをお持ちの方」から同じチームへ
				string other = Path.Combine(Path.GetTempPath(), "peldetro-test-" + Guid.NewGuid().ToString("N"));
				string device = Environment.GetEnvironmentVariable("UNITY_DATA_DIR");
				try
				{
					Environment.SetEnvironmentVariable("UNITY_DATA_DIR", other);
					game.Restart();
					Assert.True(game.RunUntil(() => Shows("Screen_Title")), "title screen");
					game.Tap("Screen_Title", "DidTapHaveID");
					Assert.True(game.RunUntil(() => Shows("Screen_Login(Clone)/PGM_Password")), "login form");
					game.RunUntil(() => false, 2);
					TypeOver(game, "Screen_Login(Clone)", "PGM_MailAdress", "new@example.com", "OnSubmitInputMail");
					TypeOver(game, "Screen_Login(Clone)", "PGM_Password", "abc123", "OnSubmitInputPassward");
					game.Tap("Screen_Login(Clone)", "DidTapDecide");
					Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_TeamName: ペルデトロズ")), game.Screen);
					Assert.Equal(LoginData.State.Registered, Login.NowState);
				}
				finally
				{
					// The finally restores the previous data folder even when an assert fails,
					// then deletes the temporary folder, ignoring an IOException from the delete.
					Environment.SetEnvironmentVariable("UNITY_DATA_DIR", device);
					try { Directory.Delete(other, true); } catch (IOException) { }
				}
			}
		}

		[Fact]
		public void PasswordChangedInTheTitleOptionsIsUsedByTheNextLogin()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				game.Restart();
				Assert.True(game.RunUntil(() => Shows("Screen_Title")), "title screen");
				game.Tap("Screen_Title", "DidTapOption");
				// The title options show the account ID, here the seed's mail.
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_ID: " + GameHost.SeedMail)), game.Screen);
				game.Tap("Screen_Option", "DidTapLicense");
				Assert.True(game.RunUntil(() => game.Screen.Contains("MessagePack 2.5.307") && game.Screen.Contains("ライセンス")), game.Screen);
				game.Tap("Dialog_Agreement(Clone)", "DidTapClose");
				game.Tap("Screen_Option", "DidTapChangePassward");
				const string dialog = "Dialog_PasswordChange(Clone)";
				Assert.True(game.RunUntil(() => Shows(dialog + "/PGM_Password_New2")), "password dialog");
				game.RunUntil(() => false, 2);
				TypeOver(game, dialog, "PGM_MailAdress", GameHost.SeedMail, "OnSubmitInputMail");
				// 6文字未満は入力の時点で断られる
				TypeOver(game, dialog, "PGM_Password_New1", "xyz", "OnSubmitInputPassward_New1");
				Assert.True(game.RunUntil(() => game.Screen.Contains("パスワードは6文字以上で入力してください。")), game.Screen);
				game.Tap("Dialog_SystemClose(Clone)", "DidTap");
				TypeOver(game, dialog, "PGM_Password_New1", "xyz789", "OnSubmitInputPassward_New1");
				TypeOver(game, dialog, "PGM_Password_New2", "xyz789", "OnSubmitInputPassward_New2");
				game.Tap(dialog, "DidTapDecide");
				Assert.True(game.RunUntil(() => Shows("Dialog_SystemYesNo(Clone)")), "confirm");
				game.Tap("Dialog_SystemYesNo(Clone)", "DidTapYes");
				Assert.True(game.RunUntil(() => Shows("Dialog_SystemClose(Clone)")), "changed");
				Assert.Equal("xyz789", game.Server.World.Account(GameHost.SeedMail).Password);
				// Right after the change the local state is ChangingPassword, and the next start
				// from the title brings it back to Registered.
				Assert.Equal(LoginData.State.ChangingPassword, Login.NowState);
				game.Tap("Dialog_SystemClose(Clone)", "DidTap");
				StartFromTheTitle(game);
				Assert.Equal(LoginData.State.Registered, Login.NowState);
			}
		}

		/// <summary>
		/// True once my page is the scene and no MypageNoticeSController is left, that is, once its
		/// start-up notices have run through.
		/// </summary>
		static bool MyPageNoticesDone => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Mypage
			&& UnityEngine.Object.FindObjectOfType(typeof(MypageNoticeSController)) == null;

		[Fact]
		public void TheDaysLoginBonusIsTakenOnMyPageOnceADay()
		{
			using (var game = new GameHost())	// the seed's day: its bonus not taken yet
			{
				// Logs in without going on to my page, so the notices can be answered up to the
				// login bonus.
				game.LogIn();
				game.AnswerNotices(() => Shows("Dialog_LoginBonus"));	// after the event bonus' draw
				int presents = game.Server.World.Presents.Count;
				Assert.Contains("PGM_ItemName: 500YP", game.Screen);
				// Taking the bonus shows the next day's preview; after it is closed, the present
				// count has grown by one and the server's bonus step is 1.
				game.Tap("Dialog_LoginBonus", "DidTapLoginBonus");
				// 翌日分の予告 → お知らせ
				Assert.True(game.RunUntil(() => Shows("Dialog_LoginBonusNext")), "next day's bonus");
				game.Tap("Dialog_LoginBonusNext", "DidTapLoginBonusNext");
				Assert.Equal(presents + 1, game.Server.World.Presents.Count);
				Assert.Equal(1, game.Server.World.LoginBonus.Step);

				// 同じ日の2回目のログイン: ボーナスは出ない
				StartFromTheTitle(game);
				Assert.True(game.RunUntil(() => MyPageNoticesDone), "my page notices");
				Assert.False(Shows("Dialog_LoginBonus"));
				Assert.Equal(presents + 1, game.Server.World.Presents.Count);
			}
		}

		/// <summary>Opens a dock tab's sub-menu and taps its entry that reads label.</summary>
		static void TapDockEntry(GameHost game, string tab, string label)
		{
			// Tapping a tab opens its sub-menu; the entry is found by the label in the spec's
			// brackets and tapped with DidTap.
			game.Tap("Dock(Clone)", tab);
			Assert.True(game.RunUntil(() => Shows("ListItemPrefab[" + label + "]")), "dock entry " + label + "\n" + game.Screen);
			game.Tap("ListItemPrefab[" + label + "]", "DidTap");
		}

		[Fact]
		public void DockTabsOpenTheirMenusAndAnEntryGoesToItsScreen()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				game.Tap("Dock(Clone)", "DidTapPlayer");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Label: 保有カード")), game.Screen);
				// 保有カード数の表示
				Assert.Contains("PGM_Num: " + game.Server.World.NowNumCard, game.Screen);
				game.Tap("Dock(Clone)", "DidTapEtc");
				// Opening the Etc tab replaces the player menu, so only one sub-menu is on screen
				// at a time.
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Label: 設定") && !game.Screen.Contains("PGM_Label: 保有カード")), "one menu at a time");
				TapDockEntry(game, "DidTapPlayer", "保有カード");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.PlayerList), "player list");
				game.Tap("Dock(Clone)", "DidTapMyPage");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Mypage), "back to my page");
			}
		}

		[Fact]
		public void ConfigChangesTheTeamsAbbreviationAndTheOwnerNameOnceWithItsOwnBit()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDockEntry(game, "DidTapEtc", "設定");
				Assert.True(game.RunUntil(() => game.Screen.Contains("TeamNameLabel: パワ")), "config " + game.Screen);
				// Two backspaces remove the two characters of the shown abbreviation and leave the
				// new one: パワ becomes ホム.
				game.Type("TeamNameLabel", "\b\bホム");
				game.Tap("Screen_Config", "DidSubmitInput");
				game.Tap("Screen_Config", "DidTapChangeName");
				// Checks both the client's static info and the server's player, so the change went
				// to the server and back.
				Assert.True(game.RunUntil(() => YTSApp.SharedInstance.MyUser.Info.Static.AbbreviatedTeamName == "ホム"), "changed");
				Assert.Equal("ホム", game.Server.World.Player.AbbreviatedTeamName);

				// 登録情報の変更: オーナー名(1回だけ、ビット4)
				game.Tap("Screen_Config", "DidTapChangeData");
				const string view = "ViewChangeDataPrefab[オーナー]";
				Assert.True(game.RunUntil(() => Shows("ViewChangeDataPrefab/OwnerNameInput")), game.Screen);
				string input = "ViewChangeDataPrefab/OwnerNameInput";
				game.Tap(view, "DidTapOwnerName");
				// Clears the field the same way TypeOver does, but reads the length from the
				// UISysFontInput's text rather than from a label.
				game.Type(input, new string('\b', UserInput.Find(input).GetComponent<UISysFontInput>().text.Length) + "新オーナー");
				game.Tap(view, "DidSubmitOwnerName");
				game.Tap(view, "DidTapEditOwnerName");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_ChangeData_Text: 新オーナー")), game.Screen);
				game.Tap("DialogConfirmPrefab(Clone)", "DidTapOk");
				Assert.True(game.RunUntil(() => YTSApp.SharedInstance.MyUser.Info.Static.OwnerName == "新オーナー"), game.Screen);
				// After this one owner-name change the server's update flag holds 4, and the
				// config then shows the field as already changed.
				Assert.Equal(4, game.Server.World.Player.PlayerInfoUpdateFlag);
				Assert.True(game.RunUntil(() => game.Screen.Contains("変更済み")), game.Screen);

				// a change that fails (the connection drops): after its error dialog the config's buttons take taps again
				game.Type("TeamNameLabel", "\b\bPW");
				game.Tap("Screen_Config", "DidSubmitInput");
				// Stopping the server makes the next name change fail with a system error dialog.
				game.Server.Stop();
				game.Tap("Screen_Config", "DidTapChangeName");
				Assert.True(game.RunUntil(() => Shows("Dialog_SystemError(Clone)")), game.Screen);
				game.Tap("Dialog_SystemError(Clone)", "DidTap");
				Assert.True(game.RunUntil(() => !Shows("Dialog_SystemError(Clone)")), game.Screen);
				// The Change button takes a tap again once the error is closed, so the failed
				// request left the config usable.
				Assert.True(UserInput.Tap("Screen_Config/ChangeButton", "OnClick"), game.Screen);
			}
		}

		[Fact]
		public void ANewDeviceCreatesItsTeamAfterAnEmptyNameIsRefused()
		{
			using (var game = new GameHost())
			{
				// The accounts are counted before the new-player start, which must add exactly one
				// on the server.
				int accounts = game.Server.World.Accounts.Count;
				StartAsANewPlayer(game);
				Assert.Equal(accounts + 1, game.Server.World.Accounts.Count);
				game.RunUntil(() => false, 30);
				game.Tap("Screen_StartEdit_Create", "DidTapNextButton");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_HomeTown_Text: ")), "team info");
				game.Tap("Screen_StartEdit_TeamInfo", "DidTapTeamName");
				// Typing an empty name clears the field, so Next shows the enter-a-team-name error
				// instead of moving on.
				TypeOver(game, "Screen_StartEdit_TeamInfo", "TeamNameInput", "", "DidSubmitTeamName");
				game.Tap("Screen_StartEdit_TeamInfo", "DidTapNextButton");
				Assert.True(game.RunUntil(() => game.Screen.Contains("チーム名を入力してください。")), game.Screen);
				game.Tap("Dialog_SystemClose(Clone)", "DidTap");
				game.Tap("Screen_StartEdit_TeamInfo", "DidTapTeamName");
				TypeOver(game, "Screen_StartEdit_TeamInfo", "TeamNameInput", "ペルデトロズ", "DidSubmitTeamName");
				game.Tap("Screen_StartEdit_TeamInfo", "DidTapNextButton");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_TeamName: ペルデトロズ")), "confirm");
				game.Tap("StartEditSController/DialogConfirmPrefab", "DidTapDecide");
				// 新チームの25人(5列5人)
				Assert.True(game.RunUntil(() => Shows("OneLinePlayers4/View_StartEdit_Player5")), "the team's cards");
				Assert.Contains("PGM_PlayerName: 山田　太郎", game.Screen);
				Assert.Equal("ペルデトロズ", game.Server.World.Player.TeamName);
				game.RunUntil(() => false, 200);
				game.Tap("Screen_StartEdit_CardGet", "DidTapNextButton");
				Assert.True(game.RunUntil(() => Shows("View_TutorialSecretaryMessage") && game.Screen.Contains("オーナー、はじめまして！")), "my page's tutorial");
				Assert.Equal(0, YTSApp.SharedInstance.Tutorial.Count);
			}
		}

		/// <summary>Taps the secretary's message until what is awaited shows.</summary>
		static void ReadTheSecretaryUntil(GameHost game, Func<bool> shown, string what)
		{
			// Runs at most 20 rounds. Each round taps whichever of the three tutorial views shows
			// first, in this order, then runs until shown holds or for a limit of 30. The final
			// assert reports the screen if shown never held.
			for (int i = 0; i < 20 && !shown(); i++)
			{
				if (Shows("View_TutorialSecretaryMessage")) game.Tap("View_TutorialSecretaryMessage", "DidTap");
				else if (Shows("View_Tutorial2522")) game.Tap("View_Tutorial2522", "DidTap");
				else if (Shows("View_Tutorial714/Button")) game.Tap("View_Tutorial714/Button", "OnClick");
				game.RunUntil(shown, 30);
			}
			Assert.True(shown(), what + "\n" + game.Screen);
		}

		[Fact]
		public void TheTutorialOnMyPageLeadsToTeamEditAndResumesThereOnTheNextStart()
		{
			using (var game = new GameHost())
			{
				StartAsANewPlayer(game);
				CreateTheTeam(game);
				// 秘書の案内 → 「次へ」 → アイコンをスライドして編集を真ん中へ → タップ
				ReadTheSecretaryUntil(game, () => Shows("View_Tutorial1122/Button"), "the first guide");
				game.Tap("View_Tutorial1122/Button", "OnClick");
				ReadTheSecretaryUntil(game, () => Shows("View_Tutorial1123"), "slide the icons");
				// Dragging the team edit icon 540 to the left brings it to the middle, which
				// View_Tutorial113 appearing confirms.
				game.Drag("ListItem_MypageIcon_TeamEdit(Clone)", -540, 0);
				Assert.True(game.RunUntil(() => Shows("View_Tutorial113")), "the edit icon is centred");
				game.Tap("ListItem_MypageIcon_TeamEdit(Clone)/Button", "OnClick");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.TeamEdit && Shows("View_TutorialSecretaryMessage")), "team edit's tutorial");
				// The server's tutorial count is 1 once team edit's tutorial has started.
				Assert.Equal(1, game.Server.World.Player.TutorialCount);

				// 次の起動: 続きのチーム編成から再開
				StartFromTheTitle(game, provisional: true, to: YTSScene.TeamEdit);
				Assert.True(game.RunUntil(() => game.Screen.Contains("ここがチーム編成の画面です。")), game.Screen);

				// 続き: 投手の入れ替え → マイページ → ミッション(試合・オープン戦) → 合成 → オープン戦の勝利とアイテムガチャ → マイページで終わり
				void Go(string until, string spec, string method)
				{
					ReadTheSecretaryUntil(game, () => Shows(until), until);
					Assert.True(game.RunUntil(() => UserInput.Tap(spec, method)), spec + "\n" + game.Screen);
				}
				Go("View_Tutorial213", "MenuButton", "OnClick");
				Go("View_Tutorial213", "Pitcher", "OnClick");
				Go("View_Tutorial223", "PitcherItems0", "DidPress");
				Go("View_Tutorial224", "Dialog_TeamEdit_ChangeConfirm(Clone)", "DidTapChange");
				Go("View_Tutorial233", "TargetPlayerList/ListItem_Player(Clone)#1", "OnClick");
				Go("View_Tutorial243", "MenuButton", "OnClick");
				Go("View_Tutorial244", "OkButton", "OnClick");
				Go("View_Tutorial253", "View_BottomFooter(Clone)", "OnClick");
				Go("View_Tutorial313", "ListItem_MypageIcon_Mission(Clone)/Button", "OnClick");
				Go("View_Tutorial413", "BottomButtons", "DidTapBottomButton0");
				Go("View_Tutorial423", "BottomButtons", "DidTapBottomButton0");
				Go("View_Tutorial433", "BottomButtons", "DidTapBottomButton0");
				// Taps continue once per inning from 3 to 9, each time waiting until the tutorial
				// view is gone; inning 5 adds the level-up effect and its secretary's messages.
				for (int inning = 3; inning <= 9; inning++)		// 「つづける」: 回ごとに、その回が終わってから
				{
					Go("View_Tutorial434", "BottomButtons", "DidTapBottomButton0");
					Assert.True(game.RunUntil(() => !Shows("View_Tutorial434")), game.Screen);
					if (inning != 5) continue;
					// 5回: チームのレベルアップ(演出、秘書の案内の後、タップで閉じる)
					Assert.True(game.RunUntil(() => UserInput.Tap("Screen_MissionLevelUpEffect", "DidTap")), game.Screen);
					ReadTheSecretaryUntil(game, () => game.Screen.Contains("この調子で頑張りましょう！"), "the level-up's secretary");
					Assert.Contains("PGM_TeamLv_A: 2", game.Screen);
					ReadTheSecretaryUntil(game, () => !Shows("View_TutorialSecretaryMessage"), "the level-up's secretary's end");
					game.Tap("Screen_MissionLevelUp", "DidTap");
				}
				ReadTheSecretaryUntil(game, () => game.Screen.Contains("TextTexture: Btn_Next"), "won: next");
				game.Tap("BottomButtons", "DidTapBottomButton0");
				Go("View_Tutorial453", "BottomButtons", "DidTapBottomButton0");
				Go("View_Tutorial471", "Screen_ScoreBoard_Result", "DidTapRight");
				Go("View_Tutorial483", "CardMixButton", "OnClick");
				Go("View_Tutorial513", "List/ListItem_Player(Clone)#1", "OnClick");
				Go("View_Tutorial523", "MixButton", "OnClick");		// 素材の2人は選ばれている
				Assert.True(game.RunUntil(() => Shows("Screen_MixEffectResultCardMixNormal")), game.Screen);
				// Taps at most five times; each accepted tap waits up to 60 for the effect to
				// close, and the loop stops as soon as the effect is gone.
				for (int i = 0; i < 5 && Shows("Screen_MixEffectResultCardMixNormal"); i++)		// 1回目で演出を飛ばし、次で閉じる
					if (UserInput.Tap("Screen_MixEffectResultCardMixNormal", "DidTap")) game.RunUntil(() => !Shows("Screen_MixEffectResultCardMixNormal"), 60);
				Go("View_Tutorial613", "BottomButtons", "DidTapBottomButton0");
				Go("View_Tutorial632", "Screen_ScoreBoard_Result", "DidTapRight");
				Go("Dialog_ItemGacha(Clone)", "Dialog_ItemGacha(Clone)", "DidTapStop");
				Assert.True(game.RunUntil(() => { UserInput.Tap("Dialog_ItemGacha(Clone)", "DidTapBack"); return Shows("View_Tutorial642"); }), game.Screen);
				Go("View_Tutorial642", "BottomButtons", "DidTapBottomButton0");
				Go("View_Tutorial713/Button", "View_Tutorial713/Button", "OnClick");
				// The tutorial ends when the server's count reaches 10. The notices are then
				// answered until my page's icon shows, the local count is 10 and the last tutorial
				// view is gone.
				ReadTheSecretaryUntil(game, () => game.Server.World.Player.TutorialCount == 10, "the tutorial's end");
				game.AnswerNotices(() => Shows("ListItem_MypageIcon_TeamEdit(Clone)") && YTSApp.SharedInstance.Tutorial.Count == 10 && !Shows("View_Tutorial714"));
				Assert.Equal(YTSScene.Mypage, YTSScreenNavigator.SharedInstance.NowScene);
			}
		}
	}
}
