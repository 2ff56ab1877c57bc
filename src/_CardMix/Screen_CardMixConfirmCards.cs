/*
 * Confirmation screen for mixing a base card with other cards as material. Init stores the shared
 * CardMixData, shows the base card, sorts the materials, fills the labels for normal or limit
 * mode, and pages the materials through a page-skip row. Mix sends the request for the current
 * mode; on success the upgraded card goes back into the shared data, the effect plays with the
 * dock, HUD and screen hidden, and the flow moves to the result screen.
 */
using UnityEngine;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;

// Note: 選択肢確認
public class Screen_CardMixConfirmCards : MCView {
	public GameObject BaseCardAnchor = null;
	public UIList List = null;

	CardMixData m_commonData = null;
	/// <summary>
	/// This is the same array object as m_commonData.PlayersCard, so the sort in InitDisp also
	/// reorders the shared data.
	/// </summary>
	OwnPlayerCard[] m_subCardList = null;

	/// <summary>
	/// Created in InitDisp and re-added at the end of the list after each page rebuild; OnDestroy
	/// unsubscribes from it and destroys it.
	/// </summary>
	View_ListItem_PageSkip m_pageSkip = null;

	protected override void OnDestroy() {
		if(m_pageSkip != null) {
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}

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

		// 合成素材のソートする.
		m_subCardList = m_commonData.PlayersCard;
		// Sorts by rarity, then level, then cost, highest first each time, and breaks remaining
		// ties by earliest CreatedTime; e.g. two cards of equal rarity at levels 5 and 3 put the
		// level 5 card first.
		System.Array.Sort(m_subCardList, (PELDETRO.OwnPlayerCard x, PELDETRO.OwnPlayerCard y) => {
			if(x.Rarity != y.Rarity) {
				return (y.Rarity).CompareTo(x.Rarity);
			}
			else if(x.Level != y.Level) {
				return (y.Level).CompareTo(x.Level);
			}
			else if(x.Cost != y.Cost) {
				return (y.Cost).CompareTo(x.Cost);
			}
			else {
				return (x.CreatedTime).CompareTo(y.CreatedTime);
			}
		});

		switch(m_commonData.NowMode) {
			case CardMixData.Mode.MixNormal:
				{
					var capacity = (int)PELDETRO.Net.YTSParams.GetParamControl().compose_card_count;
					// Shows material count against compose_card_count, e.g. "3/10".
					Labels["PGM_Data0"].text = m_subCardList.Length.ToString() + "/" + capacity.ToString();
					Labels["PGM_DataLabel0"].text = Localization.instance["CARDMIX_NORMAL_CAPTION0"];	// 消費選手

					Labels["PGM_Data1"].text = CardMixHelper.GetPriceNormalCards(m_commonData.PlayersCard).ToString();	// 必要YG.

					// The warning appears when any material's raw rarity is Great or higher.
					var costCardMaxRarity = GetMaxRarity(m_commonData.PlayersCard);
					if(costCardMaxRarity >= PELDETRO.CardRarityRaw.Great) {
						Labels["PGM_Warn"].enabled = true;
						Labels["PGM_Warn"].text = string.Format(Localization.instance["CARDMIX_WARNING18"], PELDETRO.Card_Ext.GetFullName(CardRarityRaw.Great));	// コスト"{0}以上"の消費があると..
					}
					else {
						Labels["PGM_Warn"].enabled = false;
					}
				}
				break;
			case CardMixData.Mode.MixLimit:
				{
					// Shows LevelMaxEvo minus LevelMax, e.g. 60 and 55 give "5/10".
					Labels["PGM_Data0"].text = (m_commonData.BaseCard.LevelMaxEvo - m_commonData.BaseCard.LevelMax).ToString() + "/10";	// 上昇LV.
					Labels["PGM_DataLabel0"].text = Localization.instance["CARDMIX_LIMIT_CAPTION0"];	// 上昇LV.

					var price = CardMixHelper.GetPriceMaxUpCard(m_commonData.BaseCard);
					// When the user's Yp is below the price, the price turns red and the mix
					// button is disabled at the end of this case.
					var canPay = YTSApp.SharedInstance.MyUser.Info.Static.Yp >= price;
					Labels["PGM_Data1"].text = price.ToString();	// 必要YP.
					Labels["PGM_Data1"].color = canPay ? Color.white : Color.red;

					// 上昇回数が違う場合の警告.
					if(m_commonData.BaseCard.LimitUpCount < m_subCardList[0].LimitUpCount) {
						// Compares the base card with the first material after sorting.
						Labels["PGM_Warn"].enabled = true;
						Labels["PGM_Warn"].text = Localization.instance["CARDMIX_WARNING5"];	// 保有している選手LvMAXには..
					}
					else {
						Labels["PGM_Warn"].enabled = false;
					}

					Buttons["MixButton"].SetEnable(canPay);
				}
				break;
		}

		Labels["PGM_Caption"].text = Localization.instance["CARDMIX_CONFIRM_CARD0"];	// 選択した選手はこちらです

		// The row covers every material and starts at page index 0; each page change rebuilds the
		// list through DidChangePage.
		m_pageSkip = View_ListItem_PageSkip.Create();
		m_pageSkip.Init(m_subCardList.Length, 0);
		m_pageSkip.DidChangeEvent += DidChangePage;

		UpdatePage();
	}

