/*
 * Adds a pitcher-record sort key, defaulting to CardLevel, to PennantSortButton.
 */
using UnityEngine;

public class PitcherRecordSortButton : PennantSortButton
{
	public PELDETRO.PennantResult.SortTypePitcherRecord SortType = PELDETRO.PennantResult.SortTypePitcherRecord.CardLevel;
}
