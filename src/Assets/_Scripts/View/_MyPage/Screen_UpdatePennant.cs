/*
 * Shows a secretary message window with a short queue of localized reports and closes itself when
 * the queue is used up. Open instantiates the prefab, stores the end callback and calls Init. Init
 * picks one report by the current JST hour and appends a fixed closing line. Each body tap first
 * pages inside the window, then shows the next queued message, and finally calls DidEndDelegate
 * and destroys the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;



public class Screen_UpdatePennant : MCView
{
    public GameObject SecretaryAnchor;
    public Action DidEndDelegate;
    List<string> m_list;
    View_SecretaryMessageWindow msgWnd;
    bool isCanEnd = false;

    public float NoEndInterval = 1.0f;
    /// <summary>
    /// Delay in seconds between EndProc and End.
    /// </summary>
    public float EndInterval = 0.8f;

    public static GameObject Open(Action didEndDelegate)
    {
        var go = UnityEngine.Object.Instantiate(Resources.Load("_Mypage/Screen_UpdatePennant")) as GameObject;
        go.GetComponent<Screen_UpdatePennant>().DidEndDelegate = didEndDelegate;
        go.GetComponent<Screen_UpdatePennant>().Init();
        return go;
    }
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    void Awake()
    {
    }

    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    void Start()
    {
    }

    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    #region "制御用関数"

    public void Init()
    {
        msgWnd = View_SecretaryMessageWindow.CreateM();
        MCUIManager.AddChild(SecretaryAnchor, msgWnd.gameObject);
        m_list = new List<string>();

        // The hour comes from server time converted to JST, not from the device clock.
        int currentHour = int.Parse(UnixTimeHelper.GetDateTimeJST(YTSNetManager.SharedInstance.ServerTime).ToString("HH"));
        // Hours 4–9, 10–17 and 18–21 pick reports 1 to 3; any other hour (22–23 and 0–3) picks
        // report 4. For example, 23:30 gives hour 23 and report 4.
        if (4 <= currentHour && currentHour < 10) {
            m_list.Add(Localization.instance["PENNANT_SECRETARY_REPORT_1"]);        // まもなく4時　朝の4スロットイベントが発生
        } else if (10 <= currentHour && currentHour < 18) {
            m_list.Add(Localization.instance["PENNANT_SECRETARY_REPORT_2"]);        // まもなく10時　昼の4スロットイベントが発生
        } else if (18 <= currentHour && currentHour < 22) {
            m_list.Add(Localization.instance["PENNANT_SECRETARY_REPORT_3"]);        // まもなく18時　夜の4スロットイベントが発生
        } else {
            m_list.Add(Localization.instance["PENNANT_SECRETARY_REPORT_4"]);        // まもなく22時　夜の4スロットイベントが発生
        }
        m_list.Add(Localization.instance["PENNANT_SECRETARY_REPORT_0"]);            // 試合をすると、素敵な応援カード獲得のチャンスがあるのよ
        UpdateMsg();
    }

    private bool UpdateMsg()
    {
        // Shows the first queued message and removes it; returns false once the queue is empty.
        if (m_list.Count <= 0) return false;

        msgWnd.Text = m_list[0];
        m_list.RemoveAt(0);
        return true;
    }

    private void EnableEnd()
    {
        isCanEnd = true;
    }

    private void DidTapBody()
    {
        // A message with several pages is paged through before the next queued one is shown.
        if (msgWnd.GoNextPage()) return;

        if (UpdateMsg()) return;

        if (DidEndDelegate != null) DidEndDelegate();
        Destroy(this.gameObject);
    }

    protected void EndProc()
    {
        // Runs only after EnableEnd. Input is locked and the tap icon removed while End waits
        // EndInterval seconds.
        if (!isCanEnd) return;

        MCUIManager.SharedInstance.LockInput = true;	
        RemoveSprite("TapIcon");
        Invoke("End", EndInterval);
    }
    
    protected void End()
    {
        if (DidEndDelegate != null) DidEndDelegate();
        Destroy(this.gameObject);

        // Unity destroys the object at the end of the frame, so this unlock still runs after
        // Destroy.
        MCUIManager.SharedInstance.LockInput = false;	
    }

    #endregion

}
