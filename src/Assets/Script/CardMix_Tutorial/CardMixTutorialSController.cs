/*
 * Drives the card-mix step of the tutorial by listening to the mix screen's mode changes and, for
 * each of three screens, building that screen, then stepping through secretary messages and
 * overlay prefabs. GoNextScreen resets the shared step counter and clears any message or overlay,
 * so every screen's sequence starts at step 0. Each TutorialProc method uses m_count to pick the
 * current step and passes itself as the message's close callback, so closing one message runs the
 * next step. Init must be called first, since every step reads the controller and its CommonData
 * set there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// カードミックスチュートリアル画面制御
/// </summary>
public class CardMixTutorialSController : MonoBehaviour
{
    //=====================================================
    // Constant
    //=====================================================

    private const CardMixData.Mode MODE_NORMAL = CardMixData.Mode.MixNormal;

    //=====================================================
    // MonoBehaviour
    //=====================================================
    private Screen_CardMix_SController m_ctrl;

    /// <summary>
    /// Step index within the current screen's sequence. It is reset to 0 on each screen change and
    /// incremented after every dispatch.
    /// </summary>
    private int m_count;
    /// <summary>
    /// Set once OnDestroy runs, so the scene-transition callback in End_Tutorial5 can ignore
    /// results that arrive after this object is gone.
    /// </summary>
    private bool m_bDestroyed;

    /// <summary>画面に追加するメッセージウィンドウ</summary>
    View_TutorialSecretaryMessage m_viewMessage;
    /// <summary>画面に追加するビュー</summary>
    private GameObject m_viewAttachment;

    void Awake()
    {
        m_bDestroyed = false;
    }

    void OnDestroy()
    {
        DestroyViewMessage();
        DestroyViewAttachment();

        m_bDestroyed = true;
    }

    /// <summery>
    /// チュートリアル5
    /// 「ゲームで使用する、カードには、Rank（レア度）があります」
    /// カードミックスでカードの合成をさせる
    /// 新規カード1枚付与
    /// 必要ゴールド △
    /// </summery>
    public void Init(Screen_CardMix_SController ctrl)
    {
        m_ctrl = ctrl;
        // GoNextScreen runs on every DidChangeMode notification from here on. This class never
        // removes the subscription.
        m_ctrl.CommonData.DidChangeMode += this.GoNextScreen;
        // Requests the base-selection screen in normal mix mode, which is the first screen this
        // tutorial handles.
        m_ctrl.CommonData.ChangeMode(MODE_NORMAL, CardMixData.Screen.SelectBase);
    }

    private void GoNextScreen(CardMixData.Mode newMode, CardMixData.Screen newScreen)
    {
        // Each screen starts its own step sequence from 0, and a message or overlay from the
        // previous screen must not carry over.
        m_count = 0;
        DestroyViewMessage();
        DestroyViewAttachment();
        switch (newScreen)
        {
            case CardMixData.Screen.SelectBase:
                StartCoroutine(this.InitTutorialProc5_1());
                break;

            case CardMixData.Screen.SelectCard:
                StartCoroutine(this.InitTutorialProc5_2());
                break;

            case CardMixData.Screen.Result:
                this.InitTutorialProc5_3();
                break;

            default:
                break;
        }
    }

    /// <summery>
    /// 5-1
    /// SelectBaseの表示
    /// チュートリアル開始
    /// </summery>
    private IEnumerator InitTutorialProc5_1()
    {
        // Input is locked while the screen is built and for the following second, so taps cannot
        // reach the new screen before the first message appears.
        MCUIManager.SharedInstance.LockInput = true;
        {
            m_ctrl.CreateScreen("Screen_CardMixSelectBase");

            // スクリーンの初期化
            var screen = m_ctrl.NowScreenGo.GetComponent<Screen_CardMixSelectBase>();
            screen.Init(m_ctrl.CommonData);
        }

        yield return new UnityEngine.WaitForSeconds(1f);
        MCUIManager.SharedInstance.LockInput = false;
        
        TutorialProc5_1();
        yield break;
    }

    private void TutorialProc5_1()
    {
        // Reuses the existing window if one is alive. The window accepts a new Disp only after its
        // own close handling has cleared the previous callback.
        m_viewMessage = this.CreateViewMessage(this.gameObject);
        switch (m_count)
        {
            // For example, count 0 shows the first message, and closing it calls back here with
            // count 1, then 2. Count 3 hides the window and shows the 513 overlay, and this method
            // registers no further callback.
            case 0: this.TutorialProc5_1_2_1(); break;
            case 1: this.TutorialProc5_1_2_2(); break;
            case 2: this.TutorialProc5_1_2_3(); break;
            case 3: this.TutorialProc5_1_3_1(); break;
            default: break;
        }
        m_count++;
    }

    private void TutorialProc5_1_2_1()
    {
        m_viewMessage.Disp(
            SecretaryLookType.Smile,
            Localization.instance["TUTORIAL_5_1_2_1_SECRETARY_TEXT"],
            TutorialProc5_1);
    }

    private void TutorialProc5_1_2_2()
    {
        m_viewMessage.Disp(
            SecretaryLookType.Smile,
            Localization.instance["TUTORIAL_5_1_2_2_SECRETARY_TEXT"],
            TutorialProc5_1);

        // The effect overlay is shown alongside this message and removed at the next step.
        m_viewAttachment = this.CreateAttachment("_Tutorial/5/View_Tutorial512_effect1");
    }

    private void TutorialProc5_1_2_3()
    {
        // CreateAttachment returns any existing overlay regardless of path, so the effect must be
        // destroyed before the following step can load a different prefab.
        this.DestroyViewAttachment();

        m_viewMessage.Disp(
            SecretaryLookType.Choice,
            Localization.instance["TUTORIAL_5_1_2_3_SECRETARY_TEXT"],
            TutorialProc5_1);
    }

    private void TutorialProc5_1_3_1()
    {
        m_viewMessage.IsVisible = false;
        m_viewAttachment = this.CreateAttachment("_Tutorial/5/View_Tutorial513");
    }

    /// <summery>
    /// 5-2
    /// SelectCardの表示
    /// 「自身が店頭で購入できる以下のランク(仮:★3以下)の利用してカードの合成をして下さい」
    /// 「合成用のカードを選択して下さい」
    /// 「選択完了」
    /// </summery>
    private IEnumerator InitTutorialProc5_2()
    {
        MCUIManager.SharedInstance.LockInput = true;
        {
            m_ctrl.CreateScreen("Screen_CardMixSelectSubNormal");

            // PlayersCard is replaced with generated tutorial cards before the screen's Init reads
            // CommonData.
            m_ctrl.CommonData.PlayersCard = this.GetMixMaterialList_Tutorial5_2();

            // スクリーンの初期化
            var screen = m_ctrl.NowScreenGo.GetComponent<Screen_CardMixSelectSubNormal>();
            screen.Init(m_ctrl.CommonData);
            screen.Init_Tutorial(this);
        }
        yield return new UnityEngine.WaitForSeconds(1f);
        MCUIManager.SharedInstance.LockInput = false;

        TutorialProc5_2();
        yield break;
    }

    private void TutorialProc5_2()
    {
        m_viewMessage = this.CreateViewMessage(this.gameObject);
        switch (m_count)
        {
            case 0: this.TutorialProc5_2_2_1(); break;
            case 1: this.TutorialProc5_2_2_2(); break;
            case 2: this.TutorialProc5_2_3_1(); break;
            case 3: this.TutorialProc5_2_4_1(); break;
            default: break;
        }
        m_count++;
    }

    private void TutorialProc5_2_2_1()
    {
        m_viewMessage.Disp(
            SecretaryLookType.Smile,
            Localization.instance["TUTORIAL_5_2_2_1_SECRETARY_TEXT"],
            TutorialProc5_2);
    }

    private void TutorialProc5_2_2_2()
    {
        m_viewMessage.Disp(
            SecretaryLookType.Pleasure,
            Localization.instance["TUTORIAL_5_2_2_2_SECRETARY_TEXT"],
            TutorialProc5_2);
    }

    private void TutorialProc5_2_3_1()
    {
        m_viewMessage.IsVisible = false;
        // CreateAttachment stores the created overlay in m_viewAttachment itself, so it is still
        // destroyed on the next screen change.
        CreateAttachment("_Tutorial/5/View_Tutorial523");
    }

    private void TutorialProc5_2_4_1()
    {
        MCUIManager.SharedInstance.LockInput = true;
        {
            var screen = m_ctrl.NowScreenGo.GetComponent<Screen_CardMixSelectSubNormal>();
            // The checked cards are read before CreateScreen, because afterwards NowScreenGo is
            // the confirm screen rather than the selection screen.
            m_ctrl.CommonData.PlayersCard = screen.GetCheckedCardList();

            this.DestroyViewMessage();
            this.DestroyViewAttachment();

            m_ctrl.CreateScreen("Screen_CardMixConfirmCards");

            var tmp = new PELDETRO.Net.RocCard();
            // The mixed result card is built from the base card's ID through the tutorial update
            // and stored as MixedBaseCard for the confirm screen.
            tmp.UpdateFromTutorial5_4(m_ctrl.CommonData.BaseCard.ID);
            m_ctrl.CommonData.MixedBaseCard = new OwnPlayerCard(tmp);

            var screenMix = m_ctrl.NowScreenGo.GetComponent<Screen_CardMixConfirmCards>();
            screenMix.Init_Tutorial(m_ctrl.CommonData);
        }

        MCUIManager.SharedInstance.LockInput = false;
    }

    /// <summery>
    /// 5-3
    /// Resultの表示
    /// 「カードの合成が成功しました。」
    /// 「合成成功」
    /// </summery>
    private void InitTutorialProc5_3()
    {
        // Input stays locked until the result screen's tutorial coroutine invokes the callback
        // below, which unlocks it and starts step 0.
        MCUIManager.SharedInstance.LockInput = true;
        {
            m_ctrl.CreateScreen("Screen_CardMixResult");

            // スクリーンの初期化
            var screen = m_ctrl.NowScreenGo.GetComponent<Screen_CardMixResult>();
            StartCoroutine(
                screen.Init_Tutorial(
                    m_ctrl.CommonData,
                    this,
                    () =>
                    {
                        MCUIManager.SharedInstance.LockInput = false;
                        this.TutorialProc5_3();
                    }
                ));
        }
    }

    private void TutorialProc5_3()
    {
        m_viewMessage = this.CreateViewMessage(this.gameObject);
        switch (m_count)
        {
            case 0: this.TutorialProc5_3_1_1(); break;
            case 1: this.TutorialProc5_3_2_1(); break;
            case 2: this.End_Tutorial5(); break;
            default: break;
        }
        m_count++;
    }

    private void TutorialProc5_3_1_1()
    {
        m_viewMessage.IsVisible = false;
        // The coroutine re-enters TutorialProc5_3 itself once the effect ends, instead of waiting
        // for a message callback.
        StartCoroutine(PlayEffect5_3_1_1());
    }
    IEnumerator PlayEffect5_3_1_1()
    {
        // Keeps input locked while the 531 overlay's Animation plays, polling once per frame. It
        // then removes the overlay and calls TutorialProc5_3 for the next message.
        MCUIManager.SharedInstance.LockInput = true;

        m_viewAttachment = this.CreateAttachment("_Tutorial/5/View_Tutorial531");
        var anim = m_viewAttachment.GetComponent<UnityEngine.Animation>();
        while (anim.isPlaying)
        {
            yield return null;
        }
        this.DestroyViewAttachment();

        MCUIManager.SharedInstance.LockInput = false;
        TutorialProc5_3();
    }

    private void TutorialProc5_3_2_1()
    {
        var screen = m_ctrl.NowScreenGo.GetComponent<Screen_CardMixResult>();
        // Turns off the result screen's display camera before the message window is shown again.
        screen.SetEnableDispCamera(false);

        // The window was hidden in step 0, so it is made visible before Disp.
        m_viewMessage.IsVisible = true;
        m_viewMessage.Disp(
            SecretaryLookType.Choice,
            Localization.instance["TUTORIAL_5_3_2_1_SECRETARY_TEXT"],
            TutorialProc5_3);
    }

    private void End_Tutorial5()
    {
        // Asks the tutorial manager to move to the next scene. The callback receives whether the
        // transition worked.
        YTSApp.SharedInstance.Tutorial.GoToNextScene(
            (bool bSuccess) =>
            {
                // The callback may arrive after this controller is destroyed, when m_viewMessage
                // is already gone.
                if (m_bDestroyed == true)
                {
                    return;
                }

                if (bSuccess == false)
                {
                    // シーンへの遷移に失敗したらやり直す
                    m_viewMessage.DidEndEvent = () => { End_Tutorial5(); };
                }
            });
    }

    /// <summery>
    /// 合成の材料になるNormalランクカードを取得し返す
    /// </summery>
    private OwnPlayerCard[] GetMixMaterialList_Tutorial5_2()
    {
        var result = new List<OwnPlayerCard>();

        // 入手可能なレアリティなどの指定
        Tm_synthetic_card_management_value_list condition =
            YTSApp.SharedInstance.ParamManager.GetParam<Tm_synthetic_card_management_value>().items[0];

        // Candidates are master-data cards whose rarity, is_impossible flag and printing flag all
        // equal the distribution settings in the first synthetic-card management record.
        var tm_mission_get_players_card_list = YTSApp.SharedInstance.ParamManager.GetParam<Tm_mission_get_players_card_list>().items.Select(i => i);
        tm_mission_get_players_card_list = tm_mission_get_players_card_list.Where(
            i => i.rarity == condition.distribution_rarity
              && i.is_impossible == condition.distribution_is_impossible
              && i.now_printing_flag == condition.distribution_now_printing_flag);
        var materialList = tm_mission_get_players_card_list.ToList();

        // 指定された数値分を返す
        for (int i = 0; i < condition.distribution_card_count; i++)
        {
            // Picks distinct cards at random. With 5 candidates and a count of 3, Range picks from
            // 0–4, then 0–3, then 0–2, because each chosen entry is removed. This needs at least
            // distribution_card_count candidates.
            var select = UnityEngine.Random.Range(0, materialList.Count);
            var playersTemplateId = materialList[select].players_template_id;
            var tmp = new PELDETRO.Net.RocCard();
            tmp.UpdateFromTutorial5_2(playersTemplateId);
            result.Add(new OwnPlayerCard(tmp));
            materialList.RemoveAt(select);
        }

        return result.ToArray();
    }

    View_TutorialSecretaryMessage CreateViewMessage(GameObject parent)
    {
        // Returns the existing window when there is one, so all message steps share one window
        // until DestroyViewMessage clears the field.
        if (m_viewMessage == null)
        {
            m_viewMessage = View_TutorialSecretaryMessage.Create(parent);
        }
        return m_viewMessage;
    }

    private GameObject CreateAttachment(string path)
    {
        // Same rule for the overlay: while an overlay exists, the path argument is ignored.
        if (m_viewAttachment == null)
        {
            m_viewAttachment = MCUIManager.CreateChildFromResources(this.gameObject, path, typeof(GameObject));
        }
        return m_viewAttachment;
    }

    private void DestroyViewMessage()
    {
        if (m_viewMessage != null)
        {
            UnityEngine.Object.Destroy(m_viewMessage.gameObject);
            // Nulling the field lets the next CreateViewMessage build a fresh window.
            m_viewMessage = null;
        }
    }

    private void DestroyViewAttachment()
    {
        MCUIManager.SafeDestroy(ref m_viewAttachment);
    }
}
