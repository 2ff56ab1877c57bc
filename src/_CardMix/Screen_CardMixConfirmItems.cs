/*
 * Confirmation screen for mixing a base card with an item in normal, limit or special mode.
 * InitDisp shows the base card, caps the item count in normal mode, and lists the item row, a
 * footer whose buttons report to this screen, and a warning in special mode, then shows the price
 * for the mode. Mix sends the request for the mode, stores the upgraded card, plays the item
 * effect and then moves to the result screen; back clears the chosen item.
 */
using UnityEngine;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;

// Note: 選択肢確認
public class Screen_CardMixConfirmItems : MCView {
	public GameObject BaseCardAnchor = null;
	public UIList List = null;

	public GameObject ItemListItemPrefab = null;
	public GameObject ListFooterPrefab = null;

	CardMixData m_commonData = null;
	ListItem_CardMixConfirmButton m_footer = null;

	protected override void OnDestroy() {
		base.OnDestroy();
	}

	public void Init(CardMixData data) {
		m_commonData = data;

		InitDisp();
	}
	void InitDisp() {
		InitInternalLabel();
		InitInternalButton();

		// 元の選手を表示.
		var card = MCUIManager.CreateChild(BaseCardAnchor, View_ListItem_Player.Prefab).GetComponent<View_ListItem_Player>();
		card.Init(m_commonData.BaseCard);
		card.SetEnableBodyButton(false);
		card.SetEnableCardSeason();

		// コーチから合成する場合.
		if(m_commonData.NowMode == CardMixData.Mode.MixNormal) {
			// Caps TargetItemCount at GetLevelMaxCoachNum and writes the cap into the shared data,
			// so the price label and the request use the capped count; e.g. 8 items with a cap of
			// 5 become 5, and the note shows 5.
			var levelMaxCoachNum = CardMixHelper.GetLevelMaxCoachNum(m_commonData.BaseCard, m_commonData.TargetItem);
			if(m_commonData.TargetItemCount > levelMaxCoachNum) {
				m_commonData.TargetItemCount = levelMaxCoachNum;
				Labels["PGM_NotesText"].enabled = true;
				Labels["PGM_NotesText"].text = string.Format(Localization.instance["CARDMIX_WARNING19"], levelMaxCoachNum);	// 所持数が"{0}"を超えている
			}
			else {
				Labels["PGM_NotesText"].enabled = false;
			}
		}
		else {
			Labels["PGM_NotesText"].enabled = false;
		}

		// Instantiate to list.
		var item = List.CreateItem(ItemListItemPrefab).gameObject;
		item.GetComponent<View_ListItem_ItemInfo>().InitForSupervisor(m_commonData.TargetItem);
		// The coach row receives the count after any capping.
		item.AddComponent<ListItem_CardMixCoach>().Init(m_commonData.TargetItem, m_commonData.TargetItemCount);

		m_footer = List.CreateItem(ListFooterPrefab).GetComponent<ListItem_CardMixConfirmButton>();
		// Both footer buttons send their messages to this screen's object, where its handlers can
		// receive them.
		m_footer.OKButtoon.target = gameObject;
		m_footer.BackButton.target = gameObject;

		if(m_commonData.NowMode == CardMixData.Mode.MixSpecial) {
			var warnName = List.CreateItem(ListItem_CardMixWarning.Prefab).GetComponent<ListItem_CardMixWarning>();
			warnName.Init(Localization.instance["CARDMIX_WARNING15"]);	// 合成後は#1名前の変更はできません#1
		}

		List.Reposition(true);

		// Each mode fills PGM_RequireYP through its own price helper; an unlisted mode leaves the
		// label unchanged.
		switch(m_commonData.NowMode) {
			case CardMixData.Mode.MixNormal:
				InitDispNormal();
				break;
			case CardMixData.Mode.MixLimit:
				InitDispLimit();
				break;
			case CardMixData.Mode.MixSpecial:
				InitDispSpecial();
				break;
		}
		Labels["PGM_Caption"].text = Localization.instance["CARDMIX_CONFIRM_ITEM0"];	// 選択した選手はこちらです
	}
	// 通常合成.
	void InitDispNormal() {
		// The price depends on both the item and the possibly capped count.
		Labels["PGM_RequireYP"].text = CardMixHelper.GetPriceNormalCoarch(m_commonData.TargetItem, m_commonData.TargetItemCount).ToString();	// 必要YG
	}
	// 上限解放.
	void InitDispLimit() {
		Labels["PGM_RequireYP"].text = CardMixHelper.GetPriceMaxUpSuperVisor(m_commonData.BaseCard).ToString();	// 必要YG
	}
	// 特別合成.
	void InitDispSpecial() {
		// The price depends only on the base card's raw rarity.
		Labels["PGM_RequireYP"].text = CardMixHelper.GetPriceSpecialSuperVisor(m_commonData.BaseCard.RarityRaw).ToString();	// 必要YG
	}
	#region Interrupt from button.
	/// <summary>
	/// Chooses the request by mode; any other mode sends nothing.
	/// </summary>
	void DidTapMix() {	// 合成
		switch (m_commonData.NowMode) {	// API.
		case CardMixData.Mode.MixNormal:
			CallAPIUpgradeCardByCoach();
			break;

		case CardMixData.Mode.MixLimit:
			CallAPILimitUpgradeBySv();
			break;

		case CardMixData.Mode.MixSpecial:
			CallAPISpecialUpgrade();
			break;
		}
	}