	void DidChangePage(View_ListItem_PageSkip sender) {
		UpdatePage();
	}

	void UpdatePage() {
		// リストのクリア.
		List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
		// The page-skip item was taken out of List.Items just before this clear, so the clear
		// skips it; AddListItem below puts it back after the page's cards.
		List.ClearItems(true);

		List.Reposition(true);

		// リストのアイテム生成.
		View_ListItem_Player item = null;
		// Builds only the current page; e.g. top index 20 and length 10 create views for materials
		// 20 to 29.
		var nowPageFirstItemIndex = m_pageSkip.GetNowPageTopIndex();
		for(int i = nowPageFirstItemIndex; i < nowPageFirstItemIndex + m_pageSkip.GetNowPageItemLength(); ++i) {
			item = List.CreateItem(View_ListItem_Player.Prefab).gameObject.GetComponent<View_ListItem_Player>();
			item.Init(m_subCardList[i]);
			item.SetEnableCardSeason();
		}

		m_pageSkip.AddListItem(List);
		List.Reposition(true);
	}

	/// <summary>
	/// Returns the highest RarityRaw, or Normal for an empty array; the sort above reads Rarity
	/// instead.
	/// </summary>
	PELDETRO.CardRarityRaw GetMaxRarity(PELDETRO.OwnPlayerCard[] cards) {
		var ret = PELDETRO.CardRarityRaw.Normal;
		foreach(var i in cards) {
			if(i.RarityRaw > ret) {
				ret = i.RarityRaw;
			}
		}

		return ret;
	}

	#region Interrupt from button.

	void DidTapMix() {	// 合成
		switch(m_commonData.NowMode) {	// API.
			case CardMixData.Mode.MixNormal:
				CallAPIUpgradeCardByCard();
				break;

			case CardMixData.Mode.MixLimit:
				CallAPILimitUpgradeByCard();
				break;
		}
	}

