/*
 * Builds the pennant event windows. CreateEventWindow maps an integer window type onto one of the
 * Create methods. Most of these instantiate a prefab from Resources, find the view component on it
 * and call its InitDisp with the shared MatchListEventResultWork. The factory then copies the
 * view's IsPlayProduction flag and SE clip into an EventWindowObject and, for most types, hooks a
 * view method as DidScreenInDelegate, so InitDisp must run before those reads. The caller receives
 * the GameObject with these settings and fires the hooked method at most once through DidScreenIn.
 */
using System;
using UnityEngine;

public class PennantEventWindowFactory
{
    /// <summary>
    /// Casts windowType to EventWindowType and dispatches on it. A value with no case hits the
    /// default branch and returns null, so callers must check the result. Creator names do not
    /// follow the enum wording: for example, EventEnd builds the result announcement and
    /// EventResult builds the MVP announcement. dispSrc defaults to null, but only the PackedResult
    /// branch ignores it; CreateResultAnnouncement dereferences it directly.
    /// </summary>
    public static EventWindowObject CreateEventWindow(int windowType, MatchListEventResultWork dispSrc = null)
    {
        EventWindowObject window = null;
        switch ((EventWindowType)windowType) {
        case EventWindowType.PackedResult:
            window = CreatePackedResult();
            break;
        case EventWindowType.DailyMVP:
            window = CreateDailyMVP (dispSrc);
            break;
        case EventWindowType.EventStart:
            window = CreatePennantEventOpen (dispSrc);
            break;
        case EventWindowType.EventEnd:
            window = CreateResultAnnouncement (dispSrc);
            break;
        case EventWindowType.PennantResult:
            window = CreatePersonalTitle (dispSrc);
            break;
        case EventWindowType.EventResult:
            window = CreateMVPAnnouncement (dispSrc);
            break;
        case EventWindowType.GainPrize:
            window = CreateGainPrize (dispSrc);
            break;
        case EventWindowType.LevelUp:
            window = CreateLevelUp (dispSrc);
            break;
        case EventWindowType.NextJoinLeague:
            window = CreateNextJoinLeague (dispSrc);
            break;
        default:
            break;
        }
        return window;
    }

    // 総合結果ウィンドウ.
    public static EventWindowObject CreatePackedResult()
    {
        // Only instantiates the prefab. No view is initialised and no screen-in delegate is set,
        // so the window keeps the constructor defaults of false and None. The `as GameObject` cast
        // yields null if the loaded asset is not a GameObject.
        EventWindowObject window = new EventWindowObject(GameObject.Instantiate(Resources.Load("_Pennant/EventWindow/Dialog_PennantCollectView")) as GameObject);
        return window;
    }

    // 日替わりMVPウィンドウ.
    public static EventWindowObject CreateDailyMVP(MatchListEventResultWork dispSrc)
    {
        EventWindowObject window = new EventWindowObject(GameObject.Instantiate(Resources.Load("_Pennant/EventWindow/Dialog_Pennant_EventDailyMVP")) as GameObject);

        View_PennantEventDailyMVP dailyMVPView = window.go.GetComponent<View_PennantEventDailyMVP>();
        dailyMVPView.InitDisp (dispSrc);

        // The animation is stored, not run here; it plays when the owner calls
        // EventWindowObject.DidScreenIn after the window has appeared.
        window.DidScreenInDelegate = dailyMVPView.PlayPrizeIconAnimation;
        // Read after InitDisp because InitDisp is where the view decides IsPlayProduction and SE;
        // reading earlier would copy the reset values.
        window.SetPlayProductionFlag (dailyMVPView.IsPlayProduction);
        window.SetSE (dailyMVPView.SE);

        return window;
    }

    // ペナントイベント開始.
    public static EventWindowObject CreatePennantEventOpen(MatchListEventResultWork dispSrc)
    {
        EventWindowObject window = new EventWindowObject(GameObject.Instantiate(Resources.Load("_Pennant/EventWindow/Dialog_PennantEventOpen")) as GameObject);

        View_PennantEventOpen eventOpenView = window.go.GetComponent<View_PennantEventOpen>();
        eventOpenView.InitDisp (dispSrc);

        window.DidScreenInDelegate = eventOpenView.PlayAnimation;
        window.SetPlayProductionFlag (eventOpenView.IsPlayProduction);
        window.SetSE (eventOpenView.SE);

        return window;
    }

    // 結果発表ウィンドウ
    public static EventWindowObject CreateResultAnnouncement(MatchListEventResultWork dispSrc)
    {
        // The victory flag selects both the prefab and the init method, so the component type
        // looked up follows the same flag as the prefab. For example, IsVictory false loads
        // Dialog_PennantEventResultFailure and reads View_PennantEventResult_Failure from it.
        bool isResultVictory = dispSrc.ResultInfo.EventInfo.IsVictory;

        string prefabName = string.Format("_Pennant/EventWindow/{0}", isResultVictory ? "Dialog_PennantEventResult" : "Dialog_PennantEventResultFailure");
        EventWindowObject window = new EventWindowObject(GameObject.Instantiate(Resources.Load(prefabName)) as GameObject);

        if (isResultVictory) {
            InitEventResultWindowVictory (window, dispSrc);
        } else {
            InitEventResultWindowFailure (window, dispSrc);
        }

        return window;
    }
    // 勝利パターンの初期化.
    private static void InitEventResultWindowVictory(EventWindowObject window, MatchListEventResultWork dispSrc)
    {
        // The victory prefab must carry View_PennantEventResult_Victory on its root object for
        // InitDisp to be reached.
        View_PennantEventResult_Victory victoryView = window.go.GetComponent<View_PennantEventResult_Victory>();
        victoryView.InitDisp (dispSrc);

        window.DidScreenInDelegate = victoryView.DidScreenIn;
        window.SetPlayProductionFlag (victoryView.IsPlayProduction);
        window.SetSE (victoryView.SE);
    }
    // 敗北パターンの初期化.
    private static void InitEventResultWindowFailure(EventWindowObject window, MatchListEventResultWork dispSrc)
    {
        View_PennantEventResult_Failure failureView = window.go.GetComponent<View_PennantEventResult_Failure>();
        failureView.InitDisp (dispSrc);

        window.DidScreenInDelegate = failureView.DidScreenIn;
        window.SetPlayProductionFlag (failureView.IsPlayProduction);
        window.SetSE(failureView.SE);
    }

