/*
 * Shows a card's name, its rarity, a caller message and a small card image, and offers two
 * buttons. OK runs the optional callback and closes, while back closes without running it.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Net;

public class Dialog_PresentBoxCardSellProtect : MCView
{
	public GameObject CardAnchor;
	
	// static objects
	
	// common datas
	private Action m_didEnd;



	/// <summary>
	/// Class functions.
	/// </summary>
	public static Dialog_PresentBoxCardSellProtect Create()
	{
		GameObject clone = Instantiate(Resources.Load("_PresentBox/Dialog_PresentBoxCardSellProtect")) as GameObject;
		
		Dialog_PresentBoxCardSellProtect dialog = clone.GetComponent<Dialog_PresentBoxCardSellProtect>();
		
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
	public void Init(PlayerCard card, string message, Action didEnd = null)
	{
		m_didEnd = didEnd;

		InitInternalLabel();

		Labels["PGM_CardName"].text = string.Format("{0} ({1})", card.FullName, card.Rarity.GetFullName());
		Labels["PGM_CardType"].text = message;
		
		// 小さいカード
		CardSmall.CreateForSprite(card, smallCard =>
			{
				// An image that arrives after the dialog is gone is discarded rather than attached
				// to CardAnchor.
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
	private void DidTapOk()
	{
		if (m_didEnd != null)
		{
			m_didEnd();
		}
		
		Destroy(this.gameObject);
	}
	
	private void DidTapBack()
	{
		Destroy(this.gameObject);
	}
}
