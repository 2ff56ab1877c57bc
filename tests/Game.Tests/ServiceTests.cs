// The services under the screens (net layer, save data, master data, card images, texts, sound, notifications,
// web pages, errors, app log, banners), each driven through the running program from the boot or my page.
extern alias GS;
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using GS::GameServer;
using MeldavelMC.Unity.IO;
using PELDETRO;
using PELDETRO.Net;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Each test drives the running program from the boot. Changed seeds are copies, so the shared
	/// seed stays as it is.
	/// </summary>
	public class ServiceTests
	{
		#region helpers
		static GameObject Find(string name) => GameObject.Find(name);

		/// <summary>Sends a request as the screens do and runs frames until it ends; returns its answer.</summary>
		static NetResponse Send(GameHost game, ReqApiBase req, Func<bool> onTheWay = null)
		{
			NetResponse answer = null;
			req.ConnectToServer(res => answer = res);
			// onTheWay lets a caller end the wait before any answer, for instance while a dialog
			// holds the request; the returned answer is then null.
			Assert.True(game.RunUntil(() => answer != null || (onTheWay != null && onTheWay())), req.ApiName + " ended");
			return answer;
		}

		/// <summary>Taps the close button of the system error dialog, after checking that it says the text.</summary>
		static void CloseErrorDialog(GameHost game, string says)
		{
			Assert.True(game.RunUntil(() => Find("Dialog_SystemError(Clone)") != null), "error dialog");
			Assert.Contains(says, game.Screen);
			Find("Dialog_SystemError(Clone)").SendMessage("DidTap");
		}

		/// <summary>
		/// The navigator is null early in a boot, hence the check before NowScene is read.
		/// </summary>
		static bool AtTitle => YTSScreenNavigator.SharedInstance != null && YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Title && Find("Screen_Title") != null;

		/// <summary>A seed copy with one master table's rows changed.</summary>
		static string SeedWithMaster(string file, string table, Action<JsonArray> change)
		{
			// Changes go to this copy; the caller passes its path to GameHost.
			string seed = GameHost.CopySeed();
			string path = Path.Combine(seed, "master", file + ".json");
			var json = JsonNode.Parse(File.ReadAllText(path));
			// change edits the table's array in place, and the whole document is written back.
			change(json[table].AsArray());
			File.WriteAllText(path, json.ToJsonString());
			return seed;
		}
		#endregion

		#region net layer
		[Fact]
		public void ARequestBringsTheServersStateIntoTheCacheThePlayerAndMyPage()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				// the user's draw of the special scout takes 100 YC (its first-time price) on the server
				Assert.True(game.RunUntil(() => UserInput.Tap("Dock(Clone)", "DidTapGacha")), "the dock takes taps");
				Assert.True(game.RunUntil(() => UserInput.Tap("List/ListItemGachaTransition_Normal", "DidTapScout")), game.Screen);
				Assert.True(game.RunUntil(() => UserInput.Tap("ListItem_SpecialScoutButton", "DidTapPoint")), game.Screen);
				Assert.True(game.RunUntil(() => UserInput.Tap("Dialog_ScoutConfiguration(Clone)", "DidTapYes")), game.Screen);
				// The seed's YC less the draw's 100 is 2900, so the seed holds 3000.
				Assert.True(game.RunUntil(() => game.Server.World.Player.Yc == 2900 && UserInput.Find("Screen_SpecialScout_Result") != null), game.Screen);
				// This is the entry held before the sync, compared by reference below.
				var drawn = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocPlayerSync];
				var res = Send(game, NetCommand.REQ_API_GET_PLAYER_SYNC.ToRequest());
				Assert.False(res.IsError);
				var sync = (RocPlayerSync)YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocPlayerSync];
				Assert.NotSame(drawn, sync);	// the answer's, not the one the draw's answer updated
				Assert.Equal(2900, sync.Yc);
				Assert.Equal(2900, YTSApp.SharedInstance.MyUser.Info.Static.Yc);
				Assert.NotNull(YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocServertime]);
				Dock.SharedInstance.DidTapMyPage();
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_YCNum: 2,900")), "my page shows the new YC");
			}
		}

		[Fact]
		public void ARequestFailingItsIsValidRulesIsNotSentAndEndsInTheErrorDialog()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				int sent = 0;
				// This counts the server's log lines for this request's path, so a request that
				// reached the server would show as one.
				game.Server.Log = line => { if (line.Contains("/api/update_abbreviated_team_name")) sent++; };
				var req = (ReqApiUpdateAbbreviatedTeamName)NetCommand.REQ_API_UPDATE_ABBREVIATED_TEAM_NAME.ToRequest();
				Assert.False(req.IsValid());	// the required name is missing
				NetResponse answer = null;
				// The request is sent anyway, as a screen would send it; its IsValid rules stop it
				// on the client.
				req.ConnectToServer(res => answer = res);
				CloseErrorDialog(game, "通信に失敗しました");
				Assert.True(game.RunUntil(() => answer != null));
				Assert.True(answer.IsError);
				Assert.Equal(0, sent);
			}
		}

		[Fact]
		public void AServerErrorCodeAndARefusedConnectionEachEndInTheErrorDialog()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				// a server error code: its dialog, then the recovery its code names
				game.Server.ForcedResult = StandInServer.FAILED;
				NetResponse answer = null;
				NetCommand.REQ_API_GET_PLAYER_ASYNC.ToRequest().ConnectToServer(res => answer = res);
				Assert.True(game.RunUntil(() => Find("Dialog_SystemError(Clone)") != null));
				// This is reset while the dialog is up, so the requests of the reboot that follows
				// are not failed too.
				game.Server.ForcedResult = 0;
				CloseErrorDialog(game, "(エラーコード:32768)");
				// the recovery of a fatal server error: the app boots again to the title
				Assert.True(game.RunUntil(() => AtTitle), "rebooted to the title");
				// The fatal path reboots without calling the request's callback.
				Assert.Null(answer);

				// a refused connection: the dialog, then the request ends as an error and the screen stays
				game.Server.Stop();
				answer = null;
				NetCommand.REQ_API_GET_PLAYER_ASYNC.ToRequest().ConnectToServer(res => answer = res);
				CloseErrorDialog(game, "通信に失敗しました");
				Assert.True(game.RunUntil(() => answer != null));
				Assert.True(answer.IsConnectError);
				// A connect error does not reboot; the scene stays where it was.
				Assert.Equal(YTSScene.Title, YTSScreenNavigator.SharedInstance.NowScene);
			}
		}
		#endregion

		#region local save data
		[Fact]
		public void TheSavedAccountIsReadOnTheNextBootAndACorruptSaveIsDeletedAfterTheErrorDialog()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				string password = game.Server.World.Player.Password;
				// The login stores the server's password in the local save.
				Assert.Equal(password, YTSApp.SharedInstance.LocalData.Login.Password);

				game.Restart();
				Assert.True(game.RunUntil(() => AtTitle));
				Assert.Equal(password, YTSApp.SharedInstance.LocalData.Login.Password);

				// a save of another layout (an older app's): read as the fatal error, deleted, then a fresh one
				MCEncryptHelper.WriteToFile(StandInServer.Pack(new object[] { 1, 2 }), "SAVE_DATA_KEY_PLACEHOLDER", LocalData.FilePath);
				game.Restart();
				CloseErrorDialog(game, "エラーが発生しました");
				Assert.True(game.RunUntil(() => AtTitle), "a fresh save, then the title");
				// More than 10 bytes read back means a full save again, not the two-item one
				// written above.
				Assert.True(MCEncryptHelper.ReadFromFile("SAVE_DATA_KEY_PLACEHOLDER", LocalData.FilePath).Length > 10, "a full save again");

				// a save that does not decrypt: the device's storage is taken for broken and the app quits
				MCEncryptHelper.WriteToFile(new byte[] { 0x91, 1 }, "ANOTHER_KEY", LocalData.FilePath);
				game.Restart();
				CloseErrorDialog(game, "ローカルストレージ容量が足りません");
				Assert.True(game.RunUntil(() => EngineLoop.QuitRequested), "the app quits");
			}
		}
		#endregion

		#region master data
		[Fact]
		public void MyPageShowsTheLeadersNameFromTheTablesTheBootLoaded()
		{
			string seed = SeedWithMaster("param_card", "Tm_players_name", rows =>
			{
				// Rows are arrays. Column 0 is the card id and column 4 the alphabet name, which
				// GetPlayerName gives back as alphabet_name.
				foreach (JsonArray row in rows) if ((long)row[0] == 10010001) row[4] = "MATSUI_HIDEKI";
			});
			using (var game = new GameHost(seed))
			{
				game.LoginToMyPage();
				// My page splits the alphabet name at the underscore into the family name and the
				// given name.
				Assert.True(game.RunUntil(() => game.Screen.Contains("Myoji: MATSUI") && game.Screen.Contains("Name: HIDEKI")));
				Assert.Equal("MATSUI_HIDEKI", YTSParams.GetPlayerName(10010001).alphabet_name);
				// an id that the table lacks: no row, as the callers that check for one expect
				Assert.Null(YTSParams.GetPlayerName(99999999));
				// GetClassName gives an empty string, not null, for an unknown id.
				Assert.Equal(string.Empty, YTSParams.GetClassName(99999));
			}
		}

		[Fact]
		public void ACorruptSavedParamFileIsDownloadedAgainOnTheNextBoot()
		{
			using (var game = new GameHost())
			{
				Assert.True(game.RunUntil(() => AtTitle));
				string dir = ClientDefine.ParameterDirectoryPath;
				// The file's name is the hash key of the table's version name, in the parameter
				// directory.
				string file = dir + MCEncryptHelper.ToHashKey(VersionType.param_card.ToString()) + ".dat";
				Assert.True(File.Exists(file));
				// The file is overwritten with 40 zero bytes, so it exists but does not read.
				File.WriteAllBytes(file, new byte[40]);
				int downloads = 0;
				// The count is set before the restart, so the boot's fresh download is counted.
				game.Server.Log = line => { if (line.Contains("param_card.dat")) downloads++; };
				game.Restart();
				Assert.True(game.RunUntil(() => game.Screen.Contains("データの読み込みに失敗しました")), "the boot's error");
				((Component)UnityEngine.Object.FindObjectOfType(typeof(Screen_BootLoad))).SendMessage("DidTapRetry");
				Assert.True(game.RunUntil(() => AtTitle && downloads > 0), "the title after a fresh download");
				Assert.NotNull(YTSParams.GetPlayerName(10010001));
			}
		}
		#endregion

		#region card images
		[Fact]
		public void MyPagesLeaderCardShowsItsImageFromTheCardPack()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => game.Screen.Contains("Card_Large2015")));
				var card = UnityEngine.Object.FindObjectOfType(typeof(CardLarge)) as CardLarge;
				Assert.NotNull(card);
				// the photo's material came from the card pack's bundle saved at boot (no stand-in dummy photo)
				Assert.True(game.RunUntil(() => YTSApp.SharedInstance.CardAssets.TextureL.TouchCache(card.Info.ImgID)), "the card's photo");
			}
		}
		#endregion

		#region localized text
		[Fact]
		public void TheTextsDownloadedAtBootAreShownAndAnUnknownKeyShowsItself()
		{
			string seed = GameHost.CopySeed();
			// The leading newline keeps the line from running into the file's last one. Key and
			// text are tab-separated.
			File.AppendAllText(Path.Combine(seed, "localize.txt"), "\nMYPAGE_SCOUT_TICKET\tチケットでスカウトできます\n");
			using (var game = new GameHost(seed))
			{
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Text: チケットでスカウトできます")));
				Assert.Equal("NO_SUCH_TEXT_KEY", Localization.instance["NO_SUCH_TEXT_KEY"]);
				// the owned cards' positions and hands are texts, not keys
				TapDock(game, "DidTapPlayer", "保有カード");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Position: 先発") && game.Screen.Contains("PGM_Hand: 右右")), game.Screen);
				// No PLAYER_ key is left on the screen untranslated.
				Assert.DoesNotContain("PLAYER_", game.Screen);
			}
		}
		#endregion

		#region sound
		[Fact]
		public void MyPagePlaysItsMusicAndTheMuteSwitchOfTheOptionsIsKeptAcrossBoots()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				var sound = YTSSoundControl.SharedInstance;
				Assert.True(game.RunUntil(() => sound.IsPlayBGM && sound.GetComponent<AudioSource>().clip.name == "YTO02_main"));

				game.Restart();
				Assert.True(game.RunUntil(() => AtTitle));
				Find("Screen_Title").SendMessage("DidTapOption");
				// Either the named object or any Screen_Option component counts as open.
				Assert.True(game.RunUntil(() => Find("Screen_Option") != null || UnityEngine.Object.FindObjectOfType(typeof(Screen_Option)) != null));
				((Component)UnityEngine.Object.FindObjectOfType(typeof(Screen_Option))).SendMessage("DidTapSound");
				Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(Screen_ConfigSound)) != null));
				var dialog = (Screen_ConfigSound)UnityEngine.Object.FindObjectOfType(typeof(Screen_ConfigSound));
				// The dialog gets a few frames before its switch is read.
				game.RunUntil(() => false, 5);
				// Left is the side that is not muted; one click mutes.
				Assert.True(dialog.SwitchBGM.IsLeft);
				dialog.SwitchBGM.SendMessage("OnClick");
				Assert.True(YTSSoundControl.SharedInstance.IsMuteBGM);
				Assert.Equal(0f, YTSSoundControl.SharedInstance.GetComponent<AudioSource>().volume);

				game.Restart();
				Assert.True(game.RunUntil(() => AtTitle));
				Assert.True(YTSSoundControl.SharedInstance.IsMuteBGM);
				// Only the BGM was switched, so SE stays on after the reboot.
				Assert.False(YTSSoundControl.SharedInstance.IsMuteSE);
			}
		}
		#endregion

		#region notifications
		/// <summary>The dock's 設定, then the config's push notification settings, once their switches are up.</summary>
		static void OpenPushSettings(GameHost game)
		{
			TapDock(game, "DidTapEtc", "設定");
			Assert.True(game.RunUntil(() => game.Screen.Contains("TeamNameLabel: パワ")), game.Screen);	// the config is up
			game.Tap("Screen_Config", "DidTapPushNotification");
			Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Title: スケジュール変更")), game.Screen);
		}

		/// <summary>Opens a dock tab's sub-menu and taps its entry that reads label.</summary>
		static void TapDock(GameHost game, string tab, string label)
		{
			// Tap returns false until the dock takes input, so RunUntil retries it every frame.
			Assert.True(game.RunUntil(() => UserInput.Tap("Dock(Clone)", tab)), "the dock takes taps");
			Assert.True(game.RunUntil(() => UserInput.Find("ListItemPrefab[" + label + "]") != null), game.Screen);
			game.Tap("ListItemPrefab[" + label + "]", "DidTap");
		}

		/// <summary>The calls that the device's Java plug-ins got, of one method.</summary>
		static object[][] JavaCalls(string method)
		{
			// The calls are read under the list's lock and copied out with ToArray, so the caller
			// holds a snapshot.
			lock (AndroidJavaObject.Calls) return AndroidJavaObject.Calls.Where(c => c.Method == method).Select(c => c.Args).ToArray();
		}

		[Fact]
		public void TheDevicesPushTokenIsSentAtLoginAndKeptByTheServer()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => game.Server.World.Player.DeviceToken.Length > 0), "the token kept");
				string token = game.Server.World.Player.DeviceToken;
				// the GCM id that the device got, also registered with the push service for this player and this device's Noah ID
				var pnote = JavaCalls("RegistDevicePnote").Single();
				Assert.Equal(token, pnote[0]);
				Assert.Equal(game.Server.World.Player.PlayerId.ToString(), pnote[1]);
				Assert.Equal(NoahUnity.Noah.Instance.GetNoahID(), pnote[4]);

				// the next start on the same device sends the same token again
				int sent = 0;
				game.Server.Log = line => { if (line.Contains("/api/push_notification_update_device_token")) sent++; };
				game.Restart();
				Assert.True(game.RunUntil(() => AtTitle));
				game.Tap("Screen_Title", "DidTapStart");	// the registered account logs in by itself
				// The token is sent exactly once on this start.
				Assert.True(game.RunUntil(() => sent == 1), "sent again");
				Assert.Equal(token, game.Server.World.Player.DeviceToken);
				Assert.Equal(token, JavaCalls("RegistDevicePnote").Single()[0]);
			}
		}

		[Fact]
		public void APushSettingSwitchedOffAndOnAgainIsSentAndKeptEachAsSwitched()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				// A set bit turns a reminder off. Switch#1 is bit 1, Switch#2 bit 2, Switch#3 bit
				// 4.
				int shipped = game.Server.World.Player.PushNotificationBits;
				Assert.Equal(0, shipped & 1);	// the seed has the stamina's reminder on
				OpenPushSettings(game);
				Assert.False(UserInput.Tap("Button_Decide", "OnClick"), "nothing to decide before a switch moved");

				game.Tap("Switch#1", "OnClick");		// the first item's, スタミナ回復: off
				game.Tap("Button_Decide", "OnClick");
				Assert.True(game.RunUntil(() => game.Server.World.Player.PushNotificationBits == (shipped | 1)), "the stamina's bit set: off");
				Assert.True(game.RunUntil(() => YTSApp.SharedInstance.MyUser.Info.Static.PushNotificationReceptionBitFlg == (shipped | 1)));
				// Once sent, Decide is off again until the next change.
				Assert.False(UserInput.Tap("Button_Decide", "OnClick"), "decided");

				game.Tap("Switch#1", "OnClick");		// on again
				game.Tap("Button_Decide", "OnClick");
				Assert.True(game.RunUntil(() => game.Server.World.Player.PushNotificationBits == shipped), "the stamina's bit clear: on");
			}
		}

		[Fact]
		public void LeavingThePushSettingsWithASwitchNotDecidedAsksFirst()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				int shipped = game.Server.World.Player.PushNotificationBits;
				OpenPushSettings(game);
				game.Tap("Switch#2", "OnClick");		// 試合ポイント回復
				// the dock asks whether to drop the change; No stays
				game.Tap("Dock(Clone)", "DidTapMyPage");
				Assert.True(game.RunUntil(() => game.Screen.Contains("変更した設定が保存されていません。")), game.Screen);
				game.Tap("Dialog_SystemYesNo(Clone)", "DidTapNo");
				Assert.True(game.RunUntil(() => Find("Dialog_SystemYesNo(Clone)") == null));
				// No keeps the config scene and the undecided switch.
				Assert.Equal(YTSScene.Config, YTSScreenNavigator.SharedInstance.NowScene);
				// Yes leaves without sending it
				game.Tap("Dock(Clone)", "DidTapMyPage");
				Assert.True(game.RunUntil(() => Find("Dialog_SystemYesNo(Clone)") != null), game.Screen);
				game.Tap("Dialog_SystemYesNo(Clone)", "DidTapYes");
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Mypage), "my page");
				// Yes leaves without sending, so the server's bits stay as shipped.
				Assert.Equal(shipped, game.Server.World.Player.PushNotificationBits);
			}
		}

		[Fact]
		public void GoingToTheBackgroundAfterSpendingStaminaSchedulesItsReminderAndComingBackClearsIt()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => UserInput.Tap("ListItem_MypageIcon_Mission(Clone)", "DidTap")), game.Screen);
				Assert.True(game.RunUntil(() => game.Screen.Contains("TextTexture: Btn_Start")), game.Screen);
				game.Tap("BottomButtons", "DidTapBottomButton0");		// start the game
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Caption3: 5")), game.Screen);	// the seed's game under way (the 5th), not the stage select's paragraph
				game.Tap("BottomButtons", "DidTapBottomButton0");		// play an inning: 5 of the 30 stamina
				Assert.True(game.RunUntil(() => game.Screen.Contains("TextTexture: Btn_Continue")), game.Screen);

				// The list is cleared before the pause, so only the calls made on going to the
				// background are read.
				AndroidJavaObject.Calls.Clear();
				UserInput.Pause(true);
				// the stamina's reminder (beside the others switched on, such as the next day's login bonus)
				var reminder = JavaCalls("ScheduleNotification").Single(r => (int)r[0] == 4096 + (int)PELDETRO.Notification.LocalNotificationType.RecoveryActionPoint);
				Assert.Equal("スタミナが全回復しました", reminder[1]);
				// full again 5 × 3 minutes after the server's time, and a minute more
				long due = (long)YTSNetManager.SharedInstance.ServerTime + 5 * 180 + 60;
				// The ±5 seconds allow for the frames run since the server time was read.
				Assert.InRange((long)reminder[3], due - 5, due + 5);

				AndroidJavaObject.Calls.Clear();
				UserInput.Pause(false);
				// Coming back clears once and schedules nothing.
				Assert.Single(JavaCalls("ClearNotification"));
				Assert.Empty(JavaCalls("ScheduleNotification"));
			}
		}

		[Fact]
		public void OnlyTheRemindersSwitchedOnAndNotFullAreScheduled()
		{
			using (var game = new GameHost())
			{
				var p = game.Server.World.Player;
				int shipped = p.PushNotificationBits;
				game.LoginToMyPage();
				OpenPushSettings(game);
				game.Tap("Switch#2", "OnClick");		// 試合ポイント回復: off
				game.Tap("Switch#3", "OnClick");		// 対抗戦ポイント回復: on (the seed has it off)
				game.Tap("Button_Decide", "OnClick");
				// Switch#2 off sets bit 2, and Switch#3 on clears bit 4. If the seed's bits were
				// 4, this would give 2.
				Assert.True(game.RunUntil(() => YTSApp.SharedInstance.MyUser.Info.Static.PushNotificationReceptionBitFlg == ((shipped | 2) & ~4)), game.Screen);
				Assert.Equal((shipped | 2) & ~4, p.PushNotificationBits);
				TapDock(game, "DidTapMission", "ミッション");		// the stamina spent on an inning
				Assert.True(game.RunUntil(() => UserInput.Tap("BottomButtons", "DidTapBottomButton0")), game.Screen);
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Caption3: 5")), game.Screen);
				game.Tap("BottomButtons", "DidTapBottomButton0");
				// The inning spends 5 of the 30 stamina: 25 are left.
				Assert.True(game.RunUntil(() => p.ActionPoint == 25 && game.Screen.Contains("TextTexture: Btn_Continue")), game.Screen);
				TapDock(game, "DidTapMission", "レイドバトル");		// a game point spent on a raid attack
				Assert.True(game.RunUntil(() => UserInput.Tap("ListItem_RaidTop_Rival", "DidTapStart")), game.Screen);
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_GamePointNowBefore") && UserInput.Tap("TopItemPrefab", "DidTapUse1Button")), game.Screen);
				Assert.True(game.RunUntil(() => p.GamePoint == 200 && UserInput.Find("View_ScoreBoard_HUD") != null), game.Screen);
				AndroidJavaObject.Calls.Clear();
				UserInput.Pause(true);
				var scheduled = JavaCalls("ScheduleNotification").Select(a => (int)a[0] - 4096).ToList();
				Assert.Contains((int)PELDETRO.Notification.LocalNotificationType.RecoveryActionPoint, scheduled);
				Assert.DoesNotContain((int)PELDETRO.Notification.LocalNotificationType.RecoveryGamePoint, scheduled);	// off
				// No match was played, so the owner-versus points stay full and there is nothing
				// to remind of, even with its switch on.
				Assert.DoesNotContain((int)PELDETRO.Notification.LocalNotificationType.RecoveryOwnerVsPoint, scheduled);	// full
			}
		}
		#endregion

		#region web pages, banners
		[Fact]
		public void AfterTheServiceHasEndedTheStartOpensTheServiceEndPage()
		{
			using (var game = new GameHost())
			{
				game.Server.World.EndService();	// the operator's `endofservice` on the server's console
				Assert.True(game.RunUntil(() => AtTitle));
				Find("Screen_Title").SendMessage("DidTapStart");
				Assert.True(game.RunUntil(() => Find("Dialog_LoginAgreement(Clone)") != null), "terms of use");
				Find("Dialog_LoginAgreement(Clone)").SendMessage("DidTapNext");
				Assert.True(game.RunUntil(() => game.Screen.Contains("webview http://app.game.example/web/service_end_")), "the service end page");
				var view = (WebViewObject)UnityEngine.Object.FindObjectsOfType(typeof(WebViewObject)).First(w => ((WebViewObject)w).Url.Contains("service_end"));
				view.CallFromJS("WebViewClose");
				Assert.True(game.RunUntil(() => !game.Screen.Contains("service_end")));
				// Closing the page does not go on to my page.
				Assert.NotEqual(YTSScene.Mypage, YTSScreenNavigator.SharedInstance.NowScene);
			}
		}

		[Fact]
		public void TheDocksHelpOpensTheHelpPage()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDock(game, "DidTapEtc", "ヘルプ");
				Assert.True(game.RunUntil(() => game.Screen.Contains("webview http://app.game.example/web/help")), game.Screen);
			}
		}

		[Fact]
		public void MyPagesBannerShowsItsImageAndATapOpensItsPage()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType(typeof(ListItem_Banner)) != null), "a banner");
				var banner = (ListItem_Banner)UnityEngine.Object.FindObjectOfType(typeof(ListItem_Banner));
				Assert.True(game.RunUntil(() => banner.GetComponentsInChildren<UITexture>().Any(t => t.mainTexture != null)), "its image");
				// A press then a release: the page opens on the release.
				banner.SendMessage("OnPress", true);
				banner.SendMessage("OnPress", false);
				// The banner shown is the server's first.
				Assert.True(game.RunUntil(() => game.Screen.Contains("webview " + game.Server.World.Banners[0].Url)));
			}
		}
		#endregion

		#region errors, maintenance, app update
		[Fact]
		public void AMaintenanceNoticeIsShownOnMyPageOnce()
		{
			using (var game = new GameHost())
			{
				game.Server.World.AnnounceMaintenance("緊急メンテナンス", "15時から停止します");	// the operator's `maintenance` on the server's console
				game.LogIn();
				game.AnswerNotices(() => Find("Dialog_Maintenance(Clone)") != null);
				Assert.Contains("15時から停止します", game.Screen);
				Find("Dialog_Maintenance(Clone)").SendMessage("DidTapOk");
				Assert.True(game.RunUntil(() => Find("Dialog_Maintenance(Clone)") == null));
				Dock.SharedInstance.DidTapMyPage();
				// 200 frames after going back to my page: the notice is not shown a second time.
				game.RunUntil(() => false, 200);
				Assert.Null(Find("Dialog_Maintenance(Clone)"));
			}
		}

		[Fact]
		public void AfterSixHoursInTheBackgroundTheNextScreenChangeSaysSoAndBootsToTheTitle()
		{
			using (var game = new GameHost())
			{
				// Offsets move the device clock in hours. −12 to −5 is 7 hours before login, −5 to
				// 0 is 5 hours (under six), and 0 to 7 is the 7 hours that reboot.
				DeviceClock.SetUtcOffset(-12);
				// before the login a long pause is nothing
				Assert.True(game.RunUntil(() => AtTitle));
				UserInput.Pause(true);
				DeviceClock.SetUtcOffset(-5);
				UserInput.Pause(false);
				game.LoginToMyPage();
				// after it, a pause shorter than six hours is nothing
				UserInput.Pause(true);
				DeviceClock.SetUtcOffset(0);
				UserInput.Pause(false);
				TapDock(game, "DidTapEtc", "設定");
				// The screen change went through, so the 5-hour pause did nothing.
				Assert.True(game.RunUntil(() => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Config), game.Screen);
				// a longer one: the next screen change tells and the app boots again
				UserInput.Pause(true);
				DeviceClock.SetUtcOffset(7);
				UserInput.Pause(false);
				// The reboot comes on the next screen change, not on coming back.
				game.Tap("Dock(Clone)", "DidTapMyPage");
				CloseErrorDialog(game, "長時間操作がなかったため、タイトルに戻ります。");
				Assert.True(game.RunUntil(() => AtTitle), "the title after the reboot");
			}
		}

		/// <summary>The device's back key, pressed after a frame with it up (two presses in a row are two).</summary>
		static void PressBack(GameHost game)
		{
			game.RunUntil(() => false, 1);
			UserInput.Back();
		}

		[Fact]
		public void TheBackKeyAsksBeforeTheAppQuitsAndAgainClosesTheQuestion()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				Assert.True(game.RunUntil(() => !MCUIManager.SharedInstance.LockInput), "my page takes input");
				PressBack(game);
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Message: アプリを終了しますか？")), game.Screen);
				PressBack(game);
				Assert.True(game.RunUntil(() => Find("Dialog_SystemYesNo(Clone)") == null), "a second press closes it");
				PressBack(game);
				Assert.True(game.RunUntil(() => Find("Dialog_SystemYesNo(Clone)") != null));
				game.Tap("Dialog_SystemYesNo(Clone)", "DidTapNo");
				Assert.True(game.RunUntil(() => Find("Dialog_SystemYesNo(Clone)") == null));
				Assert.False(EngineLoop.QuitRequested);
				PressBack(game);
				Assert.True(game.RunUntil(() => Find("Dialog_SystemYesNo(Clone)") != null));
				game.Tap("Dialog_SystemYesNo(Clone)", "DidTapYes");
				Assert.True(game.RunUntil(() => EngineLoop.QuitRequested), "the app quits");
			}
		}

		[Fact]
		public void AVersionFileWithoutThisAppsVersionAsksForTheUpdate()
		{
			// The first version row is changed to one this app is not.
			string seed = SeedWithMaster("version", "Tm_version_list", rows => rows[0][0] = 10030000);
			using (var game = new GameHost(seed))
			{
				Assert.True(game.RunUntil(() => Find("Dialog_SystemClose(Clone)") != null));
				Assert.Contains("新しいバージョンのアプリがあります", game.Screen);
				// After 100 frames the update dialog still holds the boot off the title.
				game.RunUntil(() => false, 100);
				Assert.NotEqual(YTSScene.Title, YTSScreenNavigator.SharedInstance.NowScene);
			}
		}
		#endregion

		#region app log
		[Fact]
		public void TheLogOfABootThatDidNotReachMyPageIsSentOnTheNextBoot()
		{
			using (var game = new GameHost())
			{
				Assert.True(game.RunUntil(() => AtTitle));
				game.Restart();
				// The first boot never reached my page, so its log is sent on the restart as the
				// one entry.
				Assert.True(game.RunUntil(() => game.Server.World.AppLogs.Count == 1), "the log sent");
				Assert.Contains("LogBegin", game.Server.World.AppLogs[0]);
				Assert.True(game.RunUntil(() => AtTitle));
				game.LoginToMyPage();
				game.Restart();
				Assert.True(game.RunUntil(() => AtTitle));
				Assert.Single(game.Server.World.AppLogs);	// the boot that reached my page sent nothing
			}
		}
		#endregion
	}
}
