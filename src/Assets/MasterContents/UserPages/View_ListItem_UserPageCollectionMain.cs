/*
 * Draws the main collection panel for one league. UpdateDisp shows that league's icon set and
 * writes 21 counts into labels PGM_Data01 to PGM_Data21 in a fixed order. It also darkens the
 * trophy sprite of any non-title record whose count is zero. Because of the fixed order, each
 * label number stands for one record. The DidTapDetail handlers carry the matching numbers and
 * pass the award and title for their slot to the callback given to Init.
 */
using PELDETRO;
using UnityEngine;

public class View_ListItem_UserPageCollectionMain : MCView
{
    public GameObject IconSetNormalPanel;
    public GameObject IConSetPremirePanel;

    private PELDETRO.CollectionInfo m_info;
    private PELDETRO.UserPageHelper.LeagueType m_league;

    private System.Action<PELDETRO.UserPageHelper.AwardType, PELDETRO.UserPageHelper.TitleType> m_didTapDelegate;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init( PELDETRO.CollectionInfo info, System.Action<PELDETRO.UserPageHelper.AwardType, PELDETRO.UserPageHelper.TitleType> didTap )
    {
        m_didTapDelegate = didTap;
        m_info = info;

        InitInternalLabel();
        InitInternalSprite();
    }

    public void UpdateDisp( PELDETRO.UserPageHelper.LeagueType leagueType )
    {
        // The league is stored before any SetRecord call, because SetRecord uses it to choose the
        // _N or _P trophy sprite.
        m_league = leagueType;
        var isNormal = leagueType == PELDETRO.UserPageHelper.LeagueType.Normal;
        IconSetNormalPanel.SetActive( isNormal );
        IConSetPremirePanel.SetActive( !isNormal );

        var info = isNormal ? m_info.NormalLeague : m_info.PremireLeague;

        // idx advances after each call, so the order of these calls decides which label each
        // record fills. Inserting a record shifts every later label and breaks the match with the
        // detail handler numbers.
        var idx = 1;

        // ½¸²Û°¸Öð¿°¾Ý 
        SetRecord( idx++, info.Cs1st );
        SetRecord( idx++, info.Cs2nd );
        SetRecord( idx++, info.CsMvp );
        // ½¸±Û°¸Öð¿°¾Ý
        SetRecord( idx++, info.Ct1st );
        SetRecord( idx++, info.Ct2nd );
        SetRecord( idx++, info.Ct3rd );
        SetRecord( idx++, info.CtMvp );
        // ÄÞÜÝÄÞ¿°¾Ý
        SetRecord( idx++, info.InterLeague1st );
        SetRecord( idx++, info.InterLeagueMvp );
        // ØÞ°¸Öð¿°¾Ý
        SetRecord( idx++, info.League1st );
        SetRecord( idx++, info.LeagueMvp );

        // °Ãð²¶°¿ÝÄÞ
        SetRecord( idx++, info.TitleBattingAverage, true );
        SetRecord( idx++, info.TitleEarnedRunAverage, true );
        SetRecord( idx++, info.TitleHomeruns, true );
        SetRecord( idx++, info.TitleWins, true );
        SetRecord( idx++, info.TitleRunsBatted, true );
        SetRecord( idx++, info.TitleStrikeouts, true );
        SetRecord( idx++, info.TitleStolenBases, true );
        SetRecord( idx++, info.TitleHold, true );
        SetRecord( idx++, info.TitleHits, true );
        SetRecord( idx++, info.TitleSaves, true );
    }

    /// <summary>
    /// Writes the count through the localised USERPAGE_TITLE_COUNT format into a two-digit label;
    /// for example, idx 5 fills PGM_Data05. For non-title records it also tints Trophy05_N or
    /// Trophy05_P, white when the count is above zero and black otherwise. Sprites the prefab lacks
    /// are skipped.
    /// </summary>
    private void SetRecord( int idx, int val, bool isTitle = false )
    {
        var log = Localization.instance[ "USERPAGE_TITLE_COUNT" ];
        Labels[ "PGM_Data" + idx.ToString( "D2" ) ].text = string.Format( log, val.ToString() );

        var nN = "Trophy" + idx.ToString( "D2" ) + ( ( int )m_league == ( int )PELDETRO.UserPageHelper.LeagueType.Normal ? "_N" : "_P" );
        if( isTitle == false && Sprites.ContainsKey( nN ) )
        {
            Sprites[ nN ].color = val > 0 ? Color.white : Color.black;
        }
    }

    // Delegate.

    private void DidTapDetail03()
    {
        DidTapDetail( PELDETRO.UserPageHelper.AwardType.CSMvp );
    }

    private void DidTapDetail07()
    {
        DidTapDetail( PELDETRO.UserPageHelper.AwardType.CTMvp );
    }

    private void DidTapDetail09()
    {
        DidTapDetail( PELDETRO.UserPageHelper.AwardType.OpenMvp );
    }

    private void DidTapDetail11()
    {
        DidTapDetail( PELDETRO.UserPageHelper.AwardType.LeagueMvp );
    }

    private void DidTapDetail12()
    {
        DidTapDetail( PELDETRO.UserPageHelper.AwardType.PlayerTitle, PELDETRO.UserPageHelper.TitleType.BattingAverage );
    }

    private void DidTapDetail13()
    {
        DidTapDetail( PELDETRO.UserPageHelper.AwardType.PlayerTitle, PELDETRO.UserPageHelper.TitleType.EarnedRunAverage );
    }

    private void DidTapDetail14()
    {
        DidTapDetail( PELDETRO.UserPageHelper.AwardType.PlayerTitle, PELDETRO.UserPageHelper.TitleType.Homeruns );
    }

    private void DidTapDetail15()
    {
        DidTapDetail( PELDETRO.UserPageHelper.AwardType.PlayerTitle, PELDETRO.UserPageHelper.TitleType.Wins );
    }

    private void DidTapDetail16()
    {
        DidTapDetail( PELDETRO.UserPageHelper.AwardType.PlayerTitle, PELDETRO.UserPageHelper.TitleType.RunBattedIn );
    }

    private void DidTapDetail17()
    {
        DidTapDetail( PELDETRO.UserPageHelper.AwardType.PlayerTitle, PELDETRO.UserPageHelper.TitleType.StrikeOuts );
    }

    private void DidTapDetail18()
    {
        DidTapDetail( PELDETRO.UserPageHelper.AwardType.PlayerTitle, PELDETRO.UserPageHelper.TitleType.StolenBase );
    }

    private void DidTapDetail19()
    {
        DidTapDetail( PELDETRO.UserPageHelper.AwardType.PlayerTitle, PELDETRO.UserPageHelper.TitleType.Hold );
    }

    private void DidTapDetail20()
    {
        DidTapDetail( PELDETRO.UserPageHelper.AwardType.PlayerTitle, PELDETRO.UserPageHelper.TitleType.Hits );
    }

    private void DidTapDetail21()
    {
        DidTapDetail( PELDETRO.UserPageHelper.AwardType.PlayerTitle, PELDETRO.UserPageHelper.TitleType.Saves );
    }

    /// <summary>
    /// The title stays None for the MVP awards, and nothing happens if Init was given no callback.
    /// </summary>
    private void DidTapDetail( PELDETRO.UserPageHelper.AwardType award, PELDETRO.UserPageHelper.TitleType title = PELDETRO.UserPageHelper.TitleType.None )
    {
        if( m_didTapDelegate != null ) { m_didTapDelegate( award, title ); }
    }
}
