/*
 * Shows the cards chosen for sale as a sorted, paged list with the selection count, total price
 * and a rarity warning, then either sends the sale or returns to card selection. Init must receive
 * the shared CardSellData with TargetCardList already set. Selling records the YP balance first,
 * calls the sell API, and on success opens the finish dialog. Closing that dialog resets the
 * selection and switches back to the SelectCard screen.
 */
using UnityEngine;
using System;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;

public class Screen_CardSellConfirm : MCView
{
	public UIList List;
	public GameObject ButtonPrefab;
	public GameObject FinishDialogPrefab;

	private CardSellData m_commonData;
	private int m_beforeSellYP;
	private OwnPlayerCard[] m_sellCardList;
	private View_ListItem_PageSkip m_pageSkip;
	private MCSimpleView m_buttonView;

	protected override void OnDestroy ()
	{
		if (m_pageSkip != null)
		{
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}
		
		base.OnDestroy ();
	}

	public void Init(CardSellData data)
	{
		m_commonData = data;
		InitDisp ();
	}
	
	private void InitDisp()
	{
		InitInternalLabel ();
		InitInternalButton ();

		// The shared array itself is sorted below, so TargetCardList ends up in the same order.
		m_sellCardList = m_commonData.TargetCardList;
		
		// 売却対象カードリストソート(レア度降順 > レベル降順 > コスト降順 > 作成日時昇順)
		Array.Sort(m_sellCardList, (OwnPlayerCard x, OwnPlayerCard y) => {
			// Higher rarity comes first, then higher level, then higher cost; remaining ties put
			// the older CreatedTime first.
			if (x.Rarity != y.Rarity)
				return y.Rarity.CompareTo(x.Rarity);
			if (x.Level != y.Level)
				return y.Level.CompareTo(x.Level);
			if (x.Cost != y.Cost)
				return y.Cost.CompareTo(x.Cost);
			return x.CreatedTime.CompareTo(y.CreatedTime);
		});

		// パラメータ取得
		int param_control = YTSParams.GetParamControl().sale_card_count;

		// 一覧下
		Labels ["PGM_Selects"].text = m_sellCardList.Length.ToString() + "/" + param_control.ToString();
		Labels ["PGM_Price"  ].text = CardSellHelper.GetPriceSellCards(m_sellCardList) +"YP";

		// 警告
		CardRarityRaw rarity = GetMaxRarity(m_sellCardList);
		// The warning label keeps its enabled state and receives the formatted text only when a
		// card of Great rarity or higher is present.
		if (rarity < CardRarityRaw.Great)
		{
			// 警告なし
			Labels["PGM_WarningText"].enabled = false;
		}
		else
		{
			// レア以上が含まれている
			Labels ["PGM_WarningText"].text = string.Format(Localization.instance["CARDMIX_WARNING18"], 
			                                                                 Card_Ext.GetFullName(CardRarityRaw.Great));
		}

		// リスト作成 -----
		m_pageSkip = View_ListItem_PageSkip.Create ();
		// The page control starts on the first page over all chosen cards. When the page changes,
		// it rebuilds the rows through DidChangePage.
		m_pageSkip.Init (m_sellCardList.Length, 0);
		m_pageSkip.DidChangeEvent += DidChangePage;

		// ボタン
		m_buttonView = List.CreateItem(ButtonPrefab).GetComponent<MCSimpleView>();
		m_buttonView.InitButton();
		m_buttonView.InitLabel();
		m_buttonView.Buttons["SellButton"].target = this.gameObject;
		m_buttonView.Buttons["CancelButton"].target = this.gameObject;

		UpdatePage ();
	}

	void DidChangePage(View_ListItem_PageSkip sender)
	{
		UpdatePage ();
	}