    // 個人タイトル.
    public static EventWindowObject CreatePersonalTitle(MatchListEventResultWork dispSrc)
    {
        EventWindowObject window = new EventWindowObject(GameObject.Instantiate(Resources.Load("_Pennant/EventWindow/Screen_Pennant_EventPersonalTitle")) as GameObject);
        
        View_PennantEventPersonalTitle personalTitleView = window.go.GetComponent<View_PennantEventPersonalTitle>();
        personalTitleView.InitDisp (dispSrc);

        window.DidScreenInDelegate = personalTitleView.PlayPrizeIconAnimation;
        window.SetPlayProductionFlag (personalTitleView.IsPlayProduction);
        window.SetSE (personalTitleView.SE);

        return window;
    }

    // MVP発表.
    public static EventWindowObject CreateMVPAnnouncement(MatchListEventResultWork dispSrc)
    {
        EventWindowObject window = new EventWindowObject(GameObject.Instantiate(Resources.Load("_Pennant/EventWindow/Screen_Pennant_EventMVP")) as GameObject);
        
        View_PennantEventMVP MVPView = window.go.GetComponent<View_PennantEventMVP>();
        MVPView.InitDisp (dispSrc);

        window.DidScreenInDelegate = MVPView.PlayPrizeIconAnimation;
        window.SetPlayProductionFlag (MVPView.IsPlayProduction);
        window.SetSE (MVPView.SE);

        return window;
    }

    // 報酬獲得.
    public static EventWindowObject CreateGainPrize(MatchListEventResultWork dispSrc)
    {
        EventWindowObject window = new EventWindowObject(GameObject.Instantiate(Resources.Load("_Pennant/EventWindow/Screen_Pennant_PrizeReceipt")) as GameObject);

        View_PennantPrizeReceipt PrizeView = window.go.GetComponent<View_PennantPrizeReceipt>();
        PrizeView.InitDisp (dispSrc);
        
        // No DidScreenInDelegate is set for this window, so DidScreenIn on it only clears the
        // empty delegate.
        window.SetPlayProductionFlag (PrizeView.IsPlayProduction);
        window.SetSE (PrizeView.SE);

        return window;
    }

    // リーグLvUP.
    public static EventWindowObject CreateLevelUp(MatchListEventResultWork dispSrc)
    {
        EventWindowObject window = new EventWindowObject(GameObject.Instantiate(Resources.Load("_Pennant/EventWindow/Dialog_PennantLeagueLvUp")) as GameObject);
        
        View_PennantLeagueLvUp LvUpView = window.go.GetComponent<View_PennantLeagueLvUp>();
        LvUpView.InitDisp (dispSrc);

        window.DidScreenInDelegate = LvUpView.DidScreenIn;
        window.SetPlayProductionFlag (LvUpView.IsPlayProduction);
        window.SetSE (LvUpView.SE);

        return window;
    }

    // 次期リーグ.
    public static EventWindowObject CreateNextJoinLeague(MatchListEventResultWork dispSrc)
    {
        EventWindowObject window = new EventWindowObject(GameObject.Instantiate(Resources.Load("_Pennant/EventWindow/Dialog_PennantLeagueNext")) as GameObject);
        
        View_PennantLeagueNext NextView = window.go.GetComponent<View_PennantLeagueNext>();
        NextView.InitDisp (dispSrc);

        window.DidScreenInDelegate = NextView.PlayAnimation;
        window.SetPlayProductionFlag (NextView.IsPlayProduction);
        window.SetSE (NextView.SE);

        return window;
    }
}

/// <summary>
/// Holds one instantiated window GameObject together with its production flag, its sound clip and a
/// one-shot callback for when the window has finished appearing.
/// </summary>
public class EventWindowObject
{
    /// <summary>
    /// Public and reassignable. The factory assigns it after construction, and DidScreenIn clears
    /// it after use.
    /// </summary>
    public Action DidScreenInDelegate;

    /// <summary>
    /// Starts with IsPlayProduction false and SE None, so windows whose creator never calls the
    /// setters keep these defaults.
    /// </summary>
    public EventWindowObject(GameObject go)
    {
        this.go = go;
        IsPlayProduction = false;
        SE = YTSSoundClip.None;
    }

    public GameObject go { get; private set; }
    public bool IsPlayProduction { get; private set; }
    public YTSSoundClip SE { get; private set; }

    public void SetPlayProductionFlag(bool isPlay)
    {
        IsPlayProduction = isPlay;
    }

    public void SetSE(YTSSoundClip se)
    {
        SE = se;
    }

    /// <summary>
    /// Invokes the delegate if one is set, then nulls it, so a second call does nothing; a prize
    /// icon animation therefore plays only once. The clearing runs after the call, so a value
    /// assigned to DidScreenInDelegate during the call is discarded.
    /// </summary>
    public void DidScreenIn()
    {
        if (DidScreenInDelegate != null) {
            DidScreenInDelegate ();
        }
        DidScreenInDelegate = null;
    }
}
