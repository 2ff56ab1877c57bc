/*
 * Picks the rarity banner text for a rare-up result by scanning the raw rarity of every card and
 * setting the matching sprite.
 */
using UnityEngine;
using PELDETRO;

public class View_ScoutRareUp_RareGet : YTSView
{
	enum RareType
	{
		Rare,
		SuperRare,
		LEGEND,
	}
	
	public void InitDisp(ScoutRareUpData data)
	{
        InitInternalSprite();
		var type = this.GetRareType(data);
		// The sprite name is the prefix plus the enum name, for example StepUp_Text_LEGEND.
		Sprites["StepUp_Text_Rare"].spriteName = "StepUp_Text_" + type.ToString();
		Sprites["StepUp_Text_Rare"].MakePixelPerfect();
	}

	private RareType GetRareType(ScoutRareUpData data)
	{
		// Priority is UltraStar, then Legend, and anything else gives Rare; for example, a Legend
		// card plus an UltraStar card gives SuperRare.
		bool islegend = false;
		bool isUltrastar = false;
		bool isSuper = false;
		foreach (var item in data.RareUpCardList)
		{
			if (item.Card.RarityRaw == CardRarityRaw.UltraStar)
			{
				isUltrastar = true;
			}
			else if (item.Card.RarityRaw == CardRarityRaw.Legend)
			{
				islegend = true;
			}
			else if (item.Card.RarityRaw == CardRarityRaw.SuperStar)
			{
				isSuper = true;
			}
		}

		if (isUltrastar)
		{
			return RareType.SuperRare;
		}
		else if (islegend)
		{
			return RareType.LEGEND;
		}
		else if (isSuper)
		{
			return RareType.Rare;
		}
		else
		{
			return RareType.Rare;
		}
	}
}
