/*
 * Plays the enhancement animation and then the matching result screen for card mixes using cards
 * or items, skill mixes and workout results. Each Start method stores the caller's completion
 * callback in m_didEnd and picks an effect color and a result screen from the mode. It passes a
 * lambda that opens the result screen once the effect finishes. Every result screen is given
 * DidEnd, which forces a garbage collection and then calls the stored callback. Only one callback
 * is held at a time, so starting a second flow before the first ends overwrites it. All screens
 * are instantiated under the object tagged ScreenAnchor from prefabs under "_CardMix/_MixEffect/".
 */
using System;
using UnityEngine;

/// <summary>
/// カード強化のエフェクト制御（Screen_CardEffectを使ってます）
/// </summary>
public class CardMixEffectFlow
{
    /// <summary>
    /// Card materials are handled for MixNormal and MixLimit; for any other mode nothing is shown
    /// and the stored callback is not invoked.
    /// </summary>
    public void StartWithCardMixByCard(CardMixData data, Action didEnd)
    {
        m_didEnd = didEnd;
        switch (data.NowMode)
        {
            case CardMixData.Mode.MixNormal:
                // The normal result receives both the pre-mix BaseCard and MixedBaseCard, while
                // the other result screens receive only the resulting card.
                DispEffect(data.BaseCard, data.PlayersCard, Screen_CardEffect.ColorType.CardMixNormal, () =>
                {
                    DispResultCardMixNormal(data.BaseCard, data.MixedBaseCard);
                });
                break;
            case CardMixData.Mode.MixLimit:
                DispEffect(data.BaseCard, data.PlayersCard, Screen_CardEffect.ColorType.CardMixLimit, () =>
                {
                    DispResultCardMixLimit(data.MixedBaseCard);
                });
                break;
        }
    }

    /// <summary>
    /// Item variant: passes TargetItem and TargetItemCount to the item overload of DispEffect
    /// instead of a card array, and covers all three CardMixData modes.
    /// </summary>
    public void StartWithCardMixByItem(CardMixData data, Action didEnd)
    {
        m_didEnd = didEnd;
        switch (data.NowMode)
        {
            case CardMixData.Mode.MixNormal:
                DispEffect(data.BaseCard, data.TargetItem, data.TargetItemCount, Screen_CardEffect.ColorType.CardMixNormal, () =>
                {
                    DispResultCardMixNormal(data.BaseCard, data.MixedBaseCard);
                });
                break;
            case CardMixData.Mode.MixLimit:
                DispEffect(data.BaseCard, data.TargetItem, data.TargetItemCount, Screen_CardEffect.ColorType.CardMixLimit, () =>
                {
                    DispResultCardMixLimit(data.MixedBaseCard);
                });
                break;
            case CardMixData.Mode.MixSpecial:
                DispEffect(data.BaseCard, data.TargetItem, data.TargetItemCount, Screen_CardEffect.ColorType.CardMixSpecial, () =>
                {
                    DispResultCardMixSpecial(data.MixedBaseCard);
                });
                break;
        }
    }

    /// <summary>
    /// The single TargetSubCard is wrapped in a one-element array so the card-list overload of
    /// DispEffect can be reused.
    /// </summary>
    public void StartWithSkillMix(SkillMixData data, Action didEnd)
    {
        m_didEnd = didEnd;
        switch (data.NowMode)
        {
            case SkillMixData.Mode.SkillGrant:
                DispEffect(data.BaseCard, new PELDETRO.OwnPlayerCard[] { data.TargetSubCard }, Screen_CardEffect.ColorType.SkillGrant, () =>
                {
                    DispResultSkillGrant(data.ResultCard);
                });
                break;
            case SkillMixData.Mode.SkillUp:
                DispEffect(data.BaseCard, new PELDETRO.OwnPlayerCard[] { data.TargetSubCard }, Screen_CardEffect.ColorType.SkillUp, () =>
                {
                    DispResultSkillUp(data.ResultCard);
                });
                break;
        }
    }