	void UpdatePage()
	{
		// リスト一旦削除と再表示
		List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
		List.Items.Remove(m_buttonView.GetComponent<UIListItem>());

		List.ClearItems (true);
		List.Reposition (true);
		
		// 売却対象カードリスト作成
		View_ListItem_Player listItem;
		// Example: on a page starting at index 10 with 5 rows, cards 10 to 14 of the sorted list
		// are shown.
		int topIndex = m_pageSkip.GetNowPageTopIndex ();
		for (int i = 0; i < m_pageSkip.GetNowPageItemLength (); i++)
		{
			listItem = List.CreateItem(View_ListItem_Player.Prefab).gameObject.GetComponent<View_ListItem_Player> ();
			listItem.Init (m_sellCardList[topIndex + i]);
			listItem.SetEnableCardSeason ();
		}

		// レイアウト最後に追加 ----------
		m_pageSkip.AddListItem (List);
		List.AddItem (m_buttonView.GetComponent<UIListItem> ());
		
		List.Reposition (true);
	}

	private void CallApiSellCard(Action didEnd)
	{
		// Input stays locked until the server answers, whether or not the request failed.
		MCUIManager.SharedInstance.LockInput = true;
		ReqApiSellCard req = NetCommand.REQ_API_SELL_CARD.ToRequest() as ReqApiSellCard;
		// Card indexes are sent as one comma-separated string, for example "3,17,42".
		req.card_index_csv = string.Join(",", m_commonData.TargetCardList.Select(i => i.Index.ToString()).ToArray());

		req.ConnectToServer((PELDETRO.Net.NetResponse obj)=> 
		    {
				MCUIManager.SharedInstance.LockInput = false;
				// If the request errors, or this screen was destroyed in the meantime, no finish
				// dialog is opened.
				if (obj.IsError || IsDestroyed)
					return;
				if (didEnd != null)
					didEnd();
			});
	}

	private void SellCompleteDialog()
	{
		var prefab = Resources.Load ("_CardSell/Dialog_CardSellFinish") as GameObject;
		Dialog_CardSellFinish dialog = MCUIManager.CreateChild (this.gameObject, prefab).GetComponent<Dialog_CardSellFinish>();
		dialog.Init (m_beforeSellYP, ()=>{
			// はい
			m_commonData.SelectCardLastPageIndex = 0;
			m_commonData.TargetCardList = null;
			m_commonData.ChangeScreen(CardSellData.Screen.SelectCard);
		});
	}

	private CardRarityRaw GetMaxRarity(OwnPlayerCard[] cards)
	{
		CardRarityRaw max = CardRarityRaw.Normal;
		foreach (OwnPlayerCard card in cards) {
			if(card.RarityRaw > max)
				max = card.RarityRaw;
		}
		
		return max;
	}

	private void DidTapSell()
	{
		// 売却前の情報を取る
		PELDETRO.Net.RocPlayerSync statusInfo = YTSApp.SharedInstance.MyUser.Info.Static;
		int sellYP = CardSellHelper.GetPriceSellCards (m_commonData.TargetCardList);

		// YPオーバーチェック
		if (statusInfo.Yp + sellYP > 99999999) {
			// YPオーバーすることに対する警告ダイアログを出す
			View_DialogYesNo dialog = CommonDialogFactory.CreateSystemWithYesNo ();
			dialog.Init (Localization.instance ["CARDSELL_OVERFLOW"]);
			dialog.DidTapYesEvent += () => {	// はいボタン
				Destroy (dialog.gameObject);
				m_beforeSellYP = statusInfo.Yp;
				CallApiSellCard (() => {
					SellCompleteDialog ();
				});
			};
			dialog.DidTapNoEvent += () => {		// いいえボタン
				Destroy (dialog.gameObject);
			};
		} else {
			m_beforeSellYP = statusInfo.Yp;
			CallApiSellCard (() => {
				SellCompleteDialog ();
			});
		}
	}

	private void DidTapCancel()
	{
		// カードセレクト画面に戻る
		m_commonData.ChangeScreen (CardSellData.Screen.SelectCard);
	}
}
