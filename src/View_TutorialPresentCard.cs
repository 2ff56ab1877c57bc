/*
 * On Awake, shows the player's owned card with Index 26 as a CardLarge at 70% scale under
 * CardAnchor.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// チュートリアル用プレゼントカード表示
/// </summary>
public class View_TutorialPresentCard : MCView
{
	public UnityEngine.GameObject CardAnchor;
	
	public void Awake(){
		
		// インデックスが26のカードを配置
		IEnumerable<PELDETRO.OwnPlayerCard> cards = YTSApp.SharedInstance.MyUser.CardList.List.Where(i => i.Index == 26);
		System.Action<CardLarge> didCreate = (card)=>
		{
			// The create callback may run after this view is destroyed; the card is then destroyed
			// instead of attached.
			if(IsDestroyed)
			{
				GameObject.Destroy(card.gameObject);
				return;
			}
			
			MCUIManager.AddChild(this.CardAnchor, card.gameObject);
			card.transform.localScale = new UnityEngine.Vector3(0.7f, 0.7f, 1f);
		};
		// First() throws if no owned card has Index 26; when there are several, only the first
		// match is shown.
		CardLarge.Create ( cards.First().ID, didCreate);
                		
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}
}
