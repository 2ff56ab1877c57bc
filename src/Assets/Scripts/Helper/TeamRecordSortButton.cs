/*
 * A sort button for the team standings that carries which sort it applies.
 */
using UnityEngine;

/// <summary>
/// チーム成績(順位表)のソートボタン
/// </summary>
public class TeamRecordSortButton : PennantSortButton
{
	public PELDETRO.PennantResult.SortTypeTeamRecord SortType = PELDETRO.PennantResult.SortTypeTeamRecord.Rank;
}
