/*
 * Confirms selling one presented card. Init shows the card's name with its rarity, the price
 * computed from the card and its skill, and a small card image that loads asynchronously. Sell
 * applies the same point cap check as the batch dialog, then sends only this item's index. On
 * success it runs the callback and closes, and back closes without selling.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// カードの売却確認画面。
/// 売却確認ダイアログ。「売却する」「このカードを売らない」の2つのボタンが存在する。
/// </summary>
public class Dialog_PresentBoxCardSellConfirm : MCView
{
	public GameObject CardAnchor;

	// static objects
	
	// common datas
	private PresentItem m_item;
	private int m_price;
	private Action m_didEnd;



	/// <summary>
	/// Class functions.
	/// </summary>
	public static Dialog_PresentBoxCardSellConfirm Create()
	{
		GameObject clone = Instantiate(Resources.Load("_PresentBox/Dialog_PresentBoxCardSellConfirm")) as GameObject;
		
		Dialog_PresentBoxCardSellConfirm dialog = clone.GetComponent<Dialog_PresentBoxCardSellConfirm>();
		
		return dialog;
	}
	
	
	
	/// <summary>
	/// Constructor/Destructor
	/// </summary>
	protected override void OnDestroy()
	{
		m_didEnd = null;
		
		base.OnDestroy();
	}
	

	/// <summary>
	/// Data intialization.
	/// </summary>
	public void Init(PresentItem item, Action didEnd = null)
	{
		m_item = item;
		m_didEnd = didEnd;
		
		InitInternalLabel();

		PlayerCard card = item.GetCardInfo();
		PlayerSkill skill = item.GetCardSkill();

		// The price is kept in m_price so DidTapSell can check the cap against the same value the
		// dialog shows.
		m_price = CardSellHelper.GetPriceSellCard(card, skill);

		Labels["PGM_CardName"].text = string.Format("{0} ({1})", card.FullName, card.Rarity.GetFullName());
		Labels["PGM_YP"].text = m_price.ToString("#,0");

		// 小さいカード
		CardSmall.CreateForSprite(card, smallCard =>
			{
				// The image arrives through a callback; if the dialog was destroyed in the
				// meantime, the new image is destroyed instead of being attached to CardAnchor.
				if(IsDestroyed)
				{
					Destroy(smallCard.gameObject);
					return;
				}

				MCUIManager.AddChild(CardAnchor, smallCard.gameObject);
			});
	}


	/// <summary>
	/// Event.
	/// </summary>	
	private void DidTapSell()
	{

		// 売ったとき9999万点を越えたら抜ける
		int nowYp = YTSApp.SharedInstance.MyUser.Info.Static.Yp;
		// Same cap as the batch sale: for example, 99,990,000 plus 20,000 exceeds 99,999,999, so
		// the sale stops here.
		if (nowYp + m_price > 99999999) {
			View_DialogClose popup = CommonDialogFactory.CreateSystemErrorWithClose();
			popup.Init(Localization.instance["PRESENTBOX_CARDSELL_ERROR_OVER_YP"], () => {
				Destroy(this.gameObject);
			});
			return;
		}

		ReqApiSellPresentCard req = NetCommand.REQ_API_SELL_PRESENT_CARD.ToRequest() as ReqApiSellPresentCard;
		// A single index, so the CSV holds one value with no comma.
		req.present_index_csv = m_item.Index.ToString();

		req.ConnectToServer(res => {

			// No callback runs on an error or after destruction, so the caller hears only of a
			// completed sale.
			if(IsDestroyed || res.IsError)
			{
				return;
			}

			if (m_didEnd != null)
			{
				m_didEnd();
			}

			Destroy(this.gameObject);
		});
	}

	private void DidTapBack()
	{
		Destroy(this.gameObject);
	}
}