    /// <summary>
    /// Items drive only SkillUp and SkillExpand here; any other skill mode shows nothing and does
    /// not invoke the callback.
    /// </summary>
    public void StartWithSkillMixByItem(SkillMixData data, Action didEnd)
    {
        m_didEnd = didEnd;
        switch (data.NowMode)
        {
            case SkillMixData.Mode.SkillUp:
                DispEffect(data.BaseCard, data.TargetSubItem, data.TargetSubItemNum, Screen_CardEffect.ColorType.SkillUp, () =>
                {
                    DispResultSkillUp(data.ResultCard);
                });
                break;
            case SkillMixData.Mode.SkillExpand:
                DispEffect(data.BaseCard, data.TargetSubItem, data.TargetSubItemNum, Screen_CardEffect.ColorType.SkillExpand, () =>
                {
                    DispResultSkillExpand(data.ResultCard);
                });
                break;
        }
    }

    /// <summary>
    /// Workout types reuse the card-mix effect colors. LimitOver and LimitOverFinal share one
    /// result screen and differ only in the bFinal flag and the effect color. Unknown types call
    /// the passed didEnd directly, skipping DidEnd and its collection.
    /// </summary>
    public void StartWithWorkout(PELDETRO.OwnerVersus.Workout.WorkoutResultData data, Action didEnd)
    {
        m_didEnd = didEnd;
        switch (data.Type)
        {
            case PELDETRO.OwnerVersus.Workout.WorkoutResultData.WorkoutType.RarityUp:
                DispEffect(data.BasePlayer, data.MaterialPlayers, Screen_CardEffect.ColorType.CardMixSpecial, () =>
                {
                    DispResultCardMixSpecial(data.ResultPlayer);
                });
                break;
            case PELDETRO.OwnerVersus.Workout.WorkoutResultData.WorkoutType.RarityUpToUS:
                DispEffect(data.BasePlayer, data.MaterialPlayers, Screen_CardEffect.ColorType.CardMixSpecial, () =>
                {
                    DispResultWorkoutToUltra(data.ResultPlayer);
                });
                break;
            case PELDETRO.OwnerVersus.Workout.WorkoutResultData.WorkoutType.LimitOver:
                DispEffect(data.BasePlayer, data.MaterialPlayers, Screen_CardEffect.ColorType.CardMixLimit, () =>
                {
                    DispResultWorkoutLimitUp(data.ResultPlayer, false);
                });
                break;
            case PELDETRO.OwnerVersus.Workout.WorkoutResultData.WorkoutType.LimitOverFinal:
                DispEffect(data.BasePlayer, data.MaterialPlayers, Screen_CardEffect.ColorType.WorkoutSpecialToUltra, () =>
                {
                    DispResultWorkoutLimitUp(data.ResultPlayer, true);
                });
                break;
            default:
                didEnd();
                break;
        }
    }

    /// <summary>
    /// Completion callback of the most recently started flow; it is overwritten by every Start
    /// call.
    /// </summary>
    private Action m_didEnd = null;

    /// <summary>
    /// Loaded through Resources.Load on every access instead of being kept in a field.
    /// </summary>
    private static GameObject EffectPrefab { get { return Resources.Load("_CardMix/_MixEffect/Screen_CardEffect") as GameObject; } }

    /// <summary>
    /// Both overloads instantiate the effect prefab under ScreenAnchor and hand it the lambda that
    /// opens the result screen when the effect finishes.
    /// </summary>
    private void DispEffect(PELDETRO.OwnPlayerCard baseCard, PELDETRO.OwnPlayerCard[] subCards, Screen_CardEffect.ColorType type, Action didEnd)
    {
        var obj = MCUIManager.CreateChild(GameObject.FindWithTag("ScreenAnchor"), EffectPrefab);
        var screen = obj.GetComponent<Screen_CardEffect>();
        screen.Begin(baseCard, subCards, type, didEnd);
    }

