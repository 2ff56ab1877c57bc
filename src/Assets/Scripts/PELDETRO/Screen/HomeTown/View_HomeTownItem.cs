/*
 * Fills one area button on the hometown main view. The name, area icon and rank icon come from
 * Screen_HomeTown's static helpers, and the attached UIButtonMessage sends functionName to target
 * when tapped.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class View_HomeTownItem : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public void Init(int area, int rank, GameObject target, string functionName)
	{
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();

		Labels["PGM_Name"].text		= Screen_HomeTown.GetAreaName(area);
		Sprites["icon"].spriteName	= Screen_HomeTown.GetAreaIconName(area);
		Sprites["RankIcon"].spriteName	= Screen_HomeTown.GetRankIconName(rank);

		UIButtonMessage button = GetComponent<UIButtonMessage>();
		button.target		= target;
		button.functionName	= functionName;
	}
}
