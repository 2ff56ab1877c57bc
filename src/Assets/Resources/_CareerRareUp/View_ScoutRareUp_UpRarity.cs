/*
 * Sets the rarity label sprite from the rarity's short name, then resizes the sprite to its native
 * size.
 */
using UnityEngine;
using PELDETRO;

public class View_ScoutRareUp_UpRarity : YTSView
{
	public void InitDisp(CardRarity rarity)
	{
        InitInternalSprite();
		Sprites["RareText"].spriteName = "Rare_Text_" + rarity.GetShortName();
		Sprites["RareText"].MakePixelPerfect();
	}
}
