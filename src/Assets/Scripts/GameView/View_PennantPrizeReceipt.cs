/*
 * Builds the reward receipt shown after a pennant event. InitDisp sets the season and
 * official-game titles. It then either lists each award entry that carries YP, cards or items, or
 * shows a single "no reward" row. The reward path also sets the button caption, a secretary
 * comment formatted with the game name, the production flag and the level-up sound effect.
 * RoAwardList and AwardTypeList are read side by side by index, and each award type indexes
 * AWARD_TITLE_KEY_TBL for its section heading.
 */
using System;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class View_PennantPrizeReceipt : MCView
{
    [SerializeField]
    public UIList list;

    [SerializeField]
    public GameObject listitem;

    [SerializeField]
    public UILabel seasonTitle;

    [SerializeField]
    public UILabel officialTitle;

    [SerializeField]
    public View_PennantEventSecretary secretary;

    /// <summary>
    /// Holds 12 localization keys, so award types must lie between 0 and 11. Types 0–3 get a rank
    /// suffix, types 4–10 are used as they are, and type 11 takes the new league level as a format
    /// argument.
    /// </summary>
    private readonly string[] AWARD_TITLE_KEY_TBL = 
    {
        "OFFICIAL_GAME_TEAM_RANK",
        "OFFICIAL_GAME_TEAM_RANK",
        "OFFICIAL_GAME_TEAM_RANK",
        "OFFICIAL_GAME_TEAM_RANK",
        "MVP_AWARD",
        "INDIVIDUAL_AWARD",
        "MVP_AWARD",
        "MVP_AWARD",
        "MVP_AWARD",
        "MVP_AWARD",
        "MVP_AWARD",
        "PENNANT_PRIZE_DESCRIPTION_LEAGUE_LEVEL",
    };

    public Boolean IsPlayProduction { get; private set; }
    public YTSSoundClip SE { get; private set; }
    
    protected override void OnDestroy() {
        base.OnDestroy();
    }

    public void InitDisp( MatchListEventResultWork dispSrc )
    {
        InitInternalLabel();
        InitInternalSprite();

        IsPlayProduction = false;
        SE = YTSSoundClip.None;

        // The SEASON_NUM text is a format string that receives the season number.
        seasonTitle.text = string.Format( Localization.instance[ "SEASON_NUM" ], dispSrc.ResultInfo.SeasonNum );
        
        int pennantID = dispSrc.ResultInfo.PennantID;
        int eventType = dispSrc.ResultInfo.EventType;
        String officialGameName = String.Empty;
        // Event type 15 uses the league-level title keys instead of asking PennantHelper for the
        // official game name.
        if ( eventType == 15 ) {
            officialGameName = Localization.instance[ "PENNANT_PRIZE_TITLE_LEAGUE_LEVEL" ];
            string awardName = Localization.instance[ "PENNANT_LEAGUE_LEVEL" ];
            officialTitle.text = string.Format( Localization.instance[ "GAIN_ITEM_REWARD" ], awardName );
        }
        else {
            officialGameName = PennantHelper.GetOfficialGameName( pennantID, eventType );
            officialTitle.text = string.Format( Localization.instance[ "GAIN_ITEM_REWARD" ], officialGameName );
        }

        bool isThereAward = IsThereAward( dispSrc );
        if ( isThereAward ) {
            InitPrizeList( dispSrc, officialGameName );
        }
        else {
            InitDispNothingPrize();
        }
    }
    
    private Boolean IsThereAward( MatchListEventResultWork dispSrc )
    {
        var roAwardList = dispSrc.RoAwardList;
        
        // Returns on the first entry with positive YP, any card or any item. An empty list returns
        // false and leads to the "no reward" row.
        foreach ( RocPennantAward award in roAwardList )
        {
            if ( award.GetAwardYp > 0 || award.GetAwardCard.Length > 0 || award.GetAwardItems.Length > 0 ) {
                return true;
            }
        }
        
        return false;
    }
    
    private void InitPrizeList( MatchListEventResultWork dispSrc, String officialGameName )
    {
        var roAwardList = dispSrc.RoAwardList;
        var awardTypeList = dispSrc.AwardTypeList;

        // AwardTypeList needs at least as many entries as RoAwardList, because both are indexed by
        // idx.
        for ( int idx = 0; idx < roAwardList.Count; ++idx )
        {
            // Uses the same test as IsThereAward, so entries with nothing in them get no heading.
            if ( roAwardList[ idx ].GetAwardYp <= 0 && roAwardList[ idx ].GetAwardCard.Length <= 0 && roAwardList[ idx ].GetAwardItems.Length <= 0 ) {
                continue;
            }
            
            // Each award gets a heading row, followed by one row for YP, one row per distinct card
            // and one row per item entry.
            View_ListItem_PennantPrize prizeTitle = list.CreateItem( listitem ).gameObject.GetComponent<View_ListItem_PennantPrize>();
            string title = GetPrizeTitle( awardTypeList[ idx ], dispSrc );
            prizeTitle.InitDispTitle( title );

            if ( roAwardList[ idx ].GetAwardYp > 0 ) {
                View_ListItem_PennantPrize ypPrize = list.CreateItem( listitem ).gameObject.GetComponent<View_ListItem_PennantPrize>();
                string prize = string.Format( Localization.instance[ "GAIN_YP_VAL" ], roAwardList[ idx ].GetAwardYp );
                ypPrize.InitDispPrize( prize, 1 );
            }

            if ( roAwardList[ idx ].GetAwardCard.Length > 0 ) {
                var cardList = roAwardList[ idx ].GetAwardCard;
                // Groups duplicate card IDs by their first appearance. For example, [7,7,9] takes
                // 7; filtering leaves [9], so the count is 3−1=2. The next pass gives 9 with a
                // count of 1.
                while ( cardList.Length > 0 )
                {
                    int targetID = cardList[ 0 ]; 
                    var collection = Array.FindAll( cardList, arr => arr != targetID );
                    int count = cardList.Length - collection.Length;
                    
                    View_ListItem_PennantPrize cardPrize = list.CreateItem( listitem ).gameObject.GetComponent<View_ListItem_PennantPrize>();
                    cardPrize.InitDispPrize( new Item( targetID ).Name, count );
                    
                    cardList = collection;
                }
            }

            if ( roAwardList[ idx ].GetAwardItems.Length > 0 ) {
                // Item entries are not merged. Each one gets its own row with its own ItemCount.
                foreach ( AwardItems awardItems in roAwardList[ idx ].GetAwardItems ) {
                    View_ListItem_PennantPrize itemPrize = list.CreateItem( listitem ).gameObject.GetComponent<View_ListItem_PennantPrize>();
                    itemPrize.InitDispPrize( new Item( awardItems.ItemId ).Name, awardItems.ItemCount );
                }
            }
        }

        // Repositions the list once, after every row has been created.
        list.Reposition( true );
        Labels["PGM_ButtonTitle"].text = Localization.instance[ "PENNANT_RECEIPT_REWARD_BTN_TITLE_0" ];

        // Only the reward path turns on the production and the SE_LevelUp sound.
        IsPlayProduction = true;
        var resultType = PennantEventCommentType.Reward;
        SecretaryLookType lookType = resultType.ToSecretaryLookType();
        string commentKey = resultType.ToLocalizeKey();
        string comment = string.Format( Localization.instance[ commentKey ], officialGameName );
        secretary.InitDisp( comment, lookType );
        SE = YTSSoundClip.SE_LevelUp;
    }
    
    private String GetPrizeTitle( int awardType, MatchListEventResultWork dispSrc )
    {
        string title;

        if ( awardType <= 3 )
        {
            // Rank 1 appends the OFFICIAL_GAME_RESULT_1 text. Any other rank is formatted into
            // TEAM_RANK_NUM, for example rank 3.
            int rank = dispSrc.ResultInfo.EventInfo.MyRank;
            if ( rank == 1 ) {
                title = Localization.instance[ AWARD_TITLE_KEY_TBL[ awardType ] ] + Localization.instance[ "OFFICIAL_GAME_RESULT_1" ];
            }
            else {
                title = Localization.instance[ AWARD_TITLE_KEY_TBL[ awardType ] ] + string.Format( Localization.instance[ "TEAM_RANK_NUM" ], rank );
            }
        }
        else if ( awardType <= 10 )
        {
            title = Localization.instance[ AWARD_TITLE_KEY_TBL[ awardType ] ];
        }
        else
        {
            int curLv = 0;
            int fluctuationVal = dispSrc.ResultInfo.EventInfo.GeneralParam;
            RocPlayerSync myInfo = YTSApp.SharedInstance.MyUser.Info.Static;
            int pennantID = dispSrc.ResultInfo.PennantID;
            RocPennantTeamInfo teamInfo = PennantHelper.GetTeamInfoFromCache( pennantID, myInfo.PlayerId, 0 );
            if ( teamInfo != null ) {
                curLv = teamInfo.LeagueLevel;
            }
            
            // Computed the same way as in View_PennantLeagueLvUp: the cached level (0 if missing)
            // plus GeneralParam. For example, 4 plus 1 puts 5 into the heading.
            int nextLv = curLv + fluctuationVal;
            title = string.Format( Localization.instance[ AWARD_TITLE_KEY_TBL[ awardType ] ], nextLv );
        }
        
        return title;
    }

    /// <summary>
    /// IsPlayProduction and SE keep the false and None values that InitDisp set.
    /// </summary>
    private void InitDispNothingPrize(){
        View_ListItem_PennantPrize notGainPrize = list.CreateItem(listitem).gameObject.GetComponent<View_ListItem_PennantPrize>();
        string nothingPrizeTitle = Localization.instance[ "PENNANT_NOT_GAIN_REWARD" ];
        notGainPrize.InitDispTitle( nothingPrizeTitle );
        list.Reposition( true );

        Labels[ "PGM_ButtonTitle" ].text = Localization.instance[ "PENNANT_RECEIPT_REWARD_BTN_TITLE_1" ];

        // Despite its name, commentType holds the look type, which for NoReward is Disapponted.
        var commentType = PennantEventSecretaryExtension.ToSecretaryLookType( PennantEventCommentType.NoReward );
        string comment = Localization.instance[ PennantEventCommentType.NoReward.ToLocalizeKey() ];
        secretary.InitDisp( comment, commentType );
    }

}
