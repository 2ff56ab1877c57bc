// J14-J18: card sell, card mix, skill mix, item list & use, present box.
using System;
using System.Linq;
using PELDETRO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class CardItemTests
	{
		/// <summary>Opens a dock tab's sub-menu (DidTapPlayer, DidTapEtc) and taps its entry that reads label.</summary>
		static void TapDock(GameHost game, string tab, string label)
		{
			Dock.SharedInstance.SendMessage(tab);
			View_ListItem_DockSubMenu Entry() => UnityEngine.Object.FindObjectsOfType(typeof(View_ListItem_DockSubMenu)).Cast<View_ListItem_DockSubMenu>()
				.FirstOrDefault(e => e.GetComponentsInChildren<UILabel>().Any(l => l.text == label));
			Assert.True(game.RunUntil(() => Entry() != null), "dock entry " + label + "\n" + game.Screen);
			Entry().SendMessage("DidTap");
		}

		static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType(typeof(T)) as T;

		/// <summary>The screen T once its card list is up.</summary>
		static T Listed<T>() where T : Component
		{
			var screen = Find<T>();
			return screen != null && screen.GetComponentInChildren<View_ListItem_Player_Base>() != null ? screen : null;
		}

		/// <summary>Taps the list item of the card with that index on a screen (NGUI sends OnClick to the tapped object),
		/// turning the list's pages (10 a page) until it shows.</summary>
		static void TapCard(GameHost game, Component screen, int index)
		{
			View_ListItem_Player_Base Item() => screen.GetComponentsInChildren<View_ListItem_Player_Base>()
				.FirstOrDefault(i => i.Player != null && i.Player.Index == index);
			for (int page = 0; !game.RunUntil(() => Item() != null, 30) && Find<View_ListItem_PageSkip>() != null && page < 5; page++)
				Find<View_ListItem_PageSkip>().SendMessage("DidTapNext");
			Assert.True(Item() != null, "card " + index + " not listed");
			Item().gameObject.SendMessage("OnClick");
		}

		/// <summary>Taps an effect screen (DidTap: the first tap skips its animation, the next closes it) until it is gone.</summary>
		static void TapAway<T>(GameHost game) where T : Component
		{
			for (int i = 0; i < 5 && Find<T>() != null; i++)
			{
				Find<T>().SendMessage("DidTap");
				game.RunUntil(() => Find<T>() == null, 30);
			}
		}

		static string Label(Component view, string name) =>
			view.GetComponentsInChildren<UILabel>(true).FirstOrDefault(l => l.gameObject.name == name)?.text;

		[Fact]
		public void SellingACardPaysItsPriceAndTakesItFromTheTeam()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDock(game, "DidTapPlayer", "売却");
				Assert.True(game.RunUntil(() => Listed<Screen_CardSellSelectCard>() != null), game.Screen);
				TapCard(game, Find<Screen_CardSellSelectCard>(), 13);
				Find<Screen_CardSellSelectCard>().SendMessage("DidTapSell");
				Assert.True(game.RunUntil(() => Find<Screen_CardSellConfirm>() != null));
				Assert.Equal("110YP", Label(Find<Screen_CardSellConfirm>(), "PGM_Price"));
				Find<Screen_CardSellConfirm>().SendMessage("DidTapSell");
				Assert.True(game.RunUntil(() => Find<Dialog_CardSellFinish>() != null));
				Assert.Equal("5110YP", Label(Find<Dialog_CardSellFinish>(), "PGM_YP_After"));
				Assert.Null(game.Server.World.Card(13));
				Assert.DoesNotContain(YTSApp.SharedInstance.MyUser.CardList.List, c => c.Index == 13);
			}
		}

		/// <summary>Card mix from my page: base card 4, material card 13, up to the confirmation.</summary>
		static void MixToConfirm(GameHost game)
		{
			game.LoginToMyPage();
			TapDock(game, "DidTapPlayer", "合成");
			Assert.True(game.RunUntil(() => Listed<Screen_CardMixSelectBase>() != null), game.Screen);
			TapCard(game, Find<Screen_CardMixSelectBase>(), 4);
			Assert.True(game.RunUntil(() => Listed<Screen_CardMixSelectSubNormal>() != null), game.Screen);
			TapCard(game, Find<Screen_CardMixSelectSubNormal>(), 13);
			Find<Screen_CardMixSelectSubNormal>().SendMessage("DidTapMix");
			Assert.True(game.RunUntil(() => Find<Screen_CardMixConfirmCards>() != null));
		}

		[Fact]
		public void MixingAMaterialCardLevelsTheBaseCardUp()
		{
			using (var game = new GameHost())
			{
				MixToConfirm(game);
				Assert.Equal("10", Label(Find<Screen_CardMixConfirmCards>(), "PGM_Data1"));
				Find<Screen_CardMixConfirmCards>().SendMessage("DidTapMix");
				Assert.True(game.RunUntil(() => Find<Screen_MixEffectResultCardMixNormal>() != null && game.Screen.Contains("Level: 2")), game.Screen);
				TapAway<Screen_MixEffectResultCardMixNormal>(game);
				Assert.True(game.RunUntil(() => Find<Screen_CardMixResult>() != null), game.Screen);
				Assert.Equal("2", Label(Find<Screen_CardMixResult>(), "PGM_Level_B"));
				Assert.Null(game.Server.World.Card(13));
				Assert.Equal(4990, game.Server.World.Player.Yp);
			}
		}

		[Fact]
		public void UsingAStaminaDrinkFillsTheActionPoints()
		{
			using (var game = new GameHost())
			{
				game.Server.World.Player.ActionPoint = 2;
				game.LoginToMyPage();
				TapDock(game, "DidTapEtc", "アイテム");
				Component Drink() => UnityEngine.Object.FindObjectsOfType(typeof(View_ListItem_ItemUse)).Cast<Component>()
					.FirstOrDefault(v => Label(v, "PGM_nameText") == "スタミナドリンク");
				Assert.True(game.RunUntil(() => Drink() != null), game.Screen);
				Drink().SendMessage("DidTapUse");
				Assert.True(game.RunUntil(() => Find<Screen_ItemUse>() != null));
				Find<Screen_ItemUse>().SendMessage("DidTapUse");
				Assert.True(game.RunUntil(() => Find<Dialog_ItemUseResult>() != null), game.Screen);
				Assert.Equal("10", Label(Find<Dialog_ItemUseResult>(), "PGM_EffectAfter"));
				Assert.Equal(2, game.Server.World.Item(10).Count);
				Assert.Equal(10, game.Server.World.Player.ActionPoint);
			}
		}

		[Fact]
		public void ReceivingACardPresentAddsTheCardAndTakesThePresentOut()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDock(game, "DidTapEtc", "プレゼントボックス");
				int presents = game.Server.World.Presents.Count;
				// the card present in the box's list (the received one shows again as the receipt, above the list)
				Component Present() => UnityEngine.Object.FindObjectsOfType(typeof(View_ListItem_Present)).Cast<Component>()
					.FirstOrDefault(v => !v.name.StartsWith("ListItem_PresentReceipt") && Label(v, "PGM_TitleText") == "ログインボーナス");
				Assert.True(game.RunUntil(() => Present() != null), game.Screen);
				Present().SendMessage("DidTapReceipt");
				Assert.True(game.RunUntil(() => Present() == null && game.Screen.Contains("ListItem_PresentReceipt")), game.Screen);
				Assert.Contains("PGM_ListMaxNum: " + (presents - 1), game.Screen);
				Assert.Equal(presents - 1, game.Server.World.Presents.Count);
				int added = game.Server.World.Cards.Max(c => c.Index);
				Assert.Contains(YTSApp.SharedInstance.MyUser.CardList.List, c => c.Index == added && c.ID == 10010005);
			}
		}

		[Fact]
		public void MixTheServerRefusesForLackOfYpEndsInTheErrorDialogAndKeepsTheMaterial()
		{
			using (var game = new GameHost())
			{
				MixToConfirm(game);
				game.Server.World.Player.Yp = 5;
				Find<Screen_CardMixConfirmCards>().SendMessage("DidTapMix");
				Assert.True(game.RunUntil(() => GameObject.Find("Dialog_SystemError(Clone)") != null), game.Screen);
				Assert.NotNull(game.Server.World.Card(13));
				Assert.Contains(YTSApp.SharedInstance.MyUser.CardList.List, c => c.Index == 13);
				Assert.Null(Find<Screen_MixEffectResultCardMixNormal>());
			}
		}

		/// <summary>Taps the list entry (a skill slot, a skill) of a screen whose label shows that text.</summary>
		static void TapEntry<T>(GameHost game, string text) where T : Component
		{
			Component Entry() => Find<T>()?.GetComponentsInChildren<ListItem_SkillSlot>().FirstOrDefault(v => v.GetComponentsInChildren<UILabel>().Any(l => l.text == text));
			Assert.True(game.RunUntil(() => Entry() != null), game.Screen);
			Entry().SendMessage("DidTap");
		}

		[Fact]
		public void GrantingASkillMovesItFromTheMaterialCardToTheBaseCard()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				TapDock(game, "DidTapPlayer", "スキル付与");
				Assert.True(game.RunUntil(() => Listed<Screen_SkillMixSelectBase>() != null), game.Screen);
				TapCard(game, Find<Screen_SkillMixSelectBase>(), 4);
				// the first (empty) slot, then the skill to grant, then the card that gives it
				Assert.True(game.RunUntil(() => Find<Screen_SkillMixSelectSlot>()?.GetComponentInChildren<ListItem_SkillSlot>() != null), game.Screen);
				Find<Screen_SkillMixSelectSlot>().GetComponentInChildren<ListItem_SkillSlot>().SendMessage("DidTap");
				TapEntry<Screen_SkillMixSelectSkill>(game, "速球");
				Assert.True(game.RunUntil(() => Listed<Screen_SkillMixSelectSub>() != null), game.Screen);
				TapCard(game, Find<Screen_SkillMixSelectSub>(), 14);
				Assert.True(game.RunUntil(() => Find<Screen_SkillMixConfirm>() != null), game.Screen);
				Find<Screen_SkillMixConfirm>().SendMessage("DidTapOk");
				Assert.True(game.RunUntil(() => Find<Dialog_SkillMixCheck>() != null), game.Screen);
				Find<Dialog_SkillMixCheck>().SendMessage("DidTapOk");
				for (int i = 0; i < 10 && !game.RunUntil(() => Find<Screen_SkillMixResultGrant>() != null, 100); i++)
					foreach (var effect in UnityEngine.Object.FindObjectsOfType(typeof(MCView)).Cast<Component>().Where(v => v.GetType().Name.StartsWith("Screen_MixEffectResult")))
						effect.SendMessage("DidTap");
				Assert.True(Find<Screen_SkillMixResultGrant>() != null, game.Screen);
				Assert.Contains(game.Server.World.Card(4).Skills, k => k.Id == 2 && k.Index == 0);
				Assert.Null(game.Server.World.Card(14));
				Assert.Contains(YTSApp.SharedInstance.MyUser.CardList.List.First(c => c.Index == 4).SkillList.List, k => k.ID == 2);
			}
		}

		[Fact]
		public void SkillUpWithAMaterialCardOfTheSameSkillRaisesItsLevel()
		{
			string seed = GameHost.CopySeed();
			string file = System.IO.Path.Combine(seed, "world.json");
			var world = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(file));
			world["cards"][14]["skills"] = System.Text.Json.Nodes.JsonNode.Parse("[{\"id\": 1, \"level\": 1, \"index\": 0}]");	// card 15 has card 1's skill
			System.IO.File.WriteAllText(file, world.ToJsonString());
			using (var game = new GameHost(seed))
			{
				game.LoginToMyPage();
				TapDock(game, "DidTapPlayer", "スキル強化");
				Assert.True(game.RunUntil(() => Listed<Screen_SkillMixSelectBase>() != null), game.Screen);
				TapCard(game, Find<Screen_SkillMixSelectBase>(), 1);
				// the switch to material players, then card 1's skill, then the card of the same skill
				Assert.True(game.RunUntil(() => Find<Screen_SkillMixSelectSlotUp>()?.GetComponentInChildren<ListItem_SkillSlot>() != null), game.Screen);
				if (!Screen_SkillMixSelectSlotUp.IsSwitchPlayer)
					Find<Screen_SkillMixSelectSlotUp>().SubSwitch.SendMessage("OnClick");
				TapEntry<Screen_SkillMixSelectSlotUp>(game, "ど根性");
				Assert.True(game.RunUntil(() => Listed<Screen_SkillMixSelectSub>() != null), game.Screen);
				TapCard(game, Find<Screen_SkillMixSelectSub>(), 15);
				Assert.True(game.RunUntil(() => Find<Screen_SkillMixConfirm>() != null), game.Screen);
				Find<Screen_SkillMixConfirm>().SendMessage("DidTapOk");
				Assert.True(game.RunUntil(() => Find<Dialog_SkillMixCheck>() != null), game.Screen);
				Find<Dialog_SkillMixCheck>().SendMessage("DidTapOk");
				for (int i = 0; i < 10 && !game.RunUntil(() => Find<Screen_SkillMixResultUp>() != null, 100); i++)
					foreach (var effect in UnityEngine.Object.FindObjectsOfType(typeof(MCView)).Cast<Component>().Where(v => v.GetType().Name.StartsWith("Screen_MixEffectResult")))
						effect.SendMessage("DidTap");
				Assert.True(Find<Screen_SkillMixResultUp>() != null, game.Screen);
				Assert.Equal(2, game.Server.World.Card(1).Skills.Single(k => k.Id == 1).Level);
				Assert.Null(game.Server.World.Card(15));
				Assert.Equal(2, YTSApp.SharedInstance.MyUser.CardList.List.First(c => c.Index == 1).SkillList.GetSkillById(1).Level);
			}
		}

		[Fact]
		public void SkillExpandListsOnlyBurstCardsAndOpensTheirFourthSlotForTheFrameItem()
		{
			string seed = GameHost.CopySeed();
			string file = System.IO.Path.Combine(seed, "world.json");
			var world = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(file));
			world["cards"][1]["ab_exp_count"] = 1;	// card 2 has had its ability explosion
			System.IO.File.WriteAllText(file, world.ToJsonString());
			using (var game = new GameHost(seed))
			{
				game.LoginToMyPage();
				TapDock(game, "DidTapPlayer", "スキル枠拡張");
				int[] Shown() => Find<Screen_SkillMixSelectBase>()?.GetComponentsInChildren<View_ListItem_Player_Base>()
					.Where(i => i.Player != null).Select(i => i.Player.Index).ToArray() ?? new int[0];
				Assert.True(game.RunUntil(() => Shown().Length > 0), game.Screen);
				Assert.Equal(new[] { 2 }, Shown());
				TapCard(game, Find<Screen_SkillMixSelectBase>(), 2);
				Assert.True(game.RunUntil(() => Find<Screen_SkillExpandConfirm>() != null), game.Screen);
				Find<Screen_SkillExpandConfirm>().SendMessage("DidTapUse");
				for (int i = 0; i < 10 && !game.RunUntil(() => Find<Screen_SkillExpandResult>() != null, 100); i++)
					foreach (var effect in UnityEngine.Object.FindObjectsOfType(typeof(MCView)).Cast<Component>().Where(v => v.GetType().Name.StartsWith("Screen_MixEffectResult")))
						effect.SendMessage("DidTap");
				Assert.True(Find<Screen_SkillExpandResult>() != null, game.Screen);
				Assert.Equal("4", Label(Find<Screen_SkillExpandResult>(), "PGM_SkillFrame_After"));
				Assert.Equal(1, game.Server.World.Card(2).SkillReleaseCount);
				Assert.Equal(0, game.Server.World.Item(23)?.Count ?? 0);
			}
		}
	}
}
