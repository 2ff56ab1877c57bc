/*
 * Displays a secretary portrait and a paged message, and runs a callback once the reader taps past
 * the last page. A pending callback marks the window as busy, and Disp ignores new messages until
 * MessageEndProc clears it. Disp calls made before Start are stored and replayed from Start.
 */
using System;
using UnityEngine;
using PELDETRO;

public class View_TutorialSecretaryMessage : MCView
{
    /// <summery>Message表示用テキスト変更前</summery>
    public UISysFontLabel RawTextLabel;
    /// <summery>Message表示用テキスト</summery>
    public UILabelChangeSpeedExtension TextLabel;

    /// <summery>表示する秘書のルック</summery>
    private SecretaryLookType m_lookType = SecretaryLookType.Choice;
    /// <summery>表示するメッセージ</summery>
    private string m_message;
    /// <summery>表示終了時のイベント</summery>
    private Action m_didEnd;
    /// <summery>初期化が終わっているかどうか</summery>
    private bool m_bInitEnd;

    private const float START_WAIT_TIME = 0.3f;

    public static View_TutorialSecretaryMessage Create(GameObject parent)
    {
        // Loads the window prefab from Resources under the given parent and returns its component.
        GameObject viewGo = MCUIManager.CreateChildFromResources(parent, "_Tutorial/View_TutorialSecretaryMessage", typeof(GameObject));
        return viewGo.GetComponent<View_TutorialSecretaryMessage>();
    }

    /// <summery>
    /// 表示完了イベントデリゲートプロパティ
    /// </summery>
    public Action DidEndEvent
    {
        set { m_didEnd = value; }
    }
    /// <summery>
    /// Viewの表示状態
    /// </summery>
    public bool IsVisible
    {
        get { return gameObject.activeSelf; }
        // Hiding deactivates the whole object.
        set { gameObject.SetActive(value); }
    }

    void Awake()
    {
        RawTextLabel.Text = string.Empty;
    }

    protected override void OnDestroy()
    {
        m_didEnd = null;

        base.OnDestroy();
    }

    void Start()
    {
        this.InitInternalSprite();

        m_bInitEnd = true;

        // Destroy済みで無いかチェック
        if (m_didEnd != null)
        {
            // A non-null callback here means Disp was called before Start, so the stored look,
            // message and callback are shown now.
            this.DispInternal(m_lookType, m_message, m_didEnd);
        }
    }

    /// <summery>
    /// Messageの表示
    /// </summery>
    public void Disp(SecretaryLookType lookType, string message, Action didEnd)
    {
        // Callers that call Disp from inside their own close callback still work, because
        // MessageEndProc clears the callback before invoking it.
        if (m_didEnd != null)
        {
            // ウィンドウを表示中は上書きできないようにする
            return;
        }

        if (m_bInitEnd == true)
        {
            this.DispInternal(lookType, message, didEnd);
        }
        else
        {
            m_lookType = lookType;
            m_message = message;
            m_didEnd = didEnd;
        }
    }

    private void DispInternal(SecretaryLookType lookType, string message, Action didEnd)
    {
        m_lookType = lookType;
        m_message = message;
        m_didEnd = didEnd;

        // Input stays locked from here until StartProc runs START_WAIT_TIME (0.3 s) later and
        // starts the text.
        MCUIManager.SharedInstance.LockInput = true;
        {
            // 秘書
            Sprites["Secretary_Large"].spriteName = m_lookType.ToSpriteName();

            // 時間いっぱいでメッセージを表示し終えるためにWAIT_TIMEを設定
            Invoke("StartProc", START_WAIT_TIME);
        }
    }

    private void StartProc()
    {
        // テキスト
        TextLabel.Play(m_message);

        MCUIManager.SharedInstance.LockInput = false;
    }

    void DidTap()
    {
        if (m_didEnd == null)
        {
            return;
        }

        // A tap while text remains advances the label. Once the label reports its end, the next
        // tap closes the message.
        if (TextLabel.IsPageEnd == true)
        {
            // 最後までスキップしたらウィンドウ終了
            this.MessageEndProc();
        }
        else
        {
            // 最後までスキップしていない時は、最後までスキップする
            TextLabel.GoNextPage();
        }
    }

    /// <summery>
    /// メッセージ最後までスキップ時の処理
    /// </summery>
    private void MessageEndProc()
    {
        if (m_didEnd == null)
        {
            return;
        }
        // The callback is cleared before the call so it can start a new message with Disp.
        Action tmp = m_didEnd;
        m_didEnd = null;
        tmp();
    }
}