	void CallAPIUpgradeCardByCard() {
		// The response callback unlocks input before it checks for an error, so both the failure
		// and the success path release it.
		MCUIManager.SharedInstance.LockInput = true;
		var req = NetCommand.REQ_API_UPGRADE_CARD_BY_CARD.ToRequest() as ReqApiUpgradeCardByCard;
		req.card_index = m_commonData.BaseCard.Index;
		// Joins every material's Index with commas, e.g. 12, 40 and 7 become "12,40,7".
		req.target_card_index_csv = string.Join(",", m_commonData.PlayersCard.Select(i => i.Index.ToString()).ToArray());

		req.ConnectToServer((PELDETRO.Net.NetResponse obj) => {
			MCUIManager.SharedInstance.LockInput = false;

			if(obj.IsError) {
				return;
			}

			// Request successful.
			var ro = obj.ResultObjects.Find(i => i.Key == PELDETRO.Net.ServerClassCode.RocUpgradeCardByCard).Value as PELDETRO.Net.RocUpgradeCardByCard;
			if(ro == null) {
				YTSNetManager.DispInvalidROErrorDialog(null);
				return;
			}

			// Looks up the upgraded card in the user's card list by the first CardIndex in the
			// result; the effect flow receives it through m_commonData.
			var upgradeBase = System.Array.Find(YTSApp.SharedInstance.MyUser.CardList.List, i => i.Index == ro.CardList[0].CardIndex);
			// 合成後のベースとなる新しい選手データ.
			m_commonData.MixedBaseCard = upgradeBase;

			PlayMixEffect();
		});
	}
	void CallAPILimitUpgradeByCard() {
		MCUIManager.SharedInstance.LockInput = true;
		var req = NetCommand.REQ_API_LIMIT_UPGRADE_BY_CARD.ToRequest() as ReqApiLimitUpgradeByCard;
		req.card_index = m_commonData.BaseCard.Index;
		// Only the first material is sent, which after the sort in InitDisp is the highest-ranked
		// card.
		req.target_card_index = m_commonData.PlayersCard[0].Index;	// とりあえず1枚だけを常に送る..

		req.ConnectToServer((PELDETRO.Net.NetResponse obj) => {
			MCUIManager.SharedInstance.LockInput = false;

			if(obj.IsError) {
				return;
			}

			// Request successful.
			var ro = obj.ResultObjects.Find(i => i.Key == PELDETRO.Net.ServerClassCode.RocLimitUpgradeByCard).Value as PELDETRO.Net.RocLimitUpgradeByCard;
			if(ro == null) {
				YTSNetManager.DispInvalidROErrorDialog(null);
				return;
			}

			var upgradeBase = System.Array.Find(YTSApp.SharedInstance.MyUser.CardList.List, i => i.Index == ro.CardList[0].CardIndex);
			// 合成後のベースとなる新しい選手データ.
			m_commonData.MixedBaseCard = upgradeBase;

			PlayMixEffect();
		});
	}

	void PlayMixEffect() {
		// Hides the dock, the HUD if one exists, and this screen. The completion callback shows
		// them again and only then changes to the result screen.
		Dock.SharedInstance.IsVisible = false;
		var hud = FindObjectOfType(typeof(View_CardMix_HUD)) as View_CardMix_HUD;
		if(hud != null) {
			hud.gameObject.SetActive(false);
		}
		gameObject.SetActive(false);	// OFFにしないとドックのボタンを押されて前画面に戻ってしまう.
		var flow = new CardMixEffectFlow();
		flow.StartWithCardMixByCard(m_commonData, () => {
			Dock.SharedInstance.IsVisible = true;
			gameObject.SetActive(true);
			if(hud != null) {
				hud.gameObject.SetActive(true);
			}

			m_commonData.ChangeScreen(CardMixData.Screen.Result);
		});
	}

	void DidTapBack() {	// 戻る, or つぎへ.
		// Returns without clearing anything in the shared data.
		m_commonData.ChangeScreen(CardMixData.Screen.SelectCard);
	}

	#endregion

	#region Tutorial.
	/// <summary>
	/// Does nothing outside the tutorial. Inside the tutorial it skips InitDisp and plays the
	/// effect at once, so no labels or list are set up.
	/// </summary>
	public void Init_Tutorial(CardMixData data) {
		if(YTSApp.SharedInstance.IsTutorial == false) {
			return;
		}

		m_commonData = data;

		// 即時合成. 
		PlayMixEffect();
	}
	#endregion
}
