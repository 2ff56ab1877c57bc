/*
 * Shows a tutorial message with a tap-to-continue button and reports a single tap through a
 * callback. Disp shows the text at once if Start has already wired the label and button. Otherwise
 * it waits in a coroutine until Start has done so.
 */
using System;
using System.Collections;

public class View_Tutorial714 : YTSView
{
    /// <summery>表示完了イベント</summery>
    private Action m_didEnd;
    /// <summery>ボタン操作可能要求</summery>
    private bool m_bEnableButton;
    /// <summery>初期化が終わっているかどうか</summery>
    private bool m_bInitEnd;

    private const float BUTTON_WAIT_TIME = 0.3f;

    /// <summery>
    /// 表示完了イベントデリゲートプロパティ
    /// </summery>
    public Action DidEndEvent
    {
        set { m_didEnd = value; }
    }

    void Awake()
    {
        m_bInitEnd = false;
        m_bEnableButton = false;
    }

    protected override void OnDestroy()
    {
        m_didEnd = null;

        base.OnDestroy();
    }

    /// <summery>
    /// Messageの表示
    /// </summery>
    public void Disp(string message, Action didEnd)
    {
        if (m_bInitEnd == true)
        {
            this.DispInternal(message, didEnd);
        }
        else
        {
            StartCoroutine(DispProc(message, didEnd));
        }
    }

    private IEnumerator DispProc(string message, Action didEnd)
    {
        while (m_bInitEnd == false)
        {
            yield return null;
        }

        DispInternal(message, didEnd);
    }

    private void DispInternal(string message, Action didEnd)
    {
        // テキスト
        SFLabels["PGM_Message"].GetComponent<UILabelChangeSpeedExtension>().Play(message);

        // 残り
        m_didEnd = didEnd;
        m_bEnableButton = false;
        // Taps are ignored until SetEnableButton runs BUTTON_WAIT_TIME (0.3 s) later. Invoke finds
        // that method by name.
        Invoke("SetEnableButton", BUTTON_WAIT_TIME);
    }

    private void SetEnableButton()
    {
        m_bEnableButton = true;
    }


    void Start()
    {
        this.InitInternalSFLabel();
        SFLabels["PGM_Message"].Text = string.Empty;

        this.InitInternalButton();

        Buttons["Button"].target = gameObject;
        // The button calls DidTap by name, so renaming DidTap breaks the link.
        Buttons["Button"].functionName = "DidTap";

        m_bInitEnd = true;
    }
    void DidTap()
    {
        if (m_didEnd == null || m_bEnableButton == false)
        {
            return;
        }
        Action tmp = m_didEnd;
        // The callback is cleared before the call, so each message fires it once and the callback
        // may call Disp again.
        m_didEnd = null;
        tmp();
    }
}
