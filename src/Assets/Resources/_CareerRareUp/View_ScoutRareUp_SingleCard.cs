/*
 * Loads a large card asynchronously and parents it under CardAnchor.
 */
using UnityEngine;
using PELDETRO;

public class View_ScoutRareUp_SingleCard : YTSView
{
	public GameObject CardAnchor;

	public void Init(PlayerCard card)
	{
		CardLarge.Create(
			card.ID,
			obj =>
			{
				// The view may be destroyed before loading finishes; in that case the late card is
				// discarded.
				if (this.IsDestroyed)
				{
					Destroy(obj.gameObject);
					return;
				}
				MCUIManager.AddChild(this.CardAnchor, obj.gameObject);
			});
	}
}
