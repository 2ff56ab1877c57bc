/*
 * Orders raid lists by a chosen criterion. Apply sorts the given array in place, returns that same
 * array and writes the app's local data to file on every call. RaidFilterHelper turns each
 * criterion into a localized label.
 */
using System;
using UnityEngine;
using PELDETRO.Raid;

namespace PELDETRO
{
public class RaidFilter {

    public enum SortFilterType {
        Helps,
        RecentHelp,
        HighPoint,
        LowPoint,
        LongDuration,
        ShortDuration
    }

    public RaidFilter() 
    {
        // A filter built without arguments sorts by help count.
        SortFilter = SortFilterType.Helps;
    }

    public RaidFilter(SortFilterType sort)
    {
        SortFilter = sort;
    }

    public SortFilterType SortFilter { get; set; }

    public RaidInfo[] Apply(RaidInfo[] list)
    {
        var ret = ApplySort(list);
        YTSApp.SharedInstance.LocalData.WriteToFile();
        return ret;
    }

    private RaidInfo[] ApplySort(RaidInfo[] sourceList)
    {
        // An empty array is returned untouched; a null array would throw on Length.
        if (sourceList.Length <= 0) {
            return sourceList;
        }

        Array.Sort(sourceList, (i, j) => {
            return i.RemainingTime.CompareTo(j.RemainingTime);
        });

        switch (SortFilter) {
        case SortFilterType.Helps:
            Array.Sort(sourceList, (i, j) => {
                // Descending by subtraction: counts 5 and 2 give 2 - 5 = -3, so 5 sorts first.
                return j.HelpedCount - i.HelpedCount;
            });
            break;
        case SortFilterType.RecentHelp:
            Array.Sort(sourceList, (i, j) => {
                return j.LastAttackTime.CompareTo(i.LastAttackTime);
            });
            break;
        case SortFilterType.HighPoint:
            Array.Sort(sourceList, (i, j) => {
                // Highest current rival points first; LowPoint below reverses the order.
                return j.RivalPointNow - i.RivalPointNow;
            });
            break;
        case SortFilterType.LowPoint:
            Array.Sort(sourceList, (i, j) => {
                return i.RivalPointNow - j.RivalPointNow;
            });
            break;
        case SortFilterType.LongDuration:
            Array.Sort(sourceList, (i, j) => {
                return j.RemainingTime.CompareTo(i.RemainingTime);
            });
            break;
        case SortFilterType.ShortDuration:
            Array.Sort(sourceList, (i, j) => {
                return i.RemainingTime.CompareTo(j.RemainingTime);
            });
            break;
        // Any value outside the enum gives an empty array and leaves the input as pre-sorted by
        // remaining time.
        default:
            return new RaidInfo[0];
        }

        return sourceList;
    }
}

public static class RaidFilterHelper
{
    public static string ToLocalizeString(this RaidFilter.SortFilterType type)
    {
        // The key is "RAIDLIST_SORT_" plus the enum name, for example "RAIDLIST_SORT_HighPoint".
        return Localization.instance["RAIDLIST_SORT_" + type.ToString()];
    }
}

}
