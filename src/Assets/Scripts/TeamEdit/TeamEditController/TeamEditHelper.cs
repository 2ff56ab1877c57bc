/*
 * Builds the team cost label text, colored red when the total cost exceeds the user's maximum.
 */
using PELDETRO;
using PELDETRO.Net;
using UnityEngine;


public static class TeamEditHelper
{
    /// <summary>
    /// コスト文字列を取得. [FF0000]等の文字列もついているので、[-]で打ち止めることを忘れずに.
    /// </summary>
    public static string GetDispTeamCostString( TeamSet.SetSourceType setType )
    {
        MyUserInfo user = YTSApp.SharedInstance.MyUser;
        TeamSet team = user.GetTeamSet( setType );
        bool isOverCost = team.TotalCost > user.Info.Static.MaxTeamCost;
        // A cost of 45 within the limit gives "[FFFFFF] 45[-]".
        return string.Format( "{1}{0,3}[-]", team.TotalCost, ( isOverCost ? "[FF0000]" : "[FFFFFF]" ) );
    }
    
}
