/*
 * Reuses the whole 2014 card flow for the 2015 layout and overrides only parts of it. It swaps in
 * different frame sprite names and uses one season colour for every team. The back number gets a
 * low fixed alpha, and name and level colours are chosen by rarity and team.
 */
using UnityEngine;

/// <summary>
/// 2015年型2Dカードの切り替え
/// </summary>
public class CardLarge2015 : CardLarge2014
{
    /// <summary>
    /// A single RGB triple shared by all teams, replacing the per-team table of the 2014 class.
    /// </summary>
    static readonly float[] SEASON_COLOR_TBL = 
    { // 12球団関わらず同色
        31f/0xff, 42f/0xff, 87f/0xff
    };

    protected override void InitLabelColor()
    {
        // Top rarity gets white. High rarity gets black for the Hawks or Tigers team IDs and white
        // otherwise. Normal cards get black. The private overload then applies this colour to the
        // name and level labels.
        Color color = Color.white;
        
        if (IsTopRarity) {
            color = Color.white;
        } else {
            if (IsHighRarity)
                color = (Info.OfficialTeam == PELDETRO.TeamID.Hawks || Info.OfficialTeam == PELDETRO.TeamID.Tigers ?
                         Color.black : Color.white);
            else 
                color = Color.black;
        }
        
        InitLabelColor(color);
        if (Labels.ContainsKey("Name_jp")) {
            Labels["Name_jp"].color = (IsHighRarity ? Color.white : Color.black);
        }
        
        // S-legend cards override the level colour set just above, so this line must stay after
        // the overload call.
        if (Info.IsSLegend) {
            Labels["Level"].color = new Color (129f/0xff, 117f/0xff, 44f/0xff, 1);
        }
    }
    
    private void InitLabelColor(Color col)
    {
        // 高レア以上はMainViewでMayojiとNameを描画しないので、確認。
        if(Labels.ContainsKey("Myoji")) {
            Labels ["Myoji"].color = col;
            Labels ["Name"].color = col;
        }
        Labels["Level"].color = col;
    }
    
    protected override void InitFrame(CardFrameAsset frameAssets)
    {
        InitBGFrameAtlas("FrameB", frameAssets);
        if ( IsHighRarity ) {
            Sprites["FrameB"].spriteName = "CardFrame23";
            Sprites["FrameF"].spriteName = "CardFrame22";
        } else {
            Sprites["FrameB"].spriteName = "CardFrame21";
            Sprites["FrameF"].spriteName = "CardFrame20";
        }
    }
    
    protected override void InitSeasonStr()
    {
        if( !Labels.ContainsKey( "Season" ) ) {
            return;
        }
        // UltraStar keeps whatever Season text the prefab holds; removing the label is left to
        // InitLabelInternal.
        if ( Info.RarityRaw != PELDETRO.CardRarityRaw.UltraStar ) {
            Labels ["Season"].text = Info.GetSeasonName();
            var col = SEASON_COLOR_TBL;
            Labels ["Season"].color = new Color (col [0], col [1], col [2], 255  / 0xff);
        }
    }

    protected override Color GetBackNumColor() {
        // Every case uses alpha 80/255 ≈ 0.31. High-rarity Hawks or Tigers cards get black; all
        // others, normal cards included, get white.
        if(IsHighRarity)
        {
            if(Info.OfficialTeam == PELDETRO.TeamID.Hawks || Info.OfficialTeam == PELDETRO.TeamID.Tigers)
            {
                return new Color(0, 0, 0, 80f / 0xff);
            }
        }
        return new Color(1, 1, 1, 80f / 0xff);
    }
}
