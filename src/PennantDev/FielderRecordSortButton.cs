/*
 * Tags a pennant sort button with the fielder-record sort key it applies, CardLevel by default.
 */
using UnityEngine;
using PELDETRO.PennantResult;

public class FielderRecordSortButton : PennantSortButton
{
    public SortTypeFielderRecord SortType = SortTypeFielderRecord.CardLevel;
}
