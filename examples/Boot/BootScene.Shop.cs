// The shop's and the gachas' part of the first scene: what their missing prefabs and scenes held
// that the code needs.
using UnityEngine;

public static partial class BootScene
{
	static partial void RegisterShop()
	{
		// the step-up gacha's scene holds its HUD (YC and its purchase), which the top and the result look for
		Application.RegisterScene("StepUpGacha", () => UnityEngine.Object.Instantiate(Resources.Load("_StepUpGacha/View_StepUpGacha_HUD")));
		// the step-up's opening show: an icon and a text per selling point of the step (better rarities, a rare assured, retry, hold,
		// bonus, item gacha), hidden until the step has it
		foreach (var field in new[] { "Icons", "Infos" })
			Resources.RegisterPrefabArray(typeof(View_StepUpGacha_EffectStart), field, 6, (o, i) => ((Component)o).gameObject.SetActive(false));
		// a shop item's count to buy starts at 1 (the count selector changes it)
		foreach (var item in new[] { typeof(ListItem_ShopItem), typeof(ListItem_MedalShopItem) })
			Resources.RegisterPrefabInit(item, c => c.transform.Find("PGM_BuyNum").GetComponent<UILabel>().text = "1");
		// the scout's note below its buttons
		Resources.RegisterPrefabChildren("_Scout/ListItem_ScoutNotes", typeof(UILabel), "PGM_Notes");
		// the box gacha's reset and coach dialogs: the stock body and the coach item add their scripts themselves
		Resources.RegisterAddedByCode(typeof(Dialog_BoxGachaReset));
		Resources.RegisterAddedByCode(typeof(Dialog_BoxGachaCoach));
		// the lineup's team filter: a button for all (FilterBtn0, selected) and one per team by its view priority (FilterBtn1..), one selected at a time
		Resources.RegisterPrefabInit(typeof(Screen_GachaLineup), c =>
		{
			// The <= gives one button more than there are teams. FilterBtn0 is "all", so 12 teams
			// make FilterBtn0 to FilterBtn12, 13 buttons.
			for (int i = 0; i <= System.Enum.GetValues(typeof(PELDETRO.TeamID)).Length; i++)
			{
				var button = new GameObject("FilterBtn" + i);
				// Each button must sit under the screen, since DidTapFilter is sent to the
				// screen's own object.
				button.transform.parent = c.transform;
				var message = button.AddComponent<UIButtonMessage>();
				message.target = c.gameObject;
				message.functionName = "DidTapFilter";
				// Only the "all" button starts selected.
				button.AddComponent<UIButtonSelectable>().IsSelected = i == 0;
			}
		});
	}
}
