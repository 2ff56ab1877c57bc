/*
 * Confirms selling a batch of presented cards at once. Init shows the card count and the total
 * price from CardSellHelper. Sell first checks that the points would stay within the cap, then
 * sends every item's index in one request. On success it runs the callback and closes, and back
 * closes without selling.
 */
using UnityEngine;
using System;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;

public class Dialog_PresentBoxCardSellAllConfirm : MCView
{
	// static objects

	// common datas
	private PresentItem[] m_items;
	private int m_price;
	private Action m_didEnd;



	/// <summary>
	/// Class functions.
	/// </summary>
	public static Dialog_PresentBoxCardSellAllConfirm Create()
	{
		GameObject clone = Instantiate(Resources.Load("_PresentBox/Dialog_PresentBoxCardSellAllConfirm")) as GameObject;
		
		Dialog_PresentBoxCardSellAllConfirm dialog = clone.GetComponent<Dialog_PresentBoxCardSellAllConfirm>();
		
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
	public void Init(PresentItem[] items, Action didEnd = null)
	{
		m_items = items;
		m_didEnd = didEnd;
		
		InitInternalLabel();

		// The total is kept in m_price for the cap check in DidTapSell; the "#,0" format shows
		// 12345 as "12,345".
		m_price = CardSellHelper.GetPriceSellCards(m_items);

		Labels["PGM_Card"].text = m_items.Length.ToString();
		Labels["PGM_YP"].text = m_price.ToString("#,0");
	}

	/// <summary>
	/// Event.
	/// </summary>
	private void DidTapSell()
	{

		// 売ったとき9999万点を越えたら抜ける
		int nowYp = YTSApp.SharedInstance.MyUser.Info.Static.Yp;
		// Example: holding 99,999,000 and selling for 1,500 gives 100,000,500, which is over the
		// cap, so the error dialog opens and no request is sent; dismissing it destroys this
		// dialog as well.
		if (nowYp + m_price > 99999999) {
			View_DialogClose popup = CommonDialogFactory.CreateSystemErrorWithClose();
			popup.Init(Localization.instance["PRESENTBOX_CARDSELL_ERROR_OVER_YP"], () => {
				Destroy(this.gameObject);
			});
			return;
		}

		ReqApiSellPresentCard req = NetCommand.REQ_API_SELL_PRESENT_CARD.ToRequest() as ReqApiSellPresentCard;
		// Indexes 3, 7 and 12 produce the CSV "3,7,12".
		req.present_index_csv = string.Join(",", m_items.Select(i => i.Index.ToString()).ToArray());

		req.ConnectToServer(res => {

			// The callback runs only after a successful reply to a live dialog; on an error the
			// dialog stays open.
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
