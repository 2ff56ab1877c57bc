/*
 * Shows how much of one season's album a user holds. It takes the year from the first item of one
 * master table and keeps only the album card list's cards of that year. It then counts, for each
 * team, how many of those cards the user's album holds. Each team with a label gets "owned/total"
 * and a complete mark, and the sums go to the year's total label.
 */
using System;
using System.Linq;
using PELDETRO;
using PELDETRO.Album;

/// <summary>
/// ユーザーページ: アルバム(今年度のカードの収集状況を球団別に表示する)
/// </summary>
public class Screen_UserPageAlbum : YTSView
{
    public void Init( UserPageData data )
    {
        // These two calls come first because the Labels and Sprites lookups below depend on them.
        InitInternalLabel();
        InitInternalSprite();

        var owned = data.NowUserPageInfo.AlbumRO.PlayersTemplateIds;
        var year = YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_batting_analyze_0>().items[0].players_year;
        var cards = YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_players_album_card_list>().items
            .Where( i => i.players_year == year )
            .Select( i => new PlayerCardForAlbumFilter( i ) ).ToArray();

        int ownedTotal = 0;
        foreach( TeamID team in Enum.GetValues( typeof( TeamID ) ) )
        {
            var teamCards = cards.Where( i => i.OfficialTeam == team ).ToArray();
            // For example, a team with 12 cards of which 12 are owned shows "12/12" and its
            // complete mark; a team with no cards that year shows "0/0" and no mark.
            int teamOwned = teamCards.Count( i => owned.Contains( i.ID ) );
            // The total grows for every team, even when the team has no label on this screen.
            ownedTotal += teamOwned;
            if( Labels.ContainsKey( "PGM_Team_" + team ) )
            {
                Labels[ "PGM_Team_" + team ].text = string.Format( "{0}/{1}", teamOwned, teamCards.Length );
                Sprites[ "Complete_" + team ].enabled = teamCards.Length > 0 && teamOwned == teamCards.Length;
            }
        }
        Labels[ "PGM_Year" ].text = year.ToString();
        Labels[ "PGM_Count" ].text = string.Format( "{0}/{1}", ownedTotal, cards.Length );
    }
}
