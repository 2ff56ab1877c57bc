/*
 * Shows a card that can't be selected, with its name, its rarity and the message the caller passes
 * in. It has no callback, and back only closes it.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// カードの選択不可を知らせるダイアログです。
/// </summary>
public class Dialog_PresentBoxCardSellNot : MCView
{
	public GameObject CardAnchor;
	
	// static objects
	
	/// <summary>
	/// Class functions.
	/// </summary>
	public static Dialog_PresentBoxCardSellNot Create()
	{
		GameObject clone = Instantiate(Resources.Load("_PresentBox/Dialog_PresentBoxCardSellNot")) as GameObject;
		
		Dialog_PresentBoxCardSellNot dialog = clone.GetComponent<Dialog_PresentBoxCardSellNot>();
		
		return dialog;
	}
	
	
	
	/// <summary>
	/// Constructor/Destructor
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	

	/// <summary>
	/// Data intialization.
	/// </summary>
	public void Init(PlayerCard card, string message)
	{
		InitInternalLabel();

		Labels["PGM_CardName"].text = string.Format("{0} ({1})", card.FullName, card.Rarity.GetFullName());
		Labels["PGM_CardType"].text = message;

		// 小さいカード
		CardSmall.CreateForSprite(card, smallCard =>
			{
				// The small card image loads asynchronously; an image that arrives after the
				// dialog is destroyed is destroyed too, rather than parented to CardAnchor.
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
	private void DidTapBack()
	{
		Destroy(this.gameObject);
	}
}
