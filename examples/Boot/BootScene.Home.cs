// What the prefabs of my page, the login bonus and the game's scoreboard held that the code needs:
// read off the code that uses them, not the real prefabs' data.
using UnityEngine;
using Info = View_ListItem_MyPageInfo.Type;

public static partial class BootScene
{
	static partial void RegisterHome()
	{
		// my page's notice buttons (_MyPage/_InfoButtons/ListItem_MyPageInfo*): each button's script and the screen it opens
		foreach (var button in new (string Name, Info Type)[] { ("Present", Info.PresentBox), ("Friends", Info.Friend), ("Quiz", Info.Quiz),
			("Quest", Info.SecretaryWish), ("Message", Info.Message), ("Bonus", Info.LoginBonus), ("Raid", Info.Raid) })
		{
			// The path is built from the button's name, so each of the seven names must match a
			// prefab under _InfoButtons. NowType is the screen that button opens.
			string path = "_MyPage/_InfoButtons/ListItem_MyPageInfo" + button.Name;
			Resources.RegisterPrefabScript(path, typeof(View_ListItem_MyPageInfo));
			Resources.RegisterPrefabValue(path, "NowType", button.Type);
		}

		// the login news: LoginBonusSController adds the dialog's script and its list item's itself
		Resources.RegisterAddedByCode(typeof(Dialog_LoginNews));
		Resources.RegisterAddedByCode(typeof(ListItem_LoginNews));

		// the item gacha's reel (the login bonus' draws): it speeds up to its top speed, and slows down to the drawn item once stopped
		foreach (var (field, value) in new[] { ("InitialVelocity", 0f), ("Acceleration", 60f), ("MaxVelocity", 60f), ("MinVelocity", 20f) })
			Resources.RegisterPrefabValue("_Common/_ItemGacha/Dialog_ItemGacha", field, value);

		// the game's scoreboard: the board is put under the HUD's MovePoint (and taken off with it)
		Resources.RegisterPrefabChildren("_Pennant/View_ScoreBoard_ResultHUD", typeof(Transform), "MovePoint");
		// one menu, the prefab's: the HUD's Menu field points at the menu beside it (not at a blank one of its own)
		Resources.RegisterPrefabInit(typeof(View_ScoreBoardMenu), c =>
		{
			var parent = c.transform.parent;
			if (parent == null) return;
			// GetComponentsInChildren also returns a HUD on the parent itself. That one is
			// skipped, so only a HUD below the parent, beside this menu, is taken.
			var hud = System.Array.Find(parent.GetComponentsInChildren<View_ScoreBoard_HUD>(true), h => h.transform != parent);
			// Returns when the HUD already points at this menu, so running the init a second time
			// never destroys the menu it linked.
			if (hud == null || hud.Menu == c) return;
			// Only a menu that is a direct child of the HUD is destroyed. A menu placed elsewhere
			// is left in place and only unlinked.
			if (hud.Menu != null && hud.Menu.transform.parent == hud.transform) Object.DestroyImmediate(hud.Menu.gameObject);
			hud.Menu = (View_ScoreBoardMenu)c;
		});
		// the batters' and pitchers' views: the attacking side's switch holds its two knobs (top, bottom); the index row and the
		// players' rows are each a list (UIList) in its panel
		Resources.RegisterPrefabInit(typeof(View_ScoreBoard_PlayersScore), c =>
		{
			var view = (View_ScoreBoard_PlayersScore)c;
			foreach (var side in new[] { "Top", "Bottom" })
				view.attackSideSwitch.transform.Find(side).gameObject.AddComponent<UISwitchObject>();
			foreach (var panel in new[] { view.itemList, view.scoreList })
				panel.transform.Find("List").gameObject.AddComponent<UIList>();
		});
		// the raid's digest box (starting unchecked, as RaidBattleData.IsDigest) tells the top item of a change
		Resources.RegisterPrefabInit(typeof(View_ListItem_RaidBattleTop), c =>
		{
			// The item needs a child named Checkbox holding a UICheckbox, or this line throws.
			var box = c.transform.Find("Checkbox").GetComponent<UICheckbox>();
			box.isChecked = false;
			box.eventReceiver = c.gameObject;
			box.functionName = "OnActivate";
		});
		// owner versus' view choice: digest, scoreboard or result
		Resources.RegisterPrefabInit(typeof(View_ListItem_OwnerVersusBattleTop), c =>
		{
			var top = (View_ListItem_OwnerVersusBattleTop)c;
			// One handler per box. Each box sends its own message name to the item, so the three
			// choices stay apart.
			foreach (var (box, handler) in new[] { (top.CheckBoxDigest, "OnActivateDigest"), (top.CheckBoxScore, "OnActivateScore"), (top.CheckBoxResult, "OnActivateResult") })
			{
				box.eventReceiver = c.gameObject;
				box.functionName = handler;
			}
		});
	}
}
