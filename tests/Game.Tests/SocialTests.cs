// J37-J43: the social part: user page, message board, friends, invites, SNS, secretary wishes and first-time explanations.
using System;
using System.Linq;
using PELDETRO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	public class SocialTests
	{
		readonly ITestOutputHelper m_out;
		public SocialTests(ITestOutputHelper o) { m_out = o; }

		static T Find<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

		/// <summary>Dock button (DidTapEtc, DidTapMission) -> its sub-menu -> the entry of a mode (View_DockSubMenu lists the prefab's entries).</summary>
		static void OpenFromDock(View_ListItem_DockSubMenu.Mode mode)
		{
			var field = typeof(View_ListItem_DockSubMenu).GetField("m_mode", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			Func<View_ListItem_DockSubMenu> entry = () => UnityEngine.Object.FindObjectsOfType(typeof(View_ListItem_DockSubMenu)).Cast<View_ListItem_DockSubMenu>()
				.FirstOrDefault(i => (View_ListItem_DockSubMenu.Mode)field.GetValue(i) == mode);
			Dock.SharedInstance.SendMessage(mode == View_ListItem_DockSubMenu.Mode.SecretaryWish ? "DidTapMission" : "DidTapEtc");
			Assert.True(EngineLoop.RunUntil(() => entry() != null, 300), "dock entry " + mode);
			entry().SendMessage("DidTap");
		}

		/// <summary>Opens the user page's slide menu and taps one of its buttons.</summary>
		static void TapUserPageMenu(string handler)
		{
			var menu = Find<UserPageSController>().ViewMenu;
			menu.DidTapOpenClose();
			EngineLoop.RunFrames(30);
			menu.SendMessage(handler);
		}

		GameHost LoginAndOpen(View_ListItem_DockSubMenu.Mode mode, Action<GameHost> before = null)
		{
			var game = new GameHost();
			game.Server.Log = l => m_out.WriteLine("server: " + l);
			before?.Invoke(game);
			game.LoginToMyPage();
			OpenFromDock(mode);
			return game;
		}

		[Fact]
		public void UserPageShowsTheProfileAlbumAndCollectionAndKeepsAnEditedComment()
		{
			using (var game = LoginAndOpen(View_ListItem_DockSubMenu.Mode.UserPage))
			{
				Assert.True(game.RunUntil(() => Find<Screen_UserPageProfile>() != null && game.Screen.Contains("Card_Large")), game.Screen);
				Assert.Contains("PGM_OwnerName: オーナー", game.Screen);
				Assert.Contains("PGM_Friends: 2/30", game.Screen);
				Assert.Contains("PGM_Message: よろしく", game.Screen);

				Find<Screen_UserPageProfile>().SendMessage("DidTapEditComment");
				Assert.True(game.RunUntil(() => Find<Dialog_CommentInput>() != null));
				var dialog = Find<Dialog_CommentInput>();
				dialog.MessageInput.text = "優勝めざします";
				dialog.SendMessage("DidTapOk");     // the input check, then the confirmation
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_WindowTitle: この内容で登録しますか？")), game.Screen);
				dialog.SendMessage("DidTapOk");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Message: 優勝めざします")), game.Screen);
				Assert.Equal("優勝めざします", game.Server.World.Player.SelfIntroduction);

				TapUserPageMenu("DidTapAlbum");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Count: ")), game.Screen);
				TapUserPageMenu("DidTapCollection");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Data10: 1回") && game.Screen.Contains("PGM_Data1: 1")), game.Screen);     // the seed: one league first place
			}
		}

		[Fact]
		public void WritingOnAFriendsBoardShowsTheMessageThereAndGivesACheerPoint()
		{
			using (var game = LoginAndOpen(View_ListItem_DockSubMenu.Mode.UserPage))
			{
				Assert.True(game.RunUntil(() => Find<UserPageSController>()?.ViewMenu != null));
				TapUserPageMenu("DidTapMessageBoard");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Text_Message: こんにちは！")), game.Screen);
				Find<ListItem_MessageBoard>().SendMessage("DidTapJump");     // to the writer's (友達A's) board
				Assert.True(game.RunUntil(() => Find<Screen_MessageBoardOther>() != null && game.Screen.Contains("PGM_Text_Message: よろしく")), game.Screen);

				Find<Screen_MessageBoardOther>().SendMessage("DidTapComment");
				Assert.True(game.RunUntil(() => Find<Dialog_SendMsg_Input>() != null));
				var input = Find<Dialog_SendMsg_Input>();
				input.MessageInput.text = "また対戦しましょう";
				input.SendMessage("DidTapSend");     // the input check
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_SendButton: 送信する")), game.Screen);
				input.SendMessage("DidTapSend");
				Assert.True(game.RunUntil(() => Find<Dialog_SendMsg_Result>() != null), game.Screen);
				m_out.WriteLine(game.Screen);
				Assert.Contains("PGM_CPAfter: 6", game.Screen);
				Find<Dialog_SendMsg_Result>().SendMessage("DidTap");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_Text_Message: また対戦しましょう")), game.Screen);
				Assert.Contains(game.Server.World.Messages, m => m.BoardPlayerId == 100002 && m.Message == "また対戦しましょう");
			}
		}

		/// <summary>Opens the friend screens' slide menu and taps one of its buttons.</summary>
		static void TapFriendMenu(string handler)
		{
			var menu = Find<FriendListSController>().ViewMenu;
			menu.DidTapOpenClose();
			EngineLoop.RunFrames(30);
			menu.SendMessage(handler);
		}

		/// <summary>Taps a button of a friend list item, then OK on the confirmation.</summary>
		void TapAndConfirm(GameHost game, ListItem_FriendList item, string handler)
		{
			item.SendMessage(handler);
			Assert.True(game.RunUntil(() => Find<Dialog_FriendList_ApplyCheck>() != null));
			Find<Dialog_FriendList_ApplyCheck>().SendMessage("DidTapOk");
		}

		[Fact]
		public void FriendsAcceptARequestAndApplyToAPlayerFoundByItsSearchId()
		{
			using (var game = LoginAndOpen(View_ListItem_DockSubMenu.Mode.Friend))
			{
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_OwnerName: 友達B")), game.Screen);
				Assert.Contains("PGM_FriendNum: 2/30", game.Screen);

				TapFriendMenu("DidTapReceiveRequest");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_OwnerName: 申請者C")), game.Screen);
				TapAndConfirm(game, Find<ListItem_FriendList>(), "DidTapOkRequest");
				Assert.True(game.RunUntil(() => game.Server.World.Friends.Single(f => f.PlayerId == 100004).State == 3));
				TapFriendMenu("DidTapFriendList");
				Assert.True(game.RunUntil(() => Find<Screen_FriendList>() != null && game.Screen.Contains("PGM_OwnerName: 申請者C")), game.Screen);

				TapFriendMenu("DidTapSearch");
				Assert.True(game.RunUntil(() => Find<Screen_FriendListSearchUser>() != null));
				var search = Find<Screen_FriendListSearchUser>();
				search.SearchInput.text = PELDETRO.Net.RocPlayerSync.PlayerIDToSearchID(100005).ToString("D10");
				search.SendMessage("DidTapSearch");
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_OwnerName: ライバルD")), game.Screen);
				TapAndConfirm(game, Find<ListItem_FriendList>(), "DidTapSendRequest");
				Assert.True(game.RunUntil(() => game.Server.World.Friends.Any(f => f.PlayerId == 100005 && f.State == 1)));
				TapFriendMenu("DidTapSendRequest");
				Assert.True(game.RunUntil(() => Find<Screen_FriendListRequest>() != null && game.Screen.Contains("PGM_OwnerName: ライバルD")), game.Screen);
			}
		}

		[Fact]
		public void InviteRegistersTheInviterFoundByItsIdAndShowsItThen()
		{
			using (var game = new GameHost())
			{
				game.Server.Log = l => m_out.WriteLine("server: " + l);
				game.LoginToMyPage();
				YTSScreenNavigator.SharedInstance.GoToSceneInvite(b => { });     // as the my page banner of the invite campaign does
				Assert.True(game.RunUntil(() => Find<ListItem_InviteMenu2>() != null), game.Screen);
				Assert.Contains("PGM_OwnSearchID: 00016-00019", game.Screen);
				Assert.Contains("PGM_OwnerName: 友達B", game.Screen);     // the player this one invited

				var form = Find<ListItem_InviteMenu2>();
				form.m_input.text = PELDETRO.Net.RocPlayerSync.PlayerIDToSearchID(100002).ToString("D10");
				form.DidTapSendButton();
				Assert.True(game.RunUntil(() => Find<View_DialogClose>() != null), game.Screen);
				Find<View_DialogClose>().SendMessage("DidTap");
				Assert.True(game.RunUntil(() => Find<ListItem_InviteMenu2>() == null && game.Screen.Contains("Listitem_InviteMenu4") && game.Screen.Contains("PGM_OwnerName: 友達A")), game.Screen);
				Assert.Equal(100002, game.Server.World.Events.InvitedBy);
			}
		}

		[Fact]
		public void SnsShowsTheSignInPrizeAndATapWithoutSigningInGivesNone()
		{
			using (var game = LoginAndOpen(View_ListItem_DockSubMenu.Mode.SNS, g => g.Server.World.Player.SnsFlag = 1))
			{
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_TwiMsg: サインインしてプレゼントをもらおう")), game.Screen);
				Assert.Contains("PGM_Tw_Present: サインインで スタミナドリンク x 1", game.Screen);
				Find<Screen_SNS_Top>().SendMessage("DidTapTW");     // the sign-in service stand-in answers: not signed in
				game.RunUntil(() => false, 60);
				Assert.Contains("PGM_TwiMsg: サインインしてプレゼントをもらおう", game.Screen);
				Assert.Empty(game.Server.World.Events.SnsPrize);
				Assert.Null(Find<View_DialogClose>());
			}
		}

		[Fact]
		public void SecretaryWishRewardOfAnAchievedQuestGoesToThePresentBoxOnce()
		{
			// the first quest's condition met (one mission played, as quest_update_condition_count counts it)
			using (var game = LoginAndOpen(View_ListItem_DockSubMenu.Mode.SecretaryWish, g => g.Server.World.Quests[0].ConditionCount = 1))
			{
				Assert.True(game.RunUntil(() => game.Screen.Contains("PGM_QuestTitle: ミッションを1回遊ぶ")), game.Screen);
				var item = UnityEngine.Object.FindObjectsOfType(typeof(View_Listitem_SecretaryWishNormal)).Cast<View_Listitem_SecretaryWishNormal>().First(i => i.gameObject.activeInHierarchy && i.Buttons["PrizeButton"].gameObject.activeSelf);
				int presents = game.Server.World.Presents.Count;
				item.SendMessage("DidTapReceiveReward");
				Assert.True(game.RunUntil(() => Find<View_Dialog_SecretaryWishPrize>() != null), game.Screen);
				Assert.Equal(presents + 1, game.Server.World.Presents.Count);
				Assert.Equal(1, game.Server.World.Quests[0].Received);
			}
		}

		#region J43 first-time feature explanations
		[Fact]
		public void AFeaturesFirstOpeningShowsItsExplanationPagesAndReadingThemMarksOnlyItAsRead()
		{
			ulong presentBox = FirstDescriptType.PresentBox.GetFlag(), itemList = FirstDescriptType.ItemList.GetFlag();
			using (var game = LoginAndOpen(View_ListItem_DockSubMenu.Mode.PresentBox, g => g.Server.World.Player.SecretaryDescriptionReadFlg = 0xFFFFFFFFUL & ~(presentBox | itemList)))
			{
				// the explanation's pages, each with the texture of its downloaded bundle, then the close button
				Func<View_SecretaryExplain> view = () => Find<View_SecretaryExplain>();
				Assert.True(game.RunUntil(() => view() != null && view().List.Items.Count > 0 && view().Buttons["CloseButton"].gameObject.activeSelf), game.Screen);
				var pages = view().GetComponentsInChildren<UITexture>();
				Assert.NotEmpty(pages);
				Assert.All(pages, t => Assert.IsType<Texture2D>(t.mainTexture));
				Assert.NotNull(Find<PresentBoxSController>());
				view().SendMessage("DidTapEnd");
				Assert.True(game.RunUntil(() => Find<SecretaryExplainSController>() == null), game.Screen);
				Assert.Equal(0xFFFFFFFFUL & ~itemList, game.Server.World.Player.SecretaryDescriptionReadFlg);
			}
		}
		#endregion
	}
}
