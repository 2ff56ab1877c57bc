/*
 * Runs the tutorial steps that sit on top of the score board result screen. Init stores the HUD
 * and an end callback and starts InitProc. InitProc waits for the HUD and menu to finish
 * initialising, sets up the board, spawns the result screen and hooks its end callback. That
 * callback branches on the tutorial step counter: 6 shows the 4-7 overlay, 8 runs the 6-3 message
 * sequence, and any other value hands control back through m_didEnd.
 */
using System;
using System.Collections;
using UnityEngine;
using PELDETRO;

public class ScoreboardTutorialSController : MonoBehaviour
{    
    /// <summary>
    /// This field is assigned only here, so the board always runs in Mission mode and the Raid-only
    /// exit button is hidden.
    /// </summary>
    private ScoreBoardType m_scoreboardType = ScoreBoardType.Mission;

    private View_ScoreBoard_ResultHUD m_scoreboard;

    /// <summary>画面に追加するメッセージウィンドウ</summary>
    private View_TutorialSecretaryMessage m_viewMessage;
    /// <summary>画面に追加するビュー</summary>
    private GameObject m_viewAttachment;
    /// <summary>
    /// Step index for the 6-3 message sequence.
    /// </summary>
    private int m_count;
    private Action m_didEnd;

    void OnDestroy()
    {
        DestroyViewMessage();
        DestroyViewAttachment();
    }

    public void Init(View_ScoreBoard_ResultHUD scoreboard, Action didEnd)
    {
        m_scoreboard = scoreboard;
        m_didEnd = didEnd;
        StartCoroutine(InitProc());
    }

    private IEnumerator InitProc()
    {
        // Input is locked for the whole setup.
        MCUIManager.SharedInstance.LockInput = true;
        {
            // 初期化されるまで待つ
            while (m_scoreboard.ViewHUD.IsInit == false ||
                   m_scoreboard.ViewMenu.IsInit == false)
            {
                yield return null;
            }

            // モード設定
            m_scoreboard.ViewMenu.SetScoreBoardType(m_scoreboardType);
            m_scoreboard.ViewHUD.SetActiveExitButton(m_scoreboardType == ScoreBoardType.Raid);

            // 初期値の設定
            m_scoreboard.WillScoreAnimation_Tutorial();

            // スコア算出演出終了まで待つために1フレーム待つ
            yield return null;

            // 100%の位置で止めるためにloacalPositionを0にする
            m_scoreboard.gameObject.transform.localPosition = Vector3.zero;

            // The result screen prefab is placed under the scene object named MovePoint, which is
            // looked up by name.
            GameObject go = MCUIManager.CreateChild(
                GameObject.Find("MovePoint"),
                Resources.Load("_Pennant/Screen_ScoreBoard_Result") as GameObject);

            Screen_ScoreBoard_Result scoreboardResult = go.GetComponent<Screen_ScoreBoard_Result>();
            scoreboardResult.Init(
                m_scoreboardType,
                () =>
                {
                    // Decides the next step from the global tutorial counter once the score
                    // animation ends.
                    int i = YTSApp.SharedInstance.Tutorial.Count;

                    if (i == 6)
                    {
                        this.TutorialProc4_7();
                    }
                    else if (i == 8)
                    {
                        StartCoroutine(this.InitTutorialProc6_3());
                    }
                    else if (m_didEnd != null)
                    {
                        m_didEnd();
                    }

                    // 算出演出終了イベント
                    m_scoreboard.DidScoreAnimation_Tutorial();
                });

            // 共通部分の初期化
            m_scoreboard.InitDispCommon_Tutorial(scoreboardResult);
        }

    }

    /// <summery>
    /// 4-7
    /// 「ミッション開始可能」
    /// </summery>
    private void TutorialProc4_7()
    {
        m_viewAttachment = CreateAttachment("_Tutorial/4/View_Tutorial471");
    }

    private IEnumerator InitTutorialProc6_3()
    {
        // Input is locked during the one-second pause, then released before the first message.
        MCUIManager.SharedInstance.LockInput = true;
        {
            // ★3排出演出まで1秒ほど余白をとる
            yield return new WaitForSeconds(1f);
        }
        MCUIManager.SharedInstance.LockInput = false;

        TutorialProc6_3();
        yield break;
    }

    private void TutorialProc6_3()
    {
        m_viewMessage = CreateViewMessage(this.gameObject);
        // Count 0 shows the message, and closing it calls back here with count 1. That step hides
        // the window and shows the 632 overlay.
        switch(m_count)
        {
            case 0: this.TutorialProc6_3_2_1(); break;
            case 1: this.TutorialProc6_3_2_2(); break;
            default: break;
        }
        m_count++;
    }

    private void TutorialProc6_3_2_1()
    {
        m_viewMessage.Disp(
            SecretaryLookType.Pleasure,
            Localization.instance["TUTORIAL_6_3_2_2_SECRETARY_TEXT"],
            TutorialProc6_3);
    }

    private void TutorialProc6_3_2_2()
    {
        m_viewMessage.IsVisible = false;
        m_viewAttachment = this.CreateAttachment("_Tutorial/6/View_Tutorial632");
    }

    View_TutorialSecretaryMessage CreateViewMessage(GameObject parent)
    {
        if (m_viewMessage == null)
        {
            m_viewMessage = View_TutorialSecretaryMessage.Create(parent);
        }
        return m_viewMessage;
    }

    private GameObject CreateAttachment(string path)
    {
        if (m_viewAttachment == null)
        {
            // While an overlay exists, it is returned unchanged regardless of path.
            m_viewAttachment = MCUIManager.CreateChildFromResources(this.gameObject, path, typeof(GameObject));
        }
        return m_viewAttachment;
    }

    private void DestroyViewMessage()
    {
        if (m_viewMessage != null)
        {
            UnityEngine.Object.Destroy(m_viewMessage.gameObject);
            m_viewMessage = null;
        }
    }

    private void DestroyViewAttachment()
    {
        MCUIManager.SafeDestroy(ref m_viewAttachment);
    }
}
