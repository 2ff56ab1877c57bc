// The shop, the YC purchase (billing stand-in unpaid unless the test says otherwise), the gachas (special scout,
// gacha top, box, step-up, lineup) and the secret scout.
extern alias GS;
using System.Linq;
using System.Text.RegularExpressions;
using GS::GameServer;
using PELDETRO;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	/// <summary>
	/// Every test builds its own GameHost in a using block, logs in, and then drives the UI by
	/// sending handler names to scene objects. It checks two things: the text dump in game.Screen
	/// and the server's World. Nothing carries over between tests except what the IABPlugin test
	/// setters hold, which is why the purchase tests reset it first.
	/// </summary>
	public class ShopGachaTests
	{
		/// <summary>
		/// xUnit's per-test output. Wait writes the current screen dump here just before it fails,
		/// so a timed-out wait leaves the last screen in the test log.
		/// </summary>
		readonly ITestOutputHelper m_out;
		public ShopGachaTests(ITestOutputHelper o) { m_out = o; }

		/// <summary>
		/// Sends the handler straight to the object with that exact scene name. It does not check
		/// that the button is shown or takes taps. GameObject.Find returns null for a missing name,
		/// so a wrong or early call throws a NullReferenceException rather than failing an
		/// assertion. Call it only after WaitFor or Wait has proved the object is there.
		/// </summary>
		static void Tap(string name, string handler) => GameObject.Find(name).SendMessage(handler);
		/// <summary>
		/// Returns the first active object of type T, or null when there is none. Many waits poll
		/// this until it turns non-null or null.
		/// </summary>
		static T Find<T>() where T : Component => (T)Object.FindObjectOfType(typeof(T));

		/// <summary>
		/// Every wait in the file funnels through here. RunUntil steps the game until cond holds or
		/// until RunUntil's own limit runs out. When it returns false, the screen is dumped and the
		/// test fails with what as its message.
		/// </summary>
		void Wait(GameHost game, System.Func<bool> cond, string what)
		{
			if (!game.RunUntil(cond)) { m_out.WriteLine(game.Screen); Assert.Fail(what); }
		}

		/// <summary>
		/// Passes as soon as an object with that name exists, even if it cannot yet take a tap.
		/// TapWhenShown is the stricter check.
		/// </summary>
		void WaitFor(GameHost game, string name) => Wait(game, () => GameObject.Find(name) != null, name);

		/// <summary>Waits until the screen shows what spec names (a button that takes taps), then taps it as the user does.</summary>
		void TapWhenShown(GameHost game, string spec, string method)
		{
			// Both must hold: UserInput.Find resolves the spec, and UICamera.ColliderOn reports
			// the object's collider as on. Specs in this file come as a plain name, a name with a
			// bracketed label, a name with '#' and a number, or a slash path; how each resolves is
			// up to UserInput.Find.
			Wait(game, () => UserInput.Find(spec) is GameObject go && UICamera.ColliderOn(go), spec);
			// The tap goes through game.Tap with the same spec only after the wait, so it never
			// lands on a button that has not appeared yet.
			game.Tap(spec, method);
		}

		/// <summary>After the app started again: from the title to my page (the provisional-play notice when it comes).</summary>
		void LoginAgain(GameHost game)
		{
			// The title must exist before its start handler is sent, because Tap throws on a
			// missing object.
			WaitFor(game, "Screen_Title");
			Tap("Screen_Title", "DidTapStart");
			// HashSet.Add returns false for an object already answered, so a dialog that stays in
			// the scene for several steps gets its handler only once.
			var tapped = new System.Collections.Generic.HashSet<GameObject>();
			// Steps the engine one frame at a time, for at most 3000 steps, and stops early once
			// the navigator reports my page. Either dialog may or may not come, so both are looked
			// for on every step. If the limit is reached, the Wait that follows fails with the
			// screen dump.
			for (int i = 0; i < 3000 && YTSScreenNavigator.SharedInstance.NowScene != YTSScene.Mypage; i++)
			{
				EngineLoop.Step();
				// Each pair is a dialog's clone name and the handler that accepts it.
				foreach (var (dialog, ok) in new[] { ("Dialog_LoginAgreement(Clone)", "DidTapNext"), ("Dialog_ProvisionalPlay(Clone)", "DidTapPlay") })
				{
					var go = GameObject.Find(dialog);
					if (go != null && tapped.Add(go)) go.SendMessage(ok);
				}
			}
			Wait(game, () => YTSScreenNavigator.SharedInstance.NowScene == YTSScene.Mypage, "my page");
		}

		void OpenShop(GameHost game)
		{
			// The Dock's fifth button opens the shop. The wait needs both a product name on screen
			// and the shop HUD, because OpenStore taps that HUD next.
			Dock.SharedInstance.SendMessage("DidTapButton5");
			Wait(game, () => game.Screen.Contains("PGM_NameText: スタミナドリンク") && GameObject.Find("View_Shop_HUD(Clone)") != null, "shop");
		}

		/// <summary>Buy YC on the shop's HUD: the age check when asked, then the store's product list.</summary>
		void OpenStore(GameHost game, string ageAnswer = "DidTapAdult")
		{
			// The age check only appears while the age has not been answered; the second purchase
			// in the YC test goes straight to the store. So the wait accepts either the dialog or
			// the product list.
			Tap("View_Shop_HUD(Clone)", "DidTapBuyYC");
			Wait(game, () => GameObject.Find("Dialog_AgeCheck(Clone)") != null || Find<View_ProductScrollList>() != null, "age check or store");
			// Answering the dialog leads on to the store. Callers then wait with WaitForProducts.
			if (GameObject.Find("Dialog_AgeCheck(Clone)") != null) Tap("Dialog_AgeCheck(Clone)", ageAnswer);
		}

		/// <summary>
		/// The product list object alone does not show that its products are filled in, so a
		/// product title on screen is required as well.
		/// </summary>
		void WaitForProducts(GameHost game) => Wait(game, () => Find<View_ProductScrollList>() != null && game.Screen.Contains("title: yc100"), "products");

		#region shop
		/// <summary>
		/// Worked numbers: 3000 YC at the start. The drink costs 100, leaving 2900, with 4 of its 5
		/// a day left and 4 held. The ticket costs 300, leaving 2600. The medals start at 10; the
		/// coach takes 5 each, so two buys leave 0 and the third is refused.
		/// </summary>
		[Fact]
		public void ShopBuysTwoItemsForYcAndTwoForMedalsThenAThirdLacksTheMedals()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				OpenShop(game);
				Assert.Contains("PGM_YC: 3,000", game.Screen);
				Assert.Contains("PGM_Medal: 10", game.Screen);
				Assert.Contains("PGM_Description: 体力を全回復する", game.Screen);   // the item's text of the master
				TapWhenShown(game, "YCShopListPrefab[スタミナドリンク]", "DidTapBuy");   // 100 YC, 5 a day, 3 owned
				TapWhenShown(game, "Dialog_ShopCheck", "DidTapYes");
				// All three figures must change together; any one of them alone could match an old
				// screen.
				Wait(game, () => game.Screen.Contains("PGM_Price_After: 2900YC") && game.Screen.Contains("PGM_ItemLeft: 4") && game.Screen.Contains("PGM_HaveNum: 4"), "bought");
				TapWhenShown(game, "Dialog_ShopResult", "DidTapClose");
				TapWhenShown(game, "YCShopListPrefab[プラチナチケット]", "DidTapBuy");   // 300 YC, once a day
				Wait(game, () => game.Screen.Contains("PGM_TotalPrice: 300YC"), "the ticket's price");
				TapWhenShown(game, "Dialog_ShopCheck", "DidTapYes");
				// The ticket sells once a day, so one purchase turns its button label to sold out.
				Wait(game, () => game.Screen.Contains("PGM_YC: 2,600") && game.Screen.Contains("PGM_BuyButtonLabel: 本日分売り切れ"), "bought, sold out for today");
				// The server's counts agree with the screen: 4 drinks held.
				Assert.Equal(4, game.Server.World.Item(10).Count);
				Assert.Equal(2, game.Server.World.Item(100).Count);
				Assert.Equal(2, game.Server.World.Player.PlatinumTicketCount);   // what a platinum scout takes

				TapWhenShown(game, "Dialog_ShopResult", "DidTapClose");
				TapWhenShown(game, "Screen_Shop", "DidTapMedalShop");
				Wait(game, () => game.Screen.Contains("PGM_LabelTitle: メダル交換"), "the medal shop's title");
				// bought = 1 expects 5 medals and 6 held; bought = 2 expects 0 medals and 7 held.
				for (int bought = 1; bought <= 2; bought++)   // the coach: 5 medals, 3 a day, 5 owned
				{
					TapWhenShown(game, "MedalShopListPrefab[コーチ]", "DidTapBuy");
					TapWhenShown(game, "Dialog_ShopCheck", "DidTapYes");
					// The trailing "\n" ends the medal value, so a longer number that starts with
					// the same digits does not match.
					Wait(game, () => game.Screen.Contains("PGM_Medal: " + (10 - 5 * bought) + "\n") && game.Screen.Contains("PGM_HaveNum: " + (5 + bought)), "bought for medals");
					TapWhenShown(game, "Dialog_ShopResult", "DidTapClose");
				}
				// The third buy is refused before any confirmation, which the null from
				// UserInput.Find checks.
				TapWhenShown(game, "MedalShopListPrefab[コーチ]", "DidTapBuy");
				Wait(game, () => game.Screen.Contains("メダルが足りません。"), "refused: no medals left");
				Assert.Null(UserInput.Find("Dialog_ShopCheck"));
				// Five held at the start plus the two bought.
				Assert.Equal(7, game.Server.World.Item(20).Count);
				Assert.Equal(0, game.Server.World.Item(5).Count);
				// The medal purchases left the YC at the 2600 from the first half.
				Assert.Equal(2600, game.Server.World.Player.Yc);
			}
		}
		#endregion

		#region purchase of YC
		[Fact]
		public void BuyingYcIsCancelledUnlessTheStorePaysThenTheYcIsAdded()
		{
			using (var game = new GameHost())
			{
				// Clears the plugin's test settings. The first purchase below relies on the
				// default result after this reset.
				IABPlugin.ResetForTest();
				game.LoginToMyPage();
				OpenShop(game);
				OpenStore(game);
				WaitForProducts(game);
				Find<View_ProductScrollList>().SendMessage("DidTapPurchase");   // the store stand-in answers unpaid
				WaitFor(game, "Dialog_PurchaseResult");
				Assert.Contains("購入をキャンセルしました。", game.Screen);
				Tap("Dialog_PurchaseResult", "DidTapClose");
				// Closing the cancel result also closes the store. Neither the server nor the HUD
				// gained any YC.
				Wait(game, () => Find<View_ProductScrollList>() == null, "store closed");
				Assert.Equal(3000, game.Server.World.Player.Yc);
				Assert.Contains("PGM_YC: 3,000", game.Screen);

				OpenStore(game);   // the age was answered: straight to the store
				WaitForProducts(game);
				// Only the next purchase is set to pay.
				IABPlugin.SetNextPurchaseResultForTest(true);
				Find<View_ProductScrollList>().SendMessage("DidTapPurchase");
				WaitFor(game, "Dialog_PurchaseSuccess");
				// 3000 + 100 for the product bought.
				Assert.Equal(3100, game.Server.World.Player.Yc);
				Wait(game, () => game.Screen.Contains("PGM_YC: 3,100"), "YC on the HUD");
				// the config's YC check: the 100 bought are paid YC, the rest free
				Tap("Dialog_PurchaseSuccess", "DidTapClose");
				// From the dock's other menu into the settings, whose YC check splits the balance
				// by kind.
				TapWhenShown(game, "Dock(Clone)", "DidTapEtc");
				TapWhenShown(game, "ListItemPrefab[設定]", "DidTap");
				TapWhenShown(game, "Screen_Config", "DidTapCheckYC");
				// The "\n" ends each value: 100 paid and 3,000 free make up the 3,100 held.
				Wait(game, () => game.Screen.Contains("PGM_MoneyYC: 100\n") && game.Screen.Contains("PGM_FreeYC: 3,000\n"), "the YC check");
			}
		}
		[Fact]
		public void APaidPurchaseTheServerDidNotTakeIsSentAgainWhenTheStoreOpensNextTime()
		{
			using (var game = new GameHost())
			{
				IABPlugin.ResetForTest();
				game.LoginToMyPage();
				OpenShop(game);
				OpenStore(game);
				WaitForProducts(game);
				// The store reports paid while the server's call fails, so the purchase stays
				// unrecorded and the YC remains 3000.
				game.Server.ForcedResult = StandInServer.FAILED;   // the receipt does not reach the server
				IABPlugin.SetNextPurchaseResultForTest(true);
				Find<View_ProductScrollList>().SendMessage("DidTapPurchase");
				WaitFor(game, "Dialog_SystemError(Clone)");
				// Cleared before the restart so that sending the purchase again succeeds.
				game.Server.ForcedResult = 0;
				Assert.Equal(3000, game.Server.World.Player.Yc);
				Tap("Dialog_SystemError(Clone)", "DidTap");   // the app starts again

				LoginAgain(game);
				OpenShop(game);
				// Tapped directly instead of through OpenStore, because the dialog expected here
				// is the purchase success, not the age check or the product list.
				Tap("View_Shop_HUD(Clone)", "DidTapBuyYC");
				WaitFor(game, "Dialog_PurchaseSuccess");   // the store's unconsumed purchase is sent first
				// The single earlier purchase is counted now: 3000 + 100.
				Assert.Equal(3100, game.Server.World.Player.Yc);
				Wait(game, () => game.Screen.Contains("PGM_YC: 3,100"), "YC on the HUD");
			}
		}

		[Fact]
		public void AMinorIsWarnedAndStoppedAtTheMonthlyLimit()
		{
			using (var game = new GameHost())
			{
				IABPlugin.ResetForTest();
				game.LoginToMyPage("minor@example.com", "minor123");	// the seed's owner registered with a birthday under 20 years ago, 4900 yen bought this month
				OpenShop(game);
				Tap("View_Shop_HUD(Clone)", "DidTapBuyYC");	// a registered account has told its birthday: no age check
				WaitFor(game, "Dialog_LongMessage(Clone)");   // the minor's warning before the store
				// The warning quotes the monthly limit and this month's total for the account.
				Assert.Contains("未成年の方のご購入は月5000円までです（今月のご購入 4900円）", game.Screen);
				Tap("Dialog_LongMessage(Clone)", "DidTap");
				WaitForProducts(game);
				IABPlugin.SetNextPurchaseResultForTest(true);   // 100 YC paid: this month's purchases reach the minor's limit
				Find<View_ProductScrollList>().SendMessage("DidTapPurchase");
				WaitFor(game, "Dialog_PurchaseSuccess");
				Tap("Dialog_PurchaseSuccess", "DidTapClose");
				// 4900 bought before plus the 100 just paid equals the limit of 5000.
				Assert.Equal(5000, game.Server.World.Player.PurchasedYc);

				Tap("View_Shop_HUD(Clone)", "DidTapBuyYC");
				// At the limit, the buy button brings the limit dialog, and no product list opens.
				WaitFor(game, "Dialog_LimitOver(Clone)");
				Assert.Null(Find<View_ProductScrollList>());
			}
		}

		[Fact]
		public void TooFewYcForAShopItemOffersTheYcPurchase()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				OpenGachaTop(game);
				TapGachaTop("ListItemGachaTransition_Normal", "DidTapScout");
				// yc runs 2900, 2600, … 500, 200, so ten scouts are made. That leaves 200, below
				// the 300 of the ticket tapped next. "#,0" adds the thousands separator the HUD
				// prints, and the "\n" ends the value.
				for (int yc = 2900; yc >= 200; yc -= 300)   // special scouts: 100 YC the first, then 300 each, till 200 are left
				{
					TapWhenShown(game, "ListItem_SpecialScoutButton", "DidTapPoint");
					TapWhenShown(game, "Dialog_ScoutConfiguration(Clone)", "DidTapYes");
					Wait(game, () => game.Screen.Contains("PGM_YcNum: " + yc.ToString("#,0") + "\n"), yc + " YC left");
					TapWhenShown(game, "Screen_SpecialScout_Result", "DidTapReturn");
				}
				OpenShop(game);
				TapWhenShown(game, "YCShopListPrefab[プラチナチケット]", "DidTapBuy");   // 300 YC
				// Too few YC brings the offer to buy YC instead of the shop's confirmation.
				WaitFor(game, "Dialog_LackOfYC(Clone)");
				Tap("Dialog_LackOfYC(Clone)", "DidTapYes");
				WaitForProducts(game);	// the store's YC products (the registered account has told its birthday: no age check)
				// Accepting the offer opened the store without ever showing the purchase
				// confirmation.
				Assert.Null(GameObject.Find("Dialog_ShopCheck"));
			}
		}
		#endregion

		#region special scout, gacha top
		/// <summary>
		/// The wait also needs 3,000 YC on the gacha top. Every caller opens it straight after
		/// login, while the balance is still untouched.
		/// </summary>
		void OpenGachaTop(GameHost game)
		{
			Dock.SharedInstance.SendMessage("DidTapGacha");
			Wait(game, () => game.Screen.Contains("ListItemGachaTransition_Normal") && game.Screen.Contains("PGM_YCNum: 3,000"), "gacha top");
		}

		/// <summary>
		/// Looks only under Screen_GachaTop's List child. A missing screen or item throws, and
		/// nothing checks that the item takes taps.
		/// </summary>
		static void TapGachaTop(string item, string handler) =>
			GameObject.Find("Screen_GachaTop").transform.Find("List/" + item).SendMessage(handler);

		[Fact]
		public void SpecialScoutDrawsACardForItsFirstTimePriceThenCostsTheFullPrice()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				int cards = game.Server.World.Cards.Count;
				OpenGachaTop(game);
				TapGachaTop("ListItemGachaTransition_Normal", "DidTapScout");
				// The first-time offer shows the full price, an arrow, and the price actually
				// charged.
				Wait(game, () => game.Screen.Contains("PGM_PriceNum_One: 300→100"), "scout, first draw at 100 YC");
				// \s+ takes any whitespace between the fields of a winner's entry, so the match
				// does not depend on how the dump breaks the lines.
				Wait(game, () => Regex.IsMatch(game.Screen, "PGM_Name: 伊藤　六郎\\s+PGM_Rarity: ウルトラスター\\s+PGM_TeamName: ライバルズ\\s+PGM_OwnerName: ライバルD"), "the winners: another team's ultra star");
				Find<View_ListItem_ScoutButton>().SendMessage("DidTapPoint");
				WaitFor(game, "Dialog_ScoutConfiguration(Clone)");
				Tap("Dialog_ScoutConfiguration(Clone)", "DidTapYes");
				WaitFor(game, "Screen_SpecialScout_Result");
				Wait(game, () => game.Screen.Contains("PGM_PlayerName: ") && game.Screen.Contains("PGM_YcNum: 2,900"), "the drawn card, 100 YC paid");
				// One draw adds exactly one card on the server.
				Assert.Equal(cards + 1, game.Server.World.Cards.Count);
				// The client's card list already holds the card the server added, matched by
				// Index.
				Assert.Contains(YTSApp.SharedInstance.MyUser.CardList.List, c => c.Index == game.Server.World.Cards[cards].Index);

				Tap("Screen_SpecialScout_Result", "DidTapReturn");
				// The "\n" ends the price, so the earlier "300→100" no longer matches; the
				// first-time price is used up.
				Wait(game, () => GameObject.Find("Screen_SpecialScout_Result") == null && game.Screen.Contains("PGM_PriceNum_One: 300\n"), "back to the scout at the full price");
				// 3000 − the 100 first-time price.
				Assert.Equal(2900, game.Server.World.Player.Yc);
			}
		}
		[Fact]
		public void TheSpScoutDrawsOneForSpAndRefusesElevenWithoutTheSpAndTheTicketScoutTakesAGoldTicket()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				int cards = game.Server.World.Cards.Count;
				OpenGachaTop(game);
				TapWhenShown(game, "List/ListItemGachaTransition_Normal", "DidTapScout");
				Wait(game, () => game.Screen.Contains("PGM_PriceNum_One: 300→100"), "the YC scout");
				// Cursor right moves from the YC scout to the SP scout.
				TapWhenShown(game, "Screen_SpecialScout", "DidTapCursorR");
				Wait(game, () => game.Screen.Contains("PGM_PointButton11: 11人スカウト"), "the SP scout: one or eleven");
				TapWhenShown(game, "ListItem_SpecialScoutButtonSP", "DidTapOne");   // 100 SP of 200
				TapWhenShown(game, "Dialog_ScoutConfiguration(Clone)", "DidTapYes");
				// 200 − 100 SP leaves 100.
				Wait(game, () => game.Screen.Contains("Screen_SpecialScout_Result") && game.Screen.Contains("PGM_SpNum: 100"), "a card for 100 SP");
				TapWhenShown(game, "Screen_SpecialScout_Result", "DidTapReturn");
				TapWhenShown(game, "ListItem_SpecialScoutButtonSP", "DidTapEleven");   // 1000 SP
				WaitFor(game, "Dialog_LackOfSP(Clone)");
				// The refused eleven took no SP and drew no card.
				Assert.Equal(100, game.Server.World.Player.Sp);
				Assert.Equal(cards + 1, game.Server.World.Cards.Count);

				// Declining the lack dialog returns to the scout; cursor right once more reaches
				// the ticket scout.
				TapWhenShown(game, "Dialog_LackOfSP(Clone)", "DidTapNo");
				TapWhenShown(game, "Screen_SpecialScout", "DidTapCursorR");
				Wait(game, () => game.Screen.Contains("PGM_LabelTichetNum: ゴールドチケット所持数") && game.Screen.Contains("PGM_TicketNum: 1枚"), "the ticket scout");
				TapWhenShown(game, "ListItem_SpecialScoutButtonWithTicket", "DidTapTicket");
				Wait(game, () => game.Screen.Contains("PGM_LabelUsePt: 所持ゴールドチケット"), "paid with the ticket");
				TapWhenShown(game, "Dialog_ScoutConfiguration(Clone)", "DidTapYes");
				Wait(game, () => game.Screen.Contains("Screen_SpecialScout_Result"), "a card for the ticket");
				Assert.Equal(cards + 2, game.Server.World.Cards.Count);
				// The single gold ticket is spent. The YC is untouched, because none of these
				// three scouts took YC.
				Assert.Equal(0, game.Server.World.Player.GoldTicketCount);
				Assert.Equal(3000, game.Server.World.Player.Yc);
			}
		}

		[Fact]
		public void GachaTopDuringTheRaidLeadsToTheBoxGachaWhichDrawsFromItsStockForEp()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				OpenGachaTop(game);
				Assert.Contains("ListItemGachaTransition_Box", game.Screen);   // a raid event and a step-up period are on
				Assert.Contains("ListItemGachaTransition_StepUp", game.Screen);
				Assert.Contains("PGM_EPNum: 1,000", game.Screen);
				int cards = game.Server.World.Cards.Count;
				TapGachaTop("ListItemGachaTransition_Box", "DidTapBoxGacha");
				WaitFor(game, "ListItem_BoxGachaStockHead");
				Tap("ListItem_BoxGachaStockHead", "DidTapOpen");   // opens the stock list
				// The spacing inside the stock value is matched exactly as the screen prints it.
				Wait(game, () => game.Screen.Contains("PGM_Label: ノーマル") && game.Screen.Contains("PGM_Stock:   50"), "the box's stock");
				Find<ListItem_BoxGachaScout>().SendMessage("DidTapButton01");   // the veteran scout, 100 EP
				WaitFor(game, "Dialog_BoxGachaConfiguration");
				// 1000 EP − 100 for the veteran scout.
				Assert.Contains("PGM_After: 900", game.Screen);
				Tap("Dialog_BoxGachaConfiguration", "DidTapYes");
				Wait(game, () => game.Screen.Contains("View_BoxGachaResult") && game.Screen.Contains("PGM_PlayerName: ") && game.Screen.Contains("PGM_EPNum: 900"), "the drawn card");
				Assert.Equal(cards + 1, game.Server.World.Cards.Count);
				Assert.Contains("ListItem_BoxGachaStockList2New", game.Screen);   // the stock that changed
				// The stock summed over every entry the box screen lists after the one draw.
				Assert.Equal(95, ShopGachaStock(game));
				TapWhenShown(game, "View_BoxGachaResult", "DidTapRetry");   // once more: one confirmation
				// 900 − 100 for the second draw.
				Wait(game, () => game.Screen.Contains("PGM_After: 800"), "the next draw's price");
				// The retry must open a single confirmation, not stack one on another.
				Assert.Single(Object.FindObjectsOfType(typeof(Dialog_BoxGachaConfiguration)));
			}
		}

		[Fact]
		public void TheBoxIsReplenishedAfterADrawAndItsEpExchangedForCoachesSentToThePresentBox()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				OpenGachaTop(game);
				TapWhenShown(game, "List/ListItemGachaTransition_Box", "DidTapBoxGacha");
				// "#2" picks the second scout entry, not the first.
				TapWhenShown(game, "ListItem_BoxGachaScout#2", "DidTapButton01");   // the rookie scout, 50 EP
				TapWhenShown(game, "Dialog_BoxGachaConfiguration", "DidTapYes");
				// 1000 − 50 EP.
				Wait(game, () => game.Screen.Contains("View_BoxGachaResult") && game.Screen.Contains("PGM_EPNum: 950"), "the drawn card");
				TapWhenShown(game, "View_BoxGachaResult", "DidTapBack");
				TapWhenShown(game, "ListItem_BoxGachaStockHead", "DidTapOpen");
				TapWhenShown(game, "ListItem_BoxGachaStockBody", "DidTapSupply");
				// The replenish confirmation shows five replenishments remaining.
				Wait(game, () => game.Screen.Contains("PGM_ResetCount: 残り5回"), "five replenishments left");
				TapWhenShown(game, "Dialog_BoxGachaReset", "DidTapYes");
				Wait(game, () => game.Screen.Contains("ボックスを補充しました。"), "replenished");
				TapWhenShown(game, "Dialog_SystemClose(Clone)", "DidTap");
				// Waits for the coach exchange entry and for the summed stock to return to 96.
				Wait(game, () => UserInput.Find("ListItem_BoxGachaCoach") != null && ShopGachaStock(game) == 96, "the full box again");

				TapWhenShown(game, "ListItem_BoxGachaCoach", "DidTapSelect");   // how many coaches, at 100 EP each
				TapWhenShown(game, "ListItemPrefab[5個]", "DidTap");
				// The predicate never holds, so this steps five frames and ignores the false it
				// returns.
				game.RunUntil(() => false, 5);   // the selector centres the tapped entry
				TapWhenShown(game, "Dialog_StringSelector(Clone)", "DidTapOk");
				TapWhenShown(game, "ListItem_BoxGachaCoach", "DidTapChange");
				// 5 coaches × 100 EP = 500; 950 − 500 = 450.
				Wait(game, () => game.Screen.Contains("PGM_TotalPrice: 500EP") && game.Screen.Contains("PGM_After: 450"), "500 EP for five");
				TapWhenShown(game, "Dialog_BoxGachaCoach", "DidTapYes");
				Wait(game, () => game.Screen.Contains("交換しました。") && game.Screen.Contains("PGM_EPNum: 450"), "exchanged");
				// The server holds the EP shown on screen.
				Assert.Equal(450, game.Server.World.Player.Ep);
				// The coaches arrive as one present of count 5 rather than as held items.
				Assert.Contains(game.Server.World.Presents, p => p.Kind == 1 && p.TemplateId == 20 && p.Count == 5);
				Assert.Equal(96, ShopGachaStock(game));   // the box's stock stays
			}
		}

		/// <summary>What the box still holds, as its screen counts it.</summary>
		static int ShopGachaStock(GameHost game)
		{
			int n = 0;
			foreach (var item in Screen_BoxGacha.SharedInstance.GetStockInfoList()) n += item.Stock;
			return n;
		}

		#endregion

		#region step-up gacha
		[Fact]
		public void StepUpGachaDrawsTheStepsCardsForItsYcAndGoesToTheNextStep()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				int cards = game.Server.World.Cards.Count;
				OpenGachaTop(game);
				TapGachaTop("ListItemGachaTransition_StepUp", "DidTapStepUpGacha");
				// The exec entry must exist before it is found and sent its handler.
				Wait(game, () => game.Screen.Contains("PGM_YC_Price1: 100") && Find<PELDETRO.StepUpGacha.View_ListItem_StepUpGacha_Exec>() != null
					&& game.Screen.Contains("PGM_TeamName: スラッガーズ"), "step 1 at 100 YC, another team in the winners");
				Find<PELDETRO.StepUpGacha.View_ListItem_StepUpGacha_Exec>().SendMessage("DidTapExec");
				WaitFor(game, "Dialog_StepUpGacha_Configuration");
				Tap("Dialog_StepUpGacha_Configuration", "DidTapYes");
				WaitFor(game, "Screen_ScoutRareUp_Top(Clone)");   // the draw's show
				Tap("Screen_ScoutRareUp_Top(Clone)", "DidTapSkip");
				// Step 1 shows three gained cards.
				Wait(game, () => Object.FindObjectsOfType(typeof(PELDETRO.StepUpGacha.View_ListItem_StepUpGacha_GainCard)).Length == 3, "step 1's three cards");
				Assert.Equal(cards + 3, game.Server.World.Cards.Count);
				// 3000 − 100 for step 1.
				Assert.Equal(2900, game.Server.World.Player.Yc);
				// The server's step for step-up gacha 101 has moved on to 2.
				Assert.Equal(2, game.Server.World.Events.StepUpSteps[101]);
			}
		}

		void OpenStepUp(GameHost game)
		{
			OpenGachaTop(game);
			// Goes through the "List/" path with TapWhenShown, not TapGachaTop, so the entry must
			// take taps first.
			TapWhenShown(game, "List/ListItemGachaTransition_StepUp", "DidTapStepUpGacha");
			// The first step-up gacha is shown at step 1. ViewBanner's left and right taps switch
			// to the others from here.
			Wait(game, () => game.Screen.Contains("PGM_YC_Price1: 100") && UserInput.Find("ListItem_StepUpGacha_Exec") != null, "the first step-up gacha");
		}

		/// <summary>Draws the gacha's step: its confirmation, the show skipped, the result.</summary>
		void DrawStep(GameHost game, int cards)
		{
			TapWhenShown(game, "ListItem_StepUpGacha_Exec", "DidTapExec");
			TapWhenShown(game, "Dialog_StepUpGacha_Configuration", "DidTapYes");
			SkipTheShow(game, "ListItem_StepUpGacha_GainCard");
			Wait(game, () => Object.FindObjectsOfType(typeof(PELDETRO.StepUpGacha.View_ListItem_StepUpGacha_GainCard)).Length == cards, cards + " cards");
		}

		/// <summary>Skips the draw's show as it plays, then waits for the result.</summary>
		void SkipTheShow(GameHost game, string resultButton)
		{
			WaitFor(game, "Screen_ScoutRareUp_Top(Clone)");
			game.RunUntil(() => false, 10);   // the show begins
			game.Tap("Screen_ScoutRareUp_Top(Clone)", "DidTapSkip");
			// resultButton differs by flow: the gained-card entry for a normal step, and the
			// result's next button after a retry. The show must also be gone.
			Wait(game, () => UserInput.Find(resultButton) != null && UserInput.Find("Screen_ScoutRareUp_Top(Clone)") == null, "the result");
		}

		[Fact]
		public void TheStepUpBoxDrawsItsStepsCardsFromItsStockAndIsReplenished()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				int cards = game.Server.World.Cards.Count;
				OpenStepUp(game);
				TapWhenShown(game, "ViewBanner", "DidTapRight");   // the box step-up gacha
				// Step 1 of the box step-up costs 200.
				Wait(game, () => game.Screen.Contains("GoStockButton") && game.Screen.Contains("PGM_YC_Price1: 200"), "the box gacha's step 1");
				TapWhenShown(game, "Screen_StepUpGacha_Top", "DidTapOpenStock");
				Wait(game, () => game.Screen.Contains("PGM_Label: ノーマル") && game.Screen.Contains("PGM_Stock:   10"), "the box's stock");
				DrawStep(game, 3);
				Assert.Contains("ListItem_BoxGachaStockListTitle", game.Screen);   // what left the box
				Assert.Equal(cards + 3, game.Server.World.Cards.Count);
				// 3000 − 200.
				Assert.Equal(2800, game.Server.World.Player.Yc);
				Assert.Equal(game.Server.World.NowNumCard, YTSApp.SharedInstance.MyUser.Info.Static.NowNumCard);	// the count the draw answers, not its YC

				TapWhenShown(game, "ListItem_StepUpGacha_ResultReturn#1", "DidTapReturn");
				Wait(game, () => game.Screen.Contains("PGM_YC_Price1: 300"), "step 2");
				// Each pass first steps up to five frames looking for the SS card, so a step that
				// already drew it skips the body. count alternates 5, 3, 5 (8 − 5 = 3, 8 − 3 = 5).
				// A 5-card step at 300 is followed by a 3-card step at 200, and the other way
				// round.
				for (int count = 5; !game.RunUntil(() => UserInput.Find("ListItem_ScoutCard[パワフルズ]") != null, 5); count = 8 - count)   // the box's one SS, its top rarity, drawn
				{
					DrawStep(game, count);
					TapWhenShown(game, "ListItem_StepUpGacha_ResultReturn#1", "DidTapReturn");
					Wait(game, () => game.Screen.Contains("PGM_YC_Price1: " + (count == 5 ? 200 : 300)), "the next step");
				}
				// The SS drawn is the one card listed with that team.
				Assert.Matches("PGM_Name: 田中　五郎\\s+PGM_Rarity: スーパースター\\s+PGM_TeamName: パワフルズ\\s+PGM_OwnerName: オーナー", game.Screen);
				// After the SS is drawn, the box is replenished from the step-up top.
				TapWhenShown(game, "Screen_StepUpGacha_Top", "ReplenishStock");
				TapWhenShown(game, "Dialog_StepUpGacha_ResetConfirmation", "DidTapYes");
				Wait(game, () => game.Screen.Contains("ボックスを補充しました。"), "replenished");
				TapWhenShown(game, "Dialog_SystemClose(Clone)", "DidTap");
				TapWhenShown(game, "Screen_StepUpGacha_Top", "DidTapOpenStock");
				// All three stock values are back in the listing.
				Wait(game, () => game.Screen.Contains("PGM_Stock:   10") && game.Screen.Contains("PGM_Stock:    5") && game.Screen.Contains("PGM_Stock:    3"), "the full box");
			}
		}

		[Fact]
		public void TheRetryStepDrawsAgainTheCardsNotHeldAndKeepsThemWhenDecided()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				int cards = game.Server.World.Cards.Count;
				OpenStepUp(game);
				TapWhenShown(game, "ViewBanner", "DidTapLeft");   // the retry step-up gacha
				Wait(game, () => game.Screen.Contains("PGM_YC_Price1: 300"), "the retry gacha's step 1");
				DrawStep(game, 3);
				Assert.Equal(cards, game.Server.World.Cards.Count);   // not kept yet
				// 3000 − 300 for step 1.
				Assert.Equal(2700, game.Server.World.Player.Yc);

				TapWhenShown(game, "ListItem_StepUpGacha_ResultNext#1", "DidTapNext");
				// The "\n" ends the YC value, so 50 is not a prefix of a larger price.
				Wait(game, () => game.Screen.Contains("PGM_Rest: 2") && game.Screen.Contains("PGM_YC: 50\n"), "two retries at 50 YC");
				// Each row of StepUpRedraws[103] is read as: [0] the slot, used to index this
				// first draw; [1] 2 for a held card and 1 for one drawn again; [2] a card id,
				// which the last assertion compares with the kept cards' Ids. This snapshot keeps
				// the ids from the first draw.
				var first = game.Server.World.Events.StepUpRedraws[103].Select(d => d[2]).ToList();
				TapWhenShown(game, "Dialog_StepUpGacha_Retry", "DidTapRetry");
				TapWhenShown(game, "ListItem_StepUpGacha_GainCard#1", "DidTapCheck");   // hold a card
				TapWhenShown(game, "ListItem_StepUpGacha_ResultRetry#1", "DidTapRetry");
				// Three drawn minus the one held leaves two to draw again.
				Wait(game, () => game.Screen.Contains("PGM_RetryNum: 2"), "two cards drawn again");
				TapWhenShown(game, "Dialog_StepUpGacha_RetryCheckYC", "DidTapYes");
				SkipTheShow(game, "ListItem_StepUpGacha_ResultNext");
				// 2700 − 50 for the retry.
				Wait(game, () => game.Screen.Contains("PGM_YC: 2,650"), "the retry paid");
				var drawn = game.Server.World.Events.StepUpRedraws[103];
				var held = Assert.Single(drawn, d => d[1] == 2);   // one held, the others drawn again
				// The held slot keeps the same card id it had in the first draw.
				Assert.Equal(first[(int)held[0]], held[2]);
				// The other two slots were drawn again.
				Assert.Equal(2, drawn.Count(d => d[1] == 1));

				TapWhenShown(game, "ListItem_StepUpGacha_ResultNext#1", "DidTapNext");
				TapWhenShown(game, "Dialog_StepUpGacha_Retry", "DidTapDecided");
				TapWhenShown(game, "Dialog_StepUpGacha_RetryCheck", "DidTapYes");
				// Deciding keeps the cards, and step 2 is offered at 400.
				Wait(game, () => game.Screen.Contains("PGM_YC_Price1: 400"), "kept: on to step 2");
				// The cards the server added after the starting count are, in order, the ids of
				// the last redraw rows.
				Assert.Equal(drawn.Select(d => d[2]), game.Server.World.Cards.Skip(cards).Select(c => c.Id));
			}
		}

		[Fact]
		public void TheRetryStepsRetriesAreCountedAndEachPaidUntilNoneIsLeft()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				OpenStepUp(game);
				TapWhenShown(game, "ViewBanner", "DidTapLeft");   // the retry step-up gacha: two retries at 50 YC
				Wait(game, () => game.Screen.Contains("PGM_YC_Price1: 300"), "the retry gacha's step 1");
				DrawStep(game, 3);
				// left counts down 2, 1. Each pass redraws all three cards and pays 50.
				for (int left = 2; left > 0; left--)
				{
					TapWhenShown(game, "ListItem_StepUpGacha_ResultNext#1", "DidTapNext");
					// The "\n" ends the count.
					Wait(game, () => game.Screen.Contains("PGM_Rest: " + left + "\n"), left + " retries left");
					TapWhenShown(game, "Dialog_StepUpGacha_Retry", "DidTapRetry");
					TapWhenShown(game, "ListItem_StepUpGacha_ResultRetry#1", "DidTapRetry");   // nothing held: all three again
					Wait(game, () => game.Screen.Contains("PGM_RetryNum: 3"), "three cards drawn again");
					TapWhenShown(game, "Dialog_StepUpGacha_RetryCheckYC", "DidTapYes");
					SkipTheShow(game, "ListItem_StepUpGacha_ResultNext");
				}
				// Two retries at 50 each after step 1's 2700.
				Assert.Equal(2700 - 2 * 50, game.Server.World.Player.Yc);
				TapWhenShown(game, "ListItem_StepUpGacha_ResultNext#1", "DidTapNext");
				Wait(game, () => game.Screen.Contains("PGM_Rest: 0\n"), "no retry left");
				// Find still resolves the button, so the false from Tap below means it does not
				// take taps, not that it is missing.
				Assert.NotNull(UserInput.Find("Dialog_StepUpGacha_Retry/RetryButton"));
				Assert.False(UserInput.Tap("Dialog_StepUpGacha_Retry/RetryButton", "DidTapRetry"));   // its button is off
				TapWhenShown(game, "Dialog_StepUpGacha_Retry", "DidTapDecided");
				TapWhenShown(game, "Dialog_StepUpGacha_RetryCheck", "DidTapYes");
				// Deciding without retries left keeps the cards and moves on to step 2 just the
				// same.
				Wait(game, () => game.Screen.Contains("PGM_YC_Price1: 400"), "kept: on to step 2");
			}
		}
		#endregion

		#region gacha lineup
		[Fact]
		public void TheScoutsLineupListsItsCardsWithTheirRarities()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage();
				OpenGachaTop(game);
				TapGachaTop("ListItemGachaTransition_Normal", "DidTapScout");
				// Both the tickets entry and a price must be on screen before the lineup is opened
				// from that entry.
				Wait(game, () => Find<View_ListItem_ScoutTickets>() != null && game.Screen.Contains("PGM_PriceNum_One"), "scout");
				Find<View_ListItem_ScoutTickets>().SendMessage("DidTapLineUp");
				// The "\n" ends the bare entry name, so entries whose names only begin with it do
				// not count.
				Wait(game, () => game.Screen.Contains("Screen_GachaLineup") && game.Screen.Contains("ListItem_GachaLineup\n"), "lineup");
				// the featured cards (the gacha's S and up), then each card of its table with the rarity it comes in
				Assert.Contains("PGM_Name: 田中　五郎", game.Screen);
				// A featured card shows its SS icon.
				Assert.Contains("RarityIcon: RarityIcon_SS", game.Screen);
				Assert.Contains("RaritySprites0: RarityIcon_G", game.Screen);
				// A table card shows its first rarity sprite, and no row has a second one.
				Assert.DoesNotContain("RaritySprites1\n", game.Screen);
				Assert.Null(GameObject.Find("Screen_SpecialScout"));   // the scout is hidden under the lineup
				TapWhenShown(game, "FilterBtn2", "OnClick");   // the second team by its view priority: its one card
				// The filter shows the team's card and drops the featured card of the other team.
				Wait(game, () => game.Screen.Contains("PGM_Name: 佐藤　次郎") && !game.Screen.Contains("PGM_Name: 田中　五郎"), "the team's lineup");
			}
		}
		#endregion

		#region secret scout
		[Fact]
		public void ASecretScoutFromThePresentBoxDrawsACardAndUsesThePresent()
		{
			using (var game = new GameHost())	// the seed's present box holds a secret scout (index 4)
			{
				game.LoginToMyPage();
				int cards = game.Server.World.Cards.Count;
				Dock.SharedInstance.SendMessage("DidTapEtc");
				// A lambda, not a value: the submenu entries may not exist yet, so the search runs
				// again on every poll. It finds the entry by its label text.
				System.Func<View_ListItem_DockSubMenu> entry = () => Object.FindObjectsOfType(typeof(View_ListItem_DockSubMenu)).Cast<View_ListItem_DockSubMenu>()
					.FirstOrDefault(e => e.GetComponentsInChildren<UILabel>().Any(l => l.text == "プレゼントボックス"));
				Wait(game, () => entry() != null, "dock entry");
				entry().SendMessage("DidTap");
				// Likewise, the present row is looked up again on each poll by its label.
				System.Func<View_ListItem_Present> present = () => Object.FindObjectsOfType(typeof(View_ListItem_Present)).Cast<View_ListItem_Present>()
					.FirstOrDefault(v => v.GetComponentsInChildren<UILabel>().Any(l => l.text == "シークレットスカウト"));
				Wait(game, () => present() != null, "the scout present");
				present().SendMessage("DidTapReceipt");
				Wait(game, () => Find<Screen_SecretScout_Top>() != null, "secret scout top");
				Find<Screen_SecretScout_Top>().SendMessage("DidTapNormalScout");
				WaitFor(game, "Dialog_SecretScout_ConfirmNormal(Clone)");
				Tap("Dialog_SecretScout_ConfirmNormal(Clone)", "DidTapYes");
				Wait(game, () => Find<Screen_SecretScout_Effect>() != null, "effect");
				// At most 20 rounds. Each round sends the effect both its start and result
				// handlers when the effect is present, then steps up to 30 frames for the success
				// screen. The Wait that follows fails the test if the rounds run out.
				for (int i = 0; i < 20 && Find<Screen_SecretScout_Success>() == null; i++)
				{
					var effect = Find<Screen_SecretScout_Effect>();
					if (effect != null) { effect.SendMessage("DidTapStartBody"); effect.SendMessage("DidTapResult"); }
					game.RunUntil(() => Find<Screen_SecretScout_Success>() != null, 30);
				}
				Wait(game, () => Find<Screen_SecretScout_Success>() != null, "the drawn card");
				Assert.Equal(cards + 1, game.Server.World.Cards.Count);
				// Using the scout removes the present with index 4 from the server.
				Assert.DoesNotContain(game.Server.World.Presents, p => p.Index == 4);
				// The drawn card is in the client's list under the server's Index.
				Assert.Contains(YTSApp.SharedInstance.MyUser.CardList.List, c => c.Index == game.Server.World.Cards[cards].Index);

				// the card's back, then on to share the scout with the friends (all 3 checked: Tm_secret_scout_extra allows 5 a success)
				Find<Screen_SecretScout_Success>().SendMessage("DidTapReverse");
				Find<Screen_SecretScout_Success>().SendMessage("DidTapEnd");
				// ?. yields null while the friend screen is absent, and null never equals 3, so
				// the wait keeps polling.
				Wait(game, () => Find<Screen_SecretScout_Friend>()?.List.Items.Count == 3, "friends to share with");
				Find<Screen_SecretScout_Friend>().SendMessage("DidTapSend");
				WaitFor(game, "Dialog_SecretScout_Sended(Clone)");
				// Each friend received the scout exactly once.
				Assert.All(game.Server.World.Friends, f => Assert.Equal(1, f.RecvScoutSpecially));
				// closed, the scout (from the system: no thanks to send) goes back to the present box
				Tap("Dialog_SecretScout_Sended(Clone)", "DidTap");
				// The present box controller is back and the secret scout controller is gone.
				Wait(game, () => Find<PresentBoxSController>() != null && Find<SecretScoutSController>() == null, "back to the present box");
			}
		}
		[Fact]
		public void AfterTheSureScoutsTheVeteranScoutIsPaidInYcAndSucceedsAtItsRates()
		{
			using (var game = new GameHost())
			{
				game.LoginToMyPage("scout@example.com", "scout123");   // the seed's owner whose first three normal scouts (sure successes) were used
				int cards = game.Server.World.Cards.Count;
				TapWhenShown(game, "Dock(Clone)", "DidTapEtc");
				TapWhenShown(game, "ListItemPrefab[プレゼントボックス]", "DidTap");
				TapWhenShown(game, "ListItem_Present(Clone)[シークレットスカウト]", "DidTapReceipt");
				// The veteran's first and sixth rates are on screen before anything is tapped.
				Wait(game, () => game.Screen.Contains("PGM_Data01: 3.00%") && game.Screen.Contains("PGM_Data06: 40.00%"), "the veteran's rates per skill rank");
				Assert.DoesNotContain("View_SecretScoutFirst", game.Screen);   // no sure success left: the veteran may be asked
				TapWhenShown(game, "Screen_SecretScoutTop", "DidTapVeteranScout");
				// The confirmation asks for 100 YC and shows the balance after, 3000 − 100.
				Wait(game, () => game.Screen.Contains("PGM_WindowSubTitle: 100YCを使ってベテランスカウトに依頼しますか？") && game.Screen.Contains("PGM_AfterValue: 2900"), "100 YC asked");
				TapWhenShown(game, "Dialog_SecretScout_ConfirmVeteran(Clone)", "DidTapYes");
				Wait(game, () => Find<Screen_SecretScout_Effect>() != null, "effect");
				// The same 20-round drive of the effect as in the present box test.
				for (int i = 0; i < 20 && Find<Screen_SecretScout_Success>() == null; i++)
				{
					var effect = Find<Screen_SecretScout_Effect>();
					if (effect != null) { effect.SendMessage("DidTapStartBody"); effect.SendMessage("DidTapResult"); }
					game.RunUntil(() => Find<Screen_SecretScout_Success>() != null, 30);
				}
				Wait(game, () => Find<Screen_SecretScout_Success>() != null, "the rates' sum is 100%: a card");
				// The veteran took 100 of the 3000.
				Assert.Equal(2900, game.Server.World.Player.Yc);
				Assert.Equal(cards + 1, game.Server.World.Cards.Count);
				// Still the three used before this test: the veteran scout added none.
				Assert.Equal(3, game.Server.World.Player.FreshScoutCount);   // only normal scouts count
			}
		}
		#endregion
	}
}
