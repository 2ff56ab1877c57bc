// What the game modes' prefabs held (mission, pennant, raid, owner versus) that their code needs.
using UnityEngine;

public static partial class BootScene
{
	static partial void RegisterModes()
	{
		// the pennant's event windows slide out over a time when tapped (PennantEventWindow.Move: a tween of no length never
		// sends DidMoveFinished, and the screen's input would stay locked)
		Resources.RegisterPrefabInit(typeof(PennantEventWindow), c => ((PennantEventWindow)c).Duration = 0.3f);
		// the match list's page-skip item holds its own script alone (the list looks through its items for the games' script)
		Resources.RegisterPrefabScriptsOnly("_Pennant/ListItem_Pennant_PageSkip");
		// the individual records' list items: a title that opens and closes its rankers, and a ranker's line
		Resources.RegisterPrefabFieldScript(typeof(View_PennantRankingDetails_IndivRank), "expansionListItem", typeof(ListItem_Pennant_RankingDetailsIndex));
		Resources.RegisterPrefabFieldScript(typeof(View_PennantRankingDetails_IndivRank), "normalListItem", typeof(ListItem_Pennant_RankingDetails));
	}
}
