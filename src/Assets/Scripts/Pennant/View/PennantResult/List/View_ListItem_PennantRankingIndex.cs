/*
 * Sets up a ranking index row: it either hides the no-game mask or fills the mask with pending
 * text, and it can add a prize icon that PlayPrizeIconAnimation scales.
 */
using UnityEngine;
using PELDETRO.Pennant;
using PELDETRO.PennantResult;

public class View_ListItem_PennantRankingIndex : MCView
{	
	public GameObject maskNoGame;
	public GameObject PrizeIconAnchor;

	private View_PrizeGetIcon prizeIcon;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void InitDisp(bool isPreinitiation)
	{
		if (isPreinitiation)
		{
			this.maskNoGame.GetComponent<View_PreinitiationPennant>().InitDisp(PennantLocalizeText.GetPennantPendingStr(), string.Empty);
		}
		else
		{
			this.maskNoGame.SetActive(false);
		}
	}

	public void InitDispMatchList(bool isPreinitiation, bool isIncludeMyTeam)
	{
		// The icon exists only when the player's team is included; otherwise prizeIcon stays null
		// and the animation call does nothing.
		if (isIncludeMyTeam)
		{
			prizeIcon = View_PrizeGetIcon.Create(this.PrizeIconAnchor);
		}
		InitDisp(isPreinitiation);
	}

	public void PlayPrizeIconAnimation()
	{
		if(prizeIcon != null)
		{
			prizeIcon.PlayScalingOnly();
		}
	}

}
