// The social part: user page, message board, friends, invites, SNS, secretary wishes and first-time explanations,
// each from the start with the shipped seed, the user's way (the dock, the screens' buttons, typed text).
using System.Linq;
using PELDETRO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	/// <summary>
	/// Every test logs in on its own GameHost from the seed, so no test depends on another's
	/// changes; the counts asserted below (friends, presents, points) are the seed's plus the
	/// test's own steps.
	/// </summary>
	public class SocialTests
	{
		readonly ITestOutputHelper m_out;
		public SocialTests(ITestOutputHelper o) { m_out = o; }

		/// <summary>Waits until the screen shows text.</summary>
		static void Shows(GameHost game, string text) => Assert.True(game.RunUntil(() => game.Screen.Contains(text)), text + "\n" + game.Screen);

		/// <summary>Taps the object as soon as the screen shows it and lets it be tapped.</summary>
		static void TapShown(GameHost game, string spec, string method) =>
			Assert.True(game.RunUntil(() => UserInput.Tap(spec, method)), "tap " + spec + " " + method + "\n" + game.Screen);

		GameHost Login()
		{
			var game = new GameHost();
			// Server lines go to the test output, to be read beside a failure.
			game.Server.Log = l => m_out.WriteLine("server: " + l);
			game.LoginToMyPage();
			return game;
		}

		/// <summary>My page → a dock button (DidTapEtc, DidTapMission) → the entry of its sub-menu that shows label.</summary>
		static void Dock(GameHost game, string button, string label)
		{
			TapShown(game, "Dock(Clone)", button);
			TapShown(game, "ListItemPrefab[" + label + "]", "DidTap");
		}

		/// <summary>Opens a screen's slide menu (the user page's, the friend screens') and taps one of its buttons.</summary>
		static void Menu(GameHost game, string menu, string handler)
		{
			TapShown(game, menu + "[メニュー]", "DidTapOpenClose");	// once its open button shows its label
			EngineLoop.RunFrames(30);	// the panel slides open
			game.Tap(menu, handler);
		}

		static void UserPageMenu(GameHost game, string handler) => Menu(game, "View_UserPageMenu(Clone)", handler);
		static void FriendMenu(GameHost game, string handler) => Menu(game, "View_FriendListMenu(Clone)", handler);

		/// <summary>The friend screens from the dock; the first opening shows the friend list's explanation (unread in the seed), closed here.</summary>
		static void OpenFriends(GameHost game)
		{
			Dock(game, "DidTapEtc", "ともだち");
			TapShown(game, "View_SecretaryExplain", "DidTapEnd");
			// Both conditions are waited for, so the next menu tap is made on the friend list and
			// not while the explanation is still closing.
			Assert.True(game.RunUntil(() => UserInput.Find("View_SecretaryExplain") == null && UserInput.Find("Screen_FriendList") != null), game.Screen);
		}

		/// <summary>Types into an input field: the old text deleted first, as a user does with the delete key.</summary>
		static void Retype(GameHost game, string spec, string text) => game.Type(spec, new string('\b', 40) + text);

		#region user page
		[Fact]
		public void TheOwnUserPageShowsItsOrdersAlbumRecordAndCollectionAndKeepsATypedComment()
		{
			using (var game = Login())
			{
				Dock(game, "DidTapEtc", "ユーザーページ");
				Shows(game, "PGM_OwnerName: オーナー");
				Assert.Contains("PGM_Message: よろしく", game.Screen);
				Assert.Contains("PGM_Cost: 91/100", game.Screen);	// the order's, as its screen below sums them
				Assert.Contains("PGM_TeamPower: 7646", game.Screen);
				game.Tap("Screen_UserPageProfile", "DidTapEditComment");
				Assert.True(game.RunUntil(() => UserInput.Find("Dialog_CommentInput(Clone)") != null), game.Screen);
				Retype(game, "Dialog_CommentInput(Clone)/MessageInput", "優勝めざします");
				game.Tap("Dialog_CommentInput(Clone)", "DidTapOk");	// the input check, then the confirmation
				Shows(game, "PGM_WindowTitle: この内容で登録しますか？");
				game.Tap("Dialog_CommentInput(Clone)", "DidTapOk");
				Shows(game, "PGM_Message: 優勝めざします");
				Assert.Equal("優勝めざします", game.Server.World.Player.SelfIntroduction);

				UserPageMenu(game, "DidTapFielder");
				Shows(game, "TeamPowerLabel: 7646");
				// The label pads each number to three places, so 91 shows as " 91" after the
				// colon's space.
				Assert.Contains("CostLabel:  91/100", game.Screen);
				Assert.Contains("PGM_PlayerName: 吉田　一輝", game.Screen);	// a slot per position: the designated hitter
				UserPageMenu(game, "DidTapAlbum");
				Shows(game, "PGM_Count: 13/25");	// the album's 8 players and the team's cards
				UserPageMenu(game, "DidTapRecord");
				Shows(game, "PGM_Data01: 第1シーズン");	// the seed's finished season: 2nd, CT winner, CS runner-up
				Assert.Contains("PGM_Data05: 優勝", game.Screen);
				UserPageMenu(game, "DidTapCollection");
				Shows(game, "PGM_Data12: 1回");	// one batting title
				game.Tap("ListItemPrefab", "DidTapDetail12");
				Shows(game, "PGM_LabelTitle");
				Assert.Contains("PGM_PlayerName: 山田　太郎", game.Screen);	// the card that won it, with its average
				Assert.Contains("PGM_Data01: .345", game.Screen);
			}
		}

		[Fact]
		public void AFriendsPageShowsItsOwnValuesAndFriendsAndTheRaidRivalsPageItsTeam()
		{
			using (var game = Login())
			{
				Dock(game, "DidTapEtc", "ユーザーページ");
				UserPageMenu(game, "DidTapFriendList");
				TapShown(game, "ListItem_FriendList[友達A]", "DidTapTeamName");
				Shows(game, "PGM_LeagueWins: 41勝");
				Assert.Contains("PGM_OwnerName: 友達A", game.Screen);
				Assert.Contains("PGM_Cost: 95/120", game.Screen);
				Assert.Contains("PGM_Friends: 2/30", game.Screen);
				Assert.Contains("PGM_GetRate: 32", game.Screen);
				Assert.Contains("PGM_TeamPower: 900", game.Screen);
				UserPageMenu(game, "DidTapFielder");	// her order, power and cost, as her profile
				Shows(game, "TeamPowerLabel: 900");
				Assert.Contains("CostLabel:  95/120", game.Screen);
				Assert.Contains("PGM_PlayerName: 森　和也", game.Screen);	// her catcher, of her own players
				UserPageMenu(game, "DidTapRecord");	// her seasons and games
				Shows(game, "PGM_Data02: 41");
				Assert.Contains("PGM_Data01: 第1シーズン", game.Screen);
				UserPageMenu(game, "DidTapCollection");	// her home run title and the card that won it
				Shows(game, "PGM_Data14: 1回");
				game.Tap("ListItemPrefab", "DidTapDetail14");
				Shows(game, "PGM_PlayerName: 田中　五郎");
				Assert.Contains("PGM_Data01: 38", game.Screen);
				UserPageMenu(game, "DidTapAlbum");
				Shows(game, "PGM_Count: 8/25");	// its album rate's share of the players
				UserPageMenu(game, "DidTapFriendList");	// 友達A's friends: this player and 友達B
				Shows(game, "PGM_OwnerName: オーナー");
				Assert.Contains("PGM_OwnerName: 友達B", game.Screen);
				Assert.DoesNotContain("申請者C", game.Screen);

				Dock(game, "DidTapMission", "レイドバトル");
				TapShown(game, "ListItem_RaidTop_Rival", "DidTapRivalTeam");
				Shows(game, "PGM_TeamName: レッドスターズ");	// the raid's NPC rival (Tm_npc_team_name 1)
				Shows(game, "Name_jp: 木村　健太");	// its leader, of its own nine (not the player's 山田　太郎)
				UserPageMenu(game, "DidTapFielder");
				Shows(game, "TeamNameLabel: エキシビジョンチーム");	// its order as the raid plays it: its nine's cost
				// Both numbers padded to three places: 58 shows as " 58".
				Assert.Contains("CostLabel:  58/ 58", game.Screen);
				Assert.Contains("PGM_PlayerName: 高橋　四郎", game.Screen);	// its catcher
			}
		}
		#endregion

		#region message board
		[Fact]
		public void OnAFriendsBoardAFixedPhraseAndATypedMessageGiveOneCheerPointTheFilterHidesThePhraseAndADeleteRemovesIt()
		{
			using (var game = Login())
			{
				Dock(game, "DidTapEtc", "ユーザーページ");
				UserPageMenu(game, "DidTapMessageBoard");
				TapShown(game, "SelfMessageListItemPrefab[こんにちは]", "DidTapJump");	// to the writer's (友達A's) board
				TapShown(game, "Screen_MessageBordFriend", "DidTapComment");
				Shows(game, "MessageInput: いつもありがとう！これからもよろしく！");	// the fixed phrase for a friend
				game.Tap("Dialog_SendMsg_Input(Clone)", "DidTapSend");	// the input check
				Shows(game, "PGM_SendButton: 送信する");
				game.Tap("Dialog_SendMsg_Input(Clone)", "DidTapSend");
				Shows(game, "PGM_WindowSubTitle: 応援ポイントを1ポイントもらいました");
				Assert.Contains("PGM_CPAfter: 31", game.Screen);
				CloseResult(game);

				TapShown(game, "Screen_MessageBordFriend", "DidTapComment");
				Retype(game, "Dialog_SendMsg_Input(Clone)/MessageInput", "また対戦しましょう");
				game.Tap("Dialog_SendMsg_Input(Clone)", "DidTapSend");
				Shows(game, "PGM_SendButton: 送信する");
				game.Tap("Dialog_SendMsg_Input(Clone)", "DidTapSend");
				Shows(game, "PGM_WindowSubTitle: もらえる応援ポイントがありませんでした");	// this board's point of the day is taken
				// Still 31: the second message brings no point.
				Assert.Contains("PGM_CPAfter: 31", game.Screen);
				CloseResult(game);
				Shows(game, "PGM_Text_Message: また対戦しましょう");
				Assert.Contains("PGM_Text_Message: いつもありがとう！これからもよろしく！", game.Screen);

				game.Tap("FilterSwitch", "OnClick");	// without fixed phrases
				// The phrase's absence is waited for, as the list redraws after the switch.
				Assert.True(game.RunUntil(() => !game.Screen.Contains("いつもありがとう")), game.Screen);
				Assert.Contains("PGM_Text_Message: また対戦しましょう", game.Screen);
				game.Tap("FilterSwitch", "OnClick");
				Shows(game, "PGM_Text_Message: いつもありがとう！これからもよろしく！");

				game.Tap("OtherMessageListSelfItemPrefab[いつもありがとう]", "DidTapDelete");
				Shows(game, "PGM_Text_Message: 書き込んだ人が削除しました");
				Assert.DoesNotContain(game.Server.World.Messages, m => m.Message.StartsWith("いつもありがとう"));
				// The typed message stays on the server on that board with MessageType 1.
				Assert.Contains(game.Server.World.Messages, m => m.BoardPlayerId == 100002 && m.Message == "また対戦しましょう" && m.MessageType == 1);
			}
		}

		/// <summary>Closes the board's result dialog and waits until the board shows again.</summary>
		static void CloseResult(GameHost game)
		{
			game.Tap("Dialog_SendMsg_Result(Clone)", "DidTap");
			// The input dialog must be gone too, so the next DidTapComment opens a fresh input.
			Assert.True(game.RunUntil(() => UserInput.Find("Dialog_SendMsg_Result(Clone)") == null && UserInput.Find("Dialog_SendMsg_Input(Clone)") == null), game.Screen);
		}
		#endregion

		#region friends
		[Fact]
		public void FriendsAcceptARequestDeleteAFriendAndApplyToAPlayerFoundByATypedIdWithTheCountFollowing()
		{
			using (var game = Login())
			{
				OpenFriends(game);
				Shows(game, "PGM_FriendNum: 3/30");	// two friends and an application
				FriendMenu(game, "DidTapReceiveRequest");
				TapShown(game, "ListItem_FriendList[申請者C]", "DidTapOkRequest");
				TapShown(game, "Dialog_FriendList_ApplyCheck(Clone)", "DidTapOk");
				Shows(game, "PGM_LabelNotes: 届いている申請はありません");
				Assert.Equal(3, game.Server.World.Friends.Single(f => f.PlayerId == 100004).State);

				FriendMenu(game, "DidTapFriendList");
				TapShown(game, "ListItem_FriendList[友達B]", "DidTapKillFriend");
				TapShown(game, "Dialog_FriendList_ApplyCheck(Clone)", "DidTapOk");
				// 3 − 1: 申請者C, accepted, stays counted and 友達B leaves.
				Shows(game, "PGM_FriendNum: 2/30");
				Assert.DoesNotContain("友達B", game.Screen);

				FriendMenu(game, "DidTapSearch");
				Assert.True(game.RunUntil(() => UserInput.Find("Screen_FriendListSearchUser") != null), game.Screen);
				game.Type("SearchInput", "0001601584");	// an ID that no player has
				game.Tap("Screen_FriendListSearchUser", "DidTapSearch");
				Shows(game, "見つかりませんでした");
				Retype(game, "SearchInput", RocSearchId(100005));
				game.Tap("Screen_FriendListSearchUser", "DidTapSearch");
				Shows(game, "PGM_OwnerName: ライバルD");
				game.Tap("ListItem_FriendList[ライバルD]", "DidTapSendRequest");
				TapShown(game, "Dialog_FriendList_ApplyCheck(Clone)", "DidTapOk");
				Assert.True(game.RunUntil(() => game.Server.World.Friends.Any(f => f.PlayerId == 100005 && f.State == 1)));
				FriendMenu(game, "DidTapSendRequest");
				Shows(game, "PGM_OwnerName: ライバルD");
				// 2 + 1: a sent request counts toward the 30 as well.
				Assert.Contains("PGM_FriendNum: 3/30", game.Screen);
			}
		}

		[Fact]
		public void ARefusedRequestLeavesTheListAndTheCount()
		{
			using (var game = Login())
			{
				OpenFriends(game);
				FriendMenu(game, "DidTapReceiveRequest");
				TapShown(game, "ListItem_FriendList[申請者C]", "DidTapNgRequest");
				Shows(game, "PGM_Text: フレンド申請を拒否しますか？");
				game.Tap("Dialog_FriendList_ApplyCheck(Clone)", "DidTapOk");
				// 3 − 1: the refused application no longer counts.
				Shows(game, "PGM_FriendNum: 2/30");
				Assert.DoesNotContain("申請者C", game.Screen);
				Assert.DoesNotContain(game.Server.World.Friends, f => f.PlayerId == 100004);
			}
		}

		/// <summary>
		/// Search IDs are typed and shown as 10 digits with leading zeros, e.g. 42 gives
		/// "0000000042".
		/// </summary>
		static string RocSearchId(int playerId) => PELDETRO.Net.RocPlayerSync.PlayerIDToSearchID(playerId).ToString("D10");
		#endregion

		#region invite
		[Fact]
		public void TheInviteBannerLeadsToRegisteringTheTypedInviterAndItsPrizesInTheList()
		{
			using (var game = Login())
			{
				TapShown(game, "ListItem_MypageBannerContainer#2", "DidTapBanner");	// the seed's invite campaign banner
				TapShown(game, "View_SecretaryExplain", "DidTapEnd");	// the invite's explanation, unread in the seed
				Shows(game, "PGM_FriendStatus: 招待した人数：1人");
				Assert.False(UserInput.Tap("Listitem_InviteMenu2/SendButton", "OnClick"), "no ID yet: Send is off");
				game.Type("Buttons/SearchInput", RocSearchId(100001));	// the player's own ID
				game.Tap("Listitem_InviteMenu2", "OnSubmit");		// the field's submit, as its input sends it
				game.Tap("Listitem_InviteMenu2/SendButton", "OnClick");
				Shows(game, "Message: 自分のIDは登録できません");
				game.Tap("Dialog_SystemError(Clone)", "DidTap");
				Retype(game, "Buttons/SearchInput", RocSearchId(100002));
				// Counted before the registration, so the +2 below is that registration's prizes
				// only.
				int presents = game.Server.World.Presents.Count;
				// Taken before the taps; the date check below accepts the date of this time or of
				// 60 s later, for a registration stamped just after a minute turns.
				ulong sent = (ulong)System.DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				game.Tap("Listitem_InviteMenu2", "OnSubmit");
				game.Tap("Listitem_InviteMenu2/SendButton", "OnClick");
				TapShown(game, "Dialog_SystemClose(Clone)", "DidTap");
				Shows(game, "PGM_FriendStatus: 招待してくれたオーナー");
				Assert.Equal(100002, game.Server.World.Events.InvitedBy);
				Assert.Equal(presents + 2, game.Server.World.Presents.Count);	// the invited player's 500 YP and item of Tm_invite_management

				game.Tap("Listitem_InviteMenu3", "DidTapPrizeButton");
				Shows(game, "PGM_Text: 招待してくれたオーナーを登録しました");
				Assert.Contains("PGM_ItemName: 500YP", game.Screen);
				Assert.Contains("PGM_ItemName: 試合ドリンク", game.Screen);
				Assert.True(game.Screen.Contains("PGM_Date: " + sent.UnixTimeToDateTimeString())	// dated with the registration just made
					|| game.Screen.Contains("PGM_Date: " + (sent + 60).UnixTimeToDateTimeString()), game.Screen);
				game.Tap("Screen_InvitePrize", "DidTapBackListButton");	// back to the invite list: its explanation, read, shows no more
				Shows(game, "PGM_OwnSearchID: ");
				// The predicate is never true, so this only runs 60 steps, giving an explanation
				// time to appear before its absence is asserted; the false result is expected.
				game.RunUntil(() => false, 60);
				Assert.Null(UserInput.Find("View_SecretaryExplain"));
			}
		}
		#endregion

		#region SNS
		[Fact]
		public void TwitterAndFacebookSignInsEachGiveTheShownPrizeAndAPostIsSent()
		{
			using (var game = Login())
			{
				Dock(game, "DidTapEtc", "SNSへの書き込み");
				Shows(game, "PGM_Tw_Present: サインインで スタミナドリンク x 1");
				// Only presents of template 10 are counted, and before any sign-in; the +3 below
				// rests on this.
				int drinks = game.Server.World.Presents.Count(p => p.TemplateId == 10);
				game.Tap("Screen_SNS_Top", "DidTapTW");	// the sign-in plug-in signs the user in
				Shows(game, "Message: サインインしました。");
				Assert.Contains("PGM_TwiMsg: 投稿してプレゼントをもらおう", game.Screen);
				game.Tap("Dialog_SystemClose(Clone)", "DidTap");

				game.Tap("Screen_SNS_Top", "DidTapTW");	// signed in: the post
				Shows(game, "Dialog_SNS_Confirm(Clone): パワフルズ で野球カードを遊んでいます！");
				game.Tap("Dialog_SNS_Confirm(Clone)", "DidTapSend");
				Shows(game, "Message: 投稿しました");
				Assert.Contains("PGM_TwiMsg: 本日は投稿済みです", game.Screen);	// the post's answer renews the screen at once
				Assert.False(UserInput.Tap("Screen_SNS_Top/BottomTwitter", "OnClick"), "its button is off: no second post");
				game.Tap("Dialog_SystemClose(Clone)", "DidTap");

				game.Tap("Screen_SNS_Top", "DidTapFB");
				Shows(game, "PGM_FbMsg: 投稿してプレゼントをもらおう");
				Shows(game, "Message: サインインしました。");
				// Sorted, so the order in which the two prizes were recorded is not checked.
				Assert.Equal(new[] { 1, 2 }, game.Server.World.Events.SnsPrize.OrderBy(x => x).ToArray());
				Assert.Equal(drinks + 3, game.Server.World.Presents.Count(p => p.TemplateId == 10));	// two sign-ins and a post
			}
		}
		#endregion

		#region secretary wishes
		[Fact]
		public void AQuestIsAchievedByPlayingTheMissionItNamesAndItsRewardIsTakenOnce()
		{
			using (var game = Login())
			{
				TapShown(game, "Dialog_SecretaryWishInfo", "DidTapJump");	// my page's first notice of the secretary's wishes
				Shows(game, "PGM_Progress: 達成 0/1");
				TapShown(game, "Dialog_SecretaryWishDetail", "DidTapJump");	// "ミッションへ"
				Shows(game, "TextTexture: Btn_Start");
				game.Tap("BottomButtons", "DidTapBottomButton0");	// start the game, then play an inning
				Shows(game, "PGM_Caption3: 5");	// the seed's game under way (the 5th), not the stage select's paragraph
				game.Tap("BottomButtons", "DidTapBottomButton0");
				Shows(game, "TextTexture: Btn_Continue");
				// Counted on the server by the inning just played.
				Assert.Equal(1, game.Server.World.Quests.Single(q => q.Id == 1).ConditionCount);

				Dock(game, "DidTapMission", "秘書の願い");
				Shows(game, "PrizeButton");
				// Only bit 1 of GeneralNotification is checked; other bits may be set or not.
				Assert.Equal(1, YTSApp.SharedInstance.MyUser.Info.Dynamic.GeneralNotification & 1);	// a normal quest's reward waits
				// Counted before taking the reward, so the +1 is the 1000YP alone.
				int presents = game.Server.World.Presents.Count;
				game.Tap("ListItem_SecretaryWishNomal", "DidTapReceiveReward");
				Shows(game, "PGM_ItemName: 1000YP");
				Assert.Equal(presents + 1, game.Server.World.Presents.Count);
				Assert.Equal(1, game.Server.World.Quests.Single(q => q.Id == 1).Received);
				game.Tap("Dialog_SecretaryWishPrize(Clone)", "DidTapClose");
				Shows(game, "NoQuest");	// none left to do on the normal tab; the achieved tab lists it
				TapShown(game, "View_SecretaryWish_HUD(Clone)", "DidTapMenu");
				EngineLoop.RunFrames(30);
				game.Tap("View_SecretaryWish_HUD(Clone)/Menu", "DidTapAchieved");
				Shows(game, "PGM_QuestTitle: ミッションを1回遊ぶ");
				Assert.Contains("Icon_Cleared", game.Screen);
			}
		}
		#endregion

		#region first-time feature explanations
		[Fact]
		public void TheFriendListsExplanationShowsAtItsFirstOpeningOnlyAndIsMarkedRead()
		{
			using (var game = Login())
			{
				ulong flag = FirstDescriptType.FriendList.GetFlag();
				// Only the friend list's bit is masked; the seed's other read flags don't matter.
				// Zero here is why the first opening shows the explanation.
				Assert.Equal(0UL, game.Server.World.Player.SecretaryDescriptionReadFlg & flag);
				Dock(game, "DidTapEtc", "ともだち");
				Assert.True(game.RunUntil(() => UserInput.Find("View_SecretaryExplain") != null && UserInput.Find("View_SecretaryExplain/CloseButton") != null), game.Screen);
				var page = Object.FindObjectOfType(typeof(UITexture)) as UITexture;
				Assert.IsType<Texture2D>(page.mainTexture);	// the page of its downloaded bundle
				game.Tap("View_SecretaryExplain", "DidTapEnd");
				Assert.True(game.RunUntil(() => UserInput.Find("View_SecretaryExplain") == null), game.Screen);
				// The bit is set on the server once the explanation is closed.
				Assert.Equal(flag, game.Server.World.Player.SecretaryDescriptionReadFlg & flag);

				Dock(game, "DidTapEtc", "ユーザーページ");
				Shows(game, "PGM_OwnerName: オーナー");
				Dock(game, "DidTapEtc", "ともだち");
				Shows(game, "PGM_Title: フレンド一覧");
				// Same fixed wait as at the invite list, so an explanation that would open late is
				// still caught.
				game.RunUntil(() => false, 60);
				Assert.Null(UserInput.Find("View_SecretaryExplain"));
			}
		}
		#endregion
	}
}
