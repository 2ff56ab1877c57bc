/*
 * Fills one row of the title detail list. The row shows a medal sprite chosen by league and title,
 * the season and title name, and the player's name with rarity. It also shows the stat label and
 * the stat value for that title. The value comes from one of the five numbered fields on the
 * player info, chosen by title type.
 */
using UnityEngine;
using PELDETRO;

public class View_ListItem_UserPageCollectionDetailTitle : MCView
{
    private PELDETRO.CollectionPlayerInfo m_info;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init( PELDETRO.CollectionPlayerInfo info, UserPageHelper.LeagueType league, UserPageHelper.TitleType title )
    {
        m_info = info;
        InitInternalLabel();
        InitInternalSprite();

        // ƒƒ_ƒ‹•\Ž¦Ø‚è‘Ö‚¦
        Sprites[ "Medal" ].spriteName = GetMedalSpriteName( league, title );

        // ƒ^ƒCƒgƒ‹ÝŒÅ
        var ssNum = PennantLocalizeText.GetSeasonNumString( info.SeasonNum );
        var titleName = UserPageHelper.GetTitleName( title );
        Labels[ "PGM_LabelTitle" ].text = ssNum + " " + titleName;

        // ´¼Þ²Ä–¼¿½Ý
        Labels[ "PGM_PlayerName" ].text = string.Format( "{0} ({1})", info.Player.FullName, info.Player.Rarity.GetFullName() );

        // °Ãð²
        Labels[ "PGM_Index01" ].text = UserPageHelper.GetStatsName( title );

        // °¾Ý¸±³°Ý
        Labels[ "PGM_Data01" ].text = GetTitleValue( title );
    }

    // Internal.

    private string GetTitleValue( UserPageHelper.TitleType title )
    {
        // Each title maps to one stored value. Batting average and earned run average both read
        // Value00 but use different formatters, while pairs such as home runs and wins share a
        // field. Any title not listed shows "0".
        switch( title )
        {
            case UserPageHelper.TitleType.BattingAverage:
                return PennantHelper.ConvRealNumResultString( m_info.Value00 ).ToString();
            case UserPageHelper.TitleType.Homeruns:
            case UserPageHelper.TitleType.Wins:
                return m_info.Value01.ToString();
            case UserPageHelper.TitleType.RunBattedIn:
            case UserPageHelper.TitleType.StrikeOuts:
                return m_info.Value02.ToString();
            case UserPageHelper.TitleType.StolenBase:
            case UserPageHelper.TitleType.Hold:
                return m_info.Value03.ToString();
            case UserPageHelper.TitleType.Hits:
            case UserPageHelper.TitleType.Saves:
                return m_info.Value04.ToString();
            case UserPageHelper.TitleType.EarnedRunAverage:
                return PennantHelper.ConvERAToDispString( m_info.Value00 ).ToString();
        }
        return "0";
    }

    private string GetMedalSpriteName( UserPageHelper.LeagueType league, UserPageHelper.TitleType title )
    {
        var namePart = string.Empty;
        switch( title )
        {
            case UserPageHelper.TitleType.BattingAverage: namePart = "avg"; break;
            case UserPageHelper.TitleType.Homeruns: namePart = "hr"; break;
            case UserPageHelper.TitleType.RunBattedIn: namePart = "rbi"; break;
            case UserPageHelper.TitleType.StolenBase: namePart = "sb"; break;
            case UserPageHelper.TitleType.Hits: namePart = "h"; break;
            case UserPageHelper.TitleType.EarnedRunAverage: namePart = "era"; break;
            case UserPageHelper.TitleType.Wins: namePart = "w"; break;
            case UserPageHelper.TitleType.StrikeOuts: namePart = "so"; break;
            case UserPageHelper.TitleType.Hold: namePart = "hld"; break;
            case UserPageHelper.TitleType.Saves: namePart = "sv"; break;
        }

        // Names are built as medal_, then the title part, then _0 followed by 1 for the normal
        // league or 0 otherwise. For example, home runs in the normal league gives medal_hr_01,
        // and a title with no case gives medal__00.
        var leaguePart = league == UserPageHelper.LeagueType.Normal ? "1" : "0";
        var front = "medal_"; var back = "_0" + leaguePart;

        return front + namePart + back;
    }
}
