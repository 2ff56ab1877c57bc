/*
 * Shows up to three reasons why a card cannot be enhanced. Each Init overload sorts the reasons by
 * priority, keeps the top three, activates the layout prepared for that count, and fills its
 * labels named "PGM_Text" + count + index.
 */
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// 強化できない理由表示用Viewやで.
/// </summary>
public class View_CardMixImpossiblePanel : MCView
{
    private const int VIEW_REASON_MAX = 3;

    public GameObject ViewType1;
    public GameObject ViewType2;
    public GameObject ViewType3;

    public void Init(CardMixHelper.LimitUpReasonType[] impossibleReasonList)
    {
        // 優先度順で、適当に上位３つ
        Array.Sort(impossibleReasonList, (x, y) => CardMixHelper.ToPriority(y) - CardMixHelper.ToPriority(x));
        // Array.Sort works in place, so the caller's array is reordered too. The y-minus-x
        // comparer puts the highest priority first.
        var showReasons = impossibleReasonList.Take(VIEW_REASON_MAX).ToArray();

        // 表示数ごとに用意したGOを切り替える
        var count = showReasons.Length;
        InitInternal(count);
        for (int i = 0; i < count; i++)
        {
            // For example, two reasons fill PGM_Text20 and PGM_Text21, which belong to the
            // ViewType2 layout.
            Labels["PGM_Text" + count.ToString() + i.ToString()].text = CardMixHelper.ToLocalizeString(showReasons[i]);
        }
    }

    public void Init(CardMixHelper.SpecialReasonType[] impossibleReasonList)
    {
        // 優先度順で、適当に上位３つ
        Array.Sort(impossibleReasonList, (x, y) => CardMixHelper.ToPriority(y) - CardMixHelper.ToPriority(x));
        var showReasons = impossibleReasonList.Take(VIEW_REASON_MAX).ToArray();

        // 表示数ごとに用意したGOを切り替える
        var count = showReasons.Length;
        InitInternal(count);
        for (int i = 0; i < count; i++)
        {
            Labels["PGM_Text" + count.ToString() + i.ToString()].text = CardMixHelper.ToLocalizeString(showReasons[i]);
        }
    }

    /// <summary>
    /// With zero reasons, all three layouts are hidden.
    /// </summary>
    private void InitInternal(int count)
    {
        InitInternalLabel();
        ViewType1.SetActive(count == 1);
        ViewType2.SetActive(count == 2);
        ViewType3.SetActive(count == 3);
    }
}