    private void DispEffect(PELDETRO.OwnPlayerCard baseCard, PELDETRO.Item item, int itemCount, Screen_CardEffect.ColorType type, Action didEnd)
    {
        var obj = MCUIManager.CreateChild(GameObject.FindWithTag("ScreenAnchor"), EffectPrefab);
        var screen = obj.GetComponent<Screen_CardEffect>();
        screen.Begin(baseCard, item, itemCount, type, didEnd);
    }

    /// <summary>
    /// The only result screen that receives the card as it was before the mix alongside the result.
    /// </summary>
    private void DispResultCardMixNormal(PELDETRO.OwnPlayerCard baseCard, PELDETRO.OwnPlayerCard resultCard)
    {
        var obj = CreateScreen("Screen_MixEffectResultCardMixNormal");
        var screen = obj.GetComponent<Screen_MixEffectResultCardMixNormal>();
        screen.Init(baseCard, resultCard, DidEnd);
    }

    private void DispResultCardMixLimit(PELDETRO.OwnPlayerCard resultCard)
    {
        var obj = CreateScreen("Screen_MixEffectResultCardMixLimit");
        var screen = obj.GetComponent<Screen_MixEffectResultTapClose>();
        screen.Init(resultCard, DidEnd);
    }

    private void DispResultCardMixSpecial(PELDETRO.OwnPlayerCard resultCard)
    {
        var obj = CreateScreen("Screen_MixEffectResultCardMixSpecial");
        var screen = obj.GetComponent<Screen_MixEffectResultTapClose>();
        screen.Init(resultCard, DidEnd);
    }

    private void DispResultSkillGrant(PELDETRO.OwnPlayerCard resultCard)
    {
        var obj = CreateScreen("Screen_MixEffectResultSkillGrant");
        var screen = obj.GetComponent<Screen_MixEffectResultTapClose>();
        screen.Init(resultCard, DidEnd);
    }

    private void DispResultSkillUp(PELDETRO.OwnPlayerCard resultCard)
    {
        var obj = CreateScreen("Screen_MixEffectResultSkillUp");
        var screen = obj.GetComponent<Screen_MixEffectResultTapClose>();
        screen.Init(resultCard, DidEnd);
    }

    private void DispResultSkillExpand(PELDETRO.OwnPlayerCard resultCard)
    {
        var obj = CreateScreen("Screen_MixEffectResultSkillExpand");
        var screen = obj.GetComponent<Screen_MixEffectResultTapClose>();
        screen.Init(resultCard, DidEnd);
    }

    private void DispResultWorkoutToUltra(PELDETRO.OwnPlayerCard resultCard)
    {
        var obj = CreateScreen("Screen_WorkoutResultSpecial");
        var screen = obj.GetComponent<Screen_MixEffectResultTapClose>();
        screen.Init(resultCard, DidEnd);
    }

    /// <summary>
    /// Uses Screen_WorkoutLimitUpEffect instead of the tap-to-close component, since it also needs
    /// the bFinal flag.
    /// </summary>
    private void DispResultWorkoutLimitUp(PELDETRO.OwnPlayerCard resultCard, bool bFinal)
    {
        var obj = CreateScreen("Screen_WorkoutResultLimitUp");
        var screen = obj.GetComponent<Screen_WorkoutLimitUpEffect>();
        screen.Init(resultCard, bFinal, DidEnd);
    }

    /// <summary>
    /// The name is appended to the effect folder; for example, "Screen_MixEffectResultSkillUp"
    /// loads "_CardMix/_MixEffect/Screen_MixEffectResultSkillUp".
    /// </summary>
    private GameObject CreateScreen(string prefabName)
    {
        return MCUIManager.CreateChild(GameObject.FindWithTag("ScreenAnchor"), Resources.Load("_CardMix/_MixEffect/" + prefabName) as GameObject);
    }

    /// <summary>
    /// Close callback shared by every result screen. The null check covers a Start call that was
    /// given a null didEnd.
    /// </summary>
    private void DidEnd()
    {
        // 予防線としてGCを走らせる
        GC.Collect();

        if (m_didEnd != null) { m_didEnd(); }
    }
}
