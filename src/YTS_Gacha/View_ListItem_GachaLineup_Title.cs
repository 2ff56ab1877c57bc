/*
 * Sets the title cell's team logo and a team-name sprite named "Team" plus the numeric team ID (ID
 * 3 gives "Team3"), sizes that sprite to its image, and picks one of two subtitle sprites by
 * bLegends.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// ガチャ特集ちーむ名表示ビュー
/// </summary>
public class View_ListItem_GachaLineup_Title : MCView
{
    /// <summary>初期化</summary>
    /// <param name="teamID">チームID</param>
    public void Init(TeamID teamID, bool bLegends)
    {
        InitInternalSprite();
        Sprites["Logo"].spriteName = teamID.ToSpriteNameOfLogoS();
        Sprites["TeamName"].spriteName = "Team" + ((int)teamID).ToString();
        Sprites["TeamName"].MakePixelPerfect();
        Sprites["SubTitle"].spriteName = bLegends ? "GachaLineUp_Title_LEText" : "GachaLineUp_Title_12Text";
    }
}
