/*
 * Fills one row of the MVP detail list with a league medal, the season and award name, the player
 * with rarity, and five labelled stats. Fielders and pitchers share the five value fields. They
 * differ in how the first value is formatted and in which stat labels are shown.
 */
using UnityEngine;
using PELDETRO;

public class View_ListItem_UserPageCollectionDetailMVP : MCView
{
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init( PELDETRO.CollectionPlayerInfo info, PELDETRO.UserPageHelper.LeagueType league, PELDETRO.UserPageHelper.AwardType award )
    {
        InitInternalLabel();
        InitInternalSprite();

        // ƒƒ_ƒ‹•\Ž¦Ø‚è‘Ö‚¦
        var medalName = league == PELDETRO.UserPageHelper.LeagueType.Premire ? "medal_mvp_00" : "medal_mvp_01";
        Sprites[ "Medal" ].spriteName = medalName;

        // ƒ^ƒCƒgƒ‹ÝŒÅ
        var ssNum = PennantLocalizeText.GetSeasonNumString( info.SeasonNum );
        var awardName = Localization.instance[ "COLLECTION_MVP_" + award.ToString() ];
        Labels[ "PGM_LabelTitle" ].text = ssNum + " " + awardName;

        // ´¼Þ²Ä–¼¿½Ý
        Labels[ "PGM_PlayerName" ].text = string.Format( "{0} ({1})", info.Player.FullName, info.Player.Rarity.GetFullName() );

        // °¾Ý¸±³°Ý
        var valueStr00 = info.Player.IsTypeFielder ? PennantHelper.ConvRealNumResultString( info.Value00 ) : PennantHelper.ConvERAToDispString( info.Value00 );
        var values = new string[]
        {
            valueStr00,
            info.Value01.ToString(),
            info.Value02.ToString(),
            info.Value03.ToString(),
            info.Value04.ToString(),
        };
        // Stat labels come from title names 0 to 4 for fielders and 5 to 9 otherwise; for example,
        // a pitcher's third label uses index 7.
        var indexOffset = info.Player.IsTypeFielder ? 0 : 5;
        for( int i = 0; i < 5; i++ )
        {
            Labels[ "PGM_Index0" + (i + 1).ToString() ].text = PennantLocalizeText.GetIndividualTitleName( indexOffset + i );
            Labels[ "PGM_Data0" + ( i + 1 ).ToString() ].text = values[ i ];
        }
    }
}
