/*
 * A leader-card browser for the box gacha. InitDisp builds card IDs from the special card table
 * sorted by view_priority, shows the first card in detail and fills a three-slot page. Tapping a
 * slot calls ResetCardInfo, which shows the card's cost, level, name, stock bar and large image,
 * and then redraws the page so the selected slot is highlighted. m_selectCardID links
 * ResetCardInfo and CreateCard. Up and Down wrap around the pages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class ListItem_BoxGachaLeader : MCView
{
	/// <summary>
	/// One slot of the three-card list: the anchor for its small image, its frame sprite, the card
	/// ID it shows (0 for empty) and the image object it spawned.
	/// </summary>
	public class CardListItem {
		public Transform anchor;
		/// <summary>
		/// 枠
		/// </summary>
		public UISprite sprite;
		/// <summary>
		/// カードID
		/// </summary>
		public ulong cardID;
		/// <summary>
		/// カードオブジェクト
		/// </summary>
		public GameObject cardObject;
	
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CardListItem (Transform _anchor, UISprite _sprite) {
			anchor = _anchor;
			sprite = _sprite;
			// Every slot starts with its frame tinted grey.
			sprite.color = new Color (0.66f, 0.66f, 0.66f, 1f);
		}
	}

	/// <summary>
	/// カードID
	/// </summary>
	private List<ulong> cardList;

	/// <summary>
	/// カードID
	/// </summary>
	public ulong m_selectCardID;
	/// <summary>
	/// 現在のページ番号
	/// </summary>
	public int m_page;
	/// <summary>
	/// 総ページ数
	/// </summary>
	public int m_pageMax;
	/// <summary>
	/// カード画像
	/// </summary>
	public GameObject m_card;

	/// <summary>
	/// 一覧表示
	/// </summary>
	public CardListItem m_item1;
	public CardListItem m_item2;
	public CardListItem m_item3;

	/// <summary>
	/// 表示デザインは、旧デザインか？
	/// </summary>
	bool			m_bOldDesign = false;
	/// <summary>
	/// 飢餓状態表示オブジェクト
	/// </summary>
	GameObject		m_goLeaderInfo;

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init ()
	{
		//設定により、新旧レイアウトを選ぶ
		m_bOldDesign = Screen_BoxGacha.SharedInstance.IsDispOldDesign;
		// This needs m_bOldDesign already set, because that flag decides which status block is
		// destroyed.
		m_goLeaderInfo = GetGameObjectOfDispInfo ();
		
		StartCoroutine (InitDisp () );
	}

	/// <summary>
	/// 初期化
	/// </summary>
	IEnumerator InitDisp () {
		// Yields one frame before the setup below, so it runs after Init has returned.
		yield return null;


		InitInternalLabel ();
		InitInternalSprite ();
		InitInternalButton ();
		
		m_item1 = new CardListItem (transform.Find ("CardSelect/Panel/Card1"), Sprites["SlashLine_b1"]);
		m_item2 = new CardListItem (transform.Find ("CardSelect/Panel/Card2"), Sprites["SlashLine_b2"]);
		m_item3 = new CardListItem (transform.Find ("CardSelect/Panel/Card3"), Sprites["SlashLine_b3"]);
		
		//一覧の作成
		cardList = new List<ulong> ();
		// An empty table leaves cardList empty, and the later read of cardList[0] then throws.
		var param = YTSApp.SharedInstance.ParamManager.GetParam<Tm_box_gacha_get_special_card_list_0>().items;
		var list = new List<Tm_box_gacha_get_special_card_list_0_list> (param);
		//表示順で並び替え
		list.Sort ((i, j) => {
			return i.view_priority - j.view_priority;
		});
		foreach (var item in list) {
			cardList.Add (item.card_id);
		}
		//ページ数
		m_pageMax = (cardList.Count + 2) / 3;
		//リーダーカード情報
		ResetCardInfo (cardList [0]);
		//一覧生成
		ListCreate (0);
		
		//選択ボタン
		Buttons["Card1Button"].target = gameObject;
		Buttons["Card1Button"].functionName = "DidTapCard1Button";
		Buttons["Card2Button"].target = gameObject;
		Buttons["Card2Button"].functionName = "DidTapCard2Button";
		Buttons["Card3Button"].target = gameObject;
		Buttons["Card3Button"].functionName = "DidTapCard3Button";
		//ページの切り替え
		Buttons["Up"].target = gameObject;
		Buttons["Up"].functionName = "DidTapUp";
		Buttons["Down"].target = gameObject;
		Buttons["Down"].functionName = "DidTapDown";
	}

	/// <summary>
	/// 表示情報オブジェクト取得
	/// </summary>
	/// <returns></returns>
	private GameObject GetGameObjectOfDispInfo()
	{
		Transform transOld = transform.Find("CardStatus");
		Transform transNew = transform.Find("CardStatusNew");
		// If either status child is missing, neither is destroyed and null is returned, which
		// ResetCardInfo treats as having no stock bar.
		if (transOld == null || transNew == null) {
			return null;
		}
		GameObject	goOld = transOld.gameObject;
		GameObject	goNew = transNew.gameObject;
		if (m_bOldDesign) {
			// The unused layout is destroyed and the kept one is made active.
			Destroy (goNew);
			goNew = null;
			goOld.SetActive (true);
		} else {
			Destroy (goOld);
			goOld = null;
			goNew.SetActive (true);
		}

		return (m_bOldDesign ? goOld : goNew );
	}
	
	/// <summary>
	/// カードIDの取得
	/// </summary>
	/// <returns></returns>
	public ulong GetCardID (int index)
	{
		// An index past the end gives 0, which CreateCard and DidTapSelectItem treat as an empty
		// slot.
		if (index >= cardList.Count){
			return 0;
		}
		return cardList[index];
	}
	
	
	/// <summary>
	/// カード情報のリセット
	/// </summary>
	public void ResetCardInfo (ulong cardID)
	{
		m_selectCardID = cardID;
		var card = new PlayerCard (cardID);
		var stock = Screen_BoxGacha.SharedInstance.GetStockNowLeader (cardID);
		var info = Screen_BoxGacha.SharedInstance.GetLeaderCardInfo (cardID);
		// If either record is missing, the labels, bar and image keep their old values, but
		// m_selectCardID has already changed.
		if (stock == null || info == null) {
			return;
		}
		var stock1 = stock.Stock;
		var stock2 = info.stock;
		//説明
		Labels["PGM_CostNum"].text = card.Cost.ToString ();
		// Shows the level cap plus the extra levels from evolution, so caps of 50 and 70 display
		// as 50+20.
		Labels["PGM_LevelNum"].text = card.LevelMax.ToString () + "+" + (card.LevelMaxEvo - card.LevelMax).ToString ();
		Labels["PGM_CardName"].text = card.Rarity.GetFullName () + " : " + card.FullName;
		
		if (m_goLeaderInfo != null) {
			//　飢餓状態
			Transform	stockBar = m_goLeaderInfo.transform.Find ("Data/StockBar");
			if (stockBar != null) {
				var stockValue = stockBar.GetComponent<UISlider> ();
				Labels ["PGM_StockNum"].text = stock1 + "/" + stock2;
				// The bar fills to current stock over table stock, so 3 of 12 gives 0.25.
				stockValue.sliderValue = (float)stock1 / stock2;
			}
		}
		
		CardLarge.Create (cardID, obj => {
			// The image loads later; if this view was destroyed in the meantime, the new image is
			// discarded.
			if (this == null){
				Destroy (obj.gameObject);
				return;
			}
			// The previous large image is replaced, so only one hangs under CardHunger.
			if (m_card != null) {
				Destroy (m_card);
			}
			m_card = obj.gameObject;
			//カード画像表示更新
			transform.Find ("CardHunger").gameObject.AddChild (obj.gameObject);
		});
	}
	
	/// <summary>
	/// 右側のカードリストを再セット
	/// </summary>
	public void ResetCardList (ulong cardID1, ulong cardID2, ulong cardID3)
	{
		CreateCard (m_item1, cardID1);
		CreateCard (m_item2, cardID2);
		CreateCard (m_item3, cardID3);
	}
	
/////////////////////////////////////////////////////////////////////////////////////
/// リーダー一覧の処理
	/// <summary>
	/// ページ送りボタン
	/// </summary>
	private void DidTapUp ()
	{
		// m_pageMax is the card count rounded up to threes, so 7 cards give 3 pages and Up from
		// page 0 wraps to page 2.
		var index = m_page - 1;
		if (index < 0) {
			index += m_pageMax;
		}
		// The wrapped index equals the current page only when there is a single page; nothing is
		// redrawn then.
		if (m_page == index) {
			return;
		}
		ListCreate (index);
	}
	
	/// <summary>
	/// ページ送りボタン
	/// </summary>
	private void DidTapDown ()
	{
		var index = m_page + 1;
		if (index >= m_pageMax) {
			index -= m_pageMax;
		}
		if (m_page == index) {
			return;
		}
		ListCreate (index);
	}

	/// <summary>
	/// 一覧の作成
	/// </summary>
	public void ListCreate (int page)
	{
		m_page = page;
		// Page 1 covers card indexes 3, 4 and 5.
		var index = m_page * 3;
		ResetCardList (GetCardID (index), GetCardID (index + 1), GetCardID (index + 2));
	}
	
	/// <summary>
	/// 一覧選択
	/// </summary>
	private void DidTapCard1Button ()
	{
		DidTapSelectItem(m_item1);
	}
	
	/// <summary>
	/// 一覧選択
	/// </summary>
	private void DidTapCard2Button ()
	{
		DidTapSelectItem(m_item2);
	}

	/// <summary>
	/// 一覧選択
	/// </summary>
	private void DidTapCard3Button ()
	{
		DidTapSelectItem(m_item3);
	}

	/// <summary>
	/// 選択処理
	/// </summary>
	private void DidTapSelectItem (CardListItem item)
	{
		// Empty slots hold 0 and ignore taps.
		if (item.cardID == 0) {
			return;
		}
		
		ResetCardInfo (item.cardID);
		// Redrawing the same page moves the white frame to the new selection without reloading
		// unchanged images.
		ListCreate (m_page);
	}

////////////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// 作成
	/// </summary>
	public void CreateCard (CardListItem item, ulong cardID)
	{
		// The frame is set before the early return, so a change of highlight applies even when the
		// slot keeps its card.
		if (cardID == m_selectCardID) {
			item.sprite.spriteName = "SlashLine_w";
		} else {
			item.sprite.spriteName = "SlashLine_b";
		}

		if (item.cardID == cardID) {
			return;
		}
		item.cardID = cardID;
		if (item.cardObject != null) {
			Destroy (item.cardObject);
		}
		
		// An ID of 0 clears the slot and spawns nothing.
		if (item.cardID == 0) {
			return;
		}

		CardSmall.CreateForSprite (new PlayerCard (item.cardID), obj => {
			// As in ResetCardInfo, a late image for a destroyed view is thrown away.
			if (this == null){
				Destroy (obj.gameObject);
				return;
			}
			item.cardObject = obj.gameObject;
			item.anchor.gameObject.AddChild (obj.gameObject);			
		});
	}
}