	// 通常合成.
	void CallAPIUpgradeCardByCoach() {
		// The callback unlocks input before it checks for an error, so failures also release it.
		MCUIManager.SharedInstance.LockInput = true;
		var req = NetCommand.REQ_API_UPGRADE_CARD_BY_COACH.ToRequest() as ReqApiUpgradeCardByCoach;
		req.card_index = m_commonData.BaseCard.Index;
		req.target_item_index = m_commonData.TargetItem.Index;
		// Sends the count as it was capped in InitDisp.
		req.target_item_count = m_commonData.TargetItemCount;

		req.ConnectToServer((PELDETRO.Net.NetResponse res) => {
			MCUIManager.SharedInstance.LockInput = false;
			if(res.IsError) {
				return;
			}

			// Request successful.
			var ro = res.ResultObjects.Find(i => i.Key == PELDETRO.Net.ServerClassCode.RocUpgradeCardByCoach).Value as PELDETRO.Net.RocUpgradeCardByCoach;
			if(ro == null) {
				YTSNetManager.DispInvalidROErrorDialog(null);
				return;
			}

			// Looks up the upgraded card in the user's card list by the first CardIndex in the
			// result and stores it as MixedBaseCard, where the effect flow reads it through
			// m_commonData.
			var upgradeBase = System.Array.Find(YTSApp.SharedInstance.MyUser.CardList.List, i => i.Index == ro.CardList[0].CardIndex);
			// 合成後のベースとなる新しい選手データ.
			m_commonData.MixedBaseCard = upgradeBase;

			PlayMixEffect();
		});
	}

	// 限界突破合成.
	void CallAPILimitUpgradeBySv() {
		// Limit mode sends only the base card and item indexes, with no count.
		MCUIManager.SharedInstance.LockInput = true;
		var req = NetCommand.REQ_API_LIMIT_UPGRADE_BY_SV.ToRequest() as ReqApiLimitUpgradeBySv;
		req.card_index = m_commonData.BaseCard.Index;
		req.target_item_index = m_commonData.TargetItem.Index;

		req.ConnectToServer((PELDETRO.Net.NetResponse res) => {
			MCUIManager.SharedInstance.LockInput = false;

			if(res.IsError) {
				return;
			}

			// Request successful.
			var ro = res.ResultObjects.Find (i => i.Key == PELDETRO.Net.ServerClassCode.RocLimitUpgradeBySv).Value as PELDETRO.Net.RocLimitUpgradeBySv;
			if(ro == null) {
				YTSNetManager.DispInvalidROErrorDialog(null);
				return;
			}

			var upgradeBase = System.Array.Find (YTSApp.SharedInstance.MyUser.CardList.List, i => i.Index == ro.CardList[0].CardIndex);
			// 合成後のベースとなる新しい選手データ.
			m_commonData.MixedBaseCard = upgradeBase;

			PlayMixEffect ();
		});
	}

	// 特別合成.
	void CallAPISpecialUpgrade() {
		MCUIManager.SharedInstance.LockInput = true;
		// Sends the same fields as limit mode, under its own command.
		var req = NetCommand.REQ_API_SPECIAL_UPGRADE.ToRequest() as ReqApiSpecialUpgrade;
		req.card_index = m_commonData.BaseCard.Index;
		req.target_item_index = m_commonData.TargetItem.Index;

		req.ConnectToServer((PELDETRO.Net.NetResponse res) => {
			MCUIManager.SharedInstance.LockInput = false;

			if(res.IsError) {
				return;
			}

			// Request successful.
			var ro = res.ResultObjects.Find (i => i.Key == PELDETRO.Net.ServerClassCode.RocSpecialUpgrade).Value as PELDETRO.Net.RocSpecialUpgrade;
			if(ro == null) {
				YTSNetManager.DispInvalidROErrorDialog(null);
				return;
			}

			var upgradeBase = System.Array.Find (YTSApp.SharedInstance.MyUser.CardList.List, i => i.Index == ro.CardList[0].CardIndex);
			// 合成後のベースとなる新しい選手データ.
			m_commonData.MixedBaseCard = upgradeBase;

			PlayMixEffect ();
		});
	}

	void PlayMixEffect() {
		// Hides and restores the same objects as the card confirmation screen but runs the item
		// variant of the effect flow; everything is shown again before the change to the result
		// screen.
		Dock.SharedInstance.IsVisible = false;
		var hud = FindObjectOfType(typeof(View_CardMix_HUD)) as View_CardMix_HUD;
		if(hud != null) {
			hud.gameObject.SetActive(false);
		}
		gameObject.SetActive(false);	// OFFにしないとドックのボタンを押されて前画面に戻ってしまう.
		var flow = new CardMixEffectFlow();
		flow.StartWithCardMixByItem(m_commonData, () => {
			Dock.SharedInstance.IsVisible = true;
			gameObject.SetActive(true);
			if(hud != null) {
				hud.gameObject.SetActive(true);
			}

			m_commonData.ChangeScreen(CardMixData.Screen.Result);
		});
	}

	void DidTapBack() {	// もどる
		// Clears the chosen item and its count so no earlier choice stays in the shared data.
		m_commonData.TargetItem = null;
		m_commonData.TargetItemCount = 0;
		m_commonData.ChangeScreen(CardMixData.Screen.SelectItem);
	}
	#endregion
}
