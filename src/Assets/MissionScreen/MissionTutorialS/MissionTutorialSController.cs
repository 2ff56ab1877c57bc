/*
 * Runs the scripted tutorial stages on the mission screen as a chain of coroutines and tap
 * callbacks, starting from the stage matching the app's tutorial count once Init has supplied the
 * controller and screen. Each stage usually shows secretary messages whose tap callback moves to
 * the next step, then spawns an overlay prefab held in m_view and arms a bottom button that leads
 * on. m_step is shared as the sub-step counter of multi-message stages and as the inning index
 * during inning playback. Stages that need server data fetch the tutorial mission data first, and
 * the callbacks of count updates and data requests return early once m_bDestroyed is set.
 */
using System.Collections;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class MissionTutorialSController : MonoBehaviour
{
    /// <summary>
    /// Seconds of locked input before a stage's first message; WAIT_TIME_FOR_4_1 is also reused by
    /// InitProc4_8 and Proc6_4_1.
    /// </summary>
    private const float WAIT_TIME_FOR_4_1 = 0.5f;
    private const float WAIT_TIME_FOR_4_2 = 0.5f;
    private const float WAIT_TIME_FOR_4_4 = 0.5f;

    private MissionSController m_ctrl;
    private Screen_Mission m_screen;
    private View_TutorialSecretaryMessage m_viewMessage;
    /// <summary>
    /// Overlay prefab instance currently on screen; most handlers destroy it before creating the
    /// next one.
    /// </summary>
    private GameObject m_view;
    /// <summary>
    /// Counts which message of a multi-message stage comes next, and during stage 4.3 holds the
    /// index of the next inning to play.
    /// </summary>
    private int m_step;
    /// <summary>
    /// Lets network and count-update callbacks that arrive after destruction return without
    /// touching destroyed objects.
    /// </summary>
    private bool m_bDestroyed;

    /// <summary>
    /// Nine per-inning results taken from the tutorial mission data and adjusted by
    /// CreateInnigData; innings are replayed one per Continue tap.
    /// </summary>
    private RocFowardInning[] m_inningData;
    private RocMission m_openGameData;
    /// <summary>
    /// Built by MakeItemGachaData and handed to the item gacha dialog in DidTap6_4_2.
    /// </summary>
    private ItemGachaData m_itemGachaData;

    /// <summary>
    /// Removes the message view and any overlay left on screen, then raises the flag checked by
    /// pending callbacks.
    /// </summary>
    void OnDestroy()
    {
        if (m_viewMessage != null) {
            Destroy(m_viewMessage.gameObject);
            m_viewMessage = null;
        }

        if (m_view != null) {
            Destroy(m_view);
            m_view = null;
        }

        m_bDestroyed = true;
    }

    /// <summary>
    /// Start waits frame by frame until this has set m_ctrl, so no stage begins before Init is
    /// called.
    /// </summary>
    public void Init(MissionSController ctrl, Screen_Mission screen)
    {
        m_ctrl = ctrl;
        m_screen = screen;
    }

    /// <summary>
    /// Unity runs this as a coroutine; after Init, the tutorial count picks the entry: 4 begins at
    /// stage select, 5 starts a new game then the inning intro, 6 the open game and 8 the item
    /// gacha flow; any other count does nothing.
    /// </summary>
    IEnumerator Start()
    {
        while (m_ctrl == null)
        {
            yield return null;
        }

        switch (YTSApp.SharedInstance.Tutorial.Count) {
        case 4:
            m_screen.GoStageSelect();
            yield return StartCoroutine(InitProc4_1());
            break;

        case 5:
            // The result of GoToNewGame is ignored; the stage 4.2 messages start regardless.
            m_ctrl.CommonData.GoToNewGame(false, (bSuccess) => {});
            yield return StartCoroutine(InitProc4_2());
            break;

        case 6:
            InitProc4_5(true);
            break;

        case 8:
            InitProc6_1();
            break;

        default:
            break;
        }
    }

    /// <summary>
    /// Shows the count-4 player info and blocks input for half a second before the first secretary
    /// message.
    /// </summary>
    IEnumerator InitProc4_1()
    {
        UpdateDispPlayerInfo(4);

        MCUIManager.SharedInstance.LockInput = true;

        yield return new WaitForSeconds(WAIT_TIME_FOR_4_1);

        MCUIManager.SharedInstance.LockInput = false;

        Proc4_1_2_SecretaryMessage();
    }

    private void Proc4_1_2_SecretaryMessage()
    {
        CreateViewMessage();
        m_viewMessage.Disp(SecretaryLookType.Smile, Localization.instance["TUTORIAL_4_1_2_SECRETARY_TEXT"], Proc4_1_3);
    }

    /// <summary>
    /// Hides the message, shows the stage-select overlay and makes the Start button the only way
    /// forward.
    /// </summary>
    private void Proc4_1_3()
    {
        m_viewMessage.IsVisible = false;

        m_view = MCUIManager.CreateChildFromResources(gameObject, "_Tutorial/4/View_Tutorial413", typeof(GameObject));

        m_screen.BottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.Start, DidTapStartFrom4_1_3);
    }

    /// <summary>
    /// Advances the tutorial count first; only on success does it drop the overlay, switch to
    /// active-game mode, show the tutorial AP/exp values and continue to stage 4.2 once the stage
    /// select view has closed. On error nothing else happens.
    /// </summary>
    private void DidTapStartFrom4_1_3()
    {
        YTSApp.SharedInstance.Tutorial.UpdateCount((bool bError) => {
            if (m_bDestroyed) {
                return;
            }

            if (!bError) {
                Destroy(m_view);

                m_ctrl.CommonData.ChangeMode(MissionData.Mode.ActiveGame, true);
                m_screen.ScreenInfoView.UpdateDispApExpForTutorial(10, 50, false);

                m_screen.CloseStageSelectView(() => {
                    StartCoroutine(InitProc4_2());
                });
            }
        });
    }

    /// <summary>
    /// Shared entry for count 5 and for the path coming from stage 4.1; resets m_step so the
    /// message sequence starts at its first text.
    /// </summary>
    IEnumerator InitProc4_2()
    {
        UpdateDispPlayerInfo(5);

        MCUIManager.SharedInstance.LockInput = true;

        yield return new WaitForSeconds(WAIT_TIME_FOR_4_2);

        MCUIManager.SharedInstance.LockInput = false;

        m_step = 0;
        Proc4_2_2_SecretaryMessage();
    }

    /// <summary>
    /// Passed to Disp as its own callback, so each tap re-enters it: steps 0 and 1 show two
    /// messages, step 2 resets the counter, shows the overlay and arms Start to begin the innings.
    /// CreateViewMessage reuses the existing view on re-entry.
    /// </summary>
    private void Proc4_2_2_SecretaryMessage()
    {
        CreateViewMessage();

        switch (m_step)
        {
            case 0:
                m_viewMessage.IsVisible = true;

                m_step++;
                m_viewMessage.Disp(SecretaryLookType.Pleasure, Localization.instance["TUTORIAL_4_2_2_1_SECRETARY_TEXT"], Proc4_2_2_SecretaryMessage);
                break;
            case 1:
                m_step++;
                m_viewMessage.Disp(SecretaryLookType.Smile, Localization.instance["TUTORIAL_4_2_2_2_SECRETARY_TEXT"], Proc4_2_2_SecretaryMessage);
                break;
            case 2:
                m_step = 0;

                m_viewMessage.IsVisible = false;

                m_view = MCUIManager.CreateChildFromResources(gameObject, "_Tutorial/4/View_Tutorial423", typeof(GameObject));

                m_screen.BottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.Start, InitProc4_3);
                break;
        }
    }

    /// <summary>
    /// Loads the inning data before anything changes; if the request fails the tap has no effect.
    /// m_step is reset so the first inning played is index 0.
    /// </summary>
    private void InitProc4_3()
    {
        MakeInningData((bool bSuccess) => {
            if (m_bDestroyed || !bSuccess) {
                return;
            }

            m_step = 0;

            if (m_view != null) {
                Destroy(m_view);
            }

            StartCoroutine(Proc4_3_1());
        });
    }

    /// <summary>
    /// Plays inning index 0 and leaves m_step at 1 for the Continue taps.
    /// </summary>
    IEnumerator Proc4_3_1()
    {
        MissionActiveGame activeMission = m_screen.GetComponent<MissionActiveGame>();
        yield return StartCoroutine(activeMission.ForwardInningTutorial(m_inningData[m_step]));

        m_step++;

        Proc4_3_2_SecretaryMessage();
    }

    private void Proc4_3_2_SecretaryMessage()
    {
        CreateViewMessage();

        m_viewMessage.IsVisible = true;

        m_viewMessage.Disp(SecretaryLookType.Pleasure, Localization.instance["TUTORIAL_4_3_2_SECRETARY_TEXT"], Proc4_3_3);
    }

    /// <summary>
    /// Sets m_step to 1 explicitly, the same value Proc4_3_1 left, so the first Continue tap plays
    /// index 1.
    /// </summary>
    private void Proc4_3_3()
    {
        m_viewMessage.IsVisible = false;
        m_view = MCUIManager.CreateChildFromResources(gameObject, "_Tutorial/4/View_Tutorial433", typeof(GameObject));

        m_screen.BottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.Continue, Proc4_3_4, null);

        m_step = 1;
    }

    /// <summary>
    /// StartCoroutine runs the coroutine up to its first yield before returning, so it reads
    /// m_inningData[m_step] before the increment below; inning and index are equal. Example: first
    /// tap plays index 1 and m_step becomes 2.
    /// </summary>
    private void Proc4_3_4()
    {
        Destroy(m_view);
        m_view = MCUIManager.CreateChildFromResources(gameObject, "_Tutorial/4/View_Tutorial434", typeof(GameObject));

        StartCoroutine(Proc4_3_4_ForwardInning(m_step));
        m_step++;
    }

    /// <summary>
    /// The overlay is hidden while the inning animates. Inning 8 is the last of the nine entries,
    /// so after it the Continue button is not rearmed and stage 4.4 starts instead; innings 1 to 7
    /// rearm it.
    /// </summary>
    IEnumerator Proc4_3_4_ForwardInning(int inning)
    {
        m_view.SetActive(false);
        MissionActiveGame activeMission = m_screen.GetComponent<MissionActiveGame>();
        yield return StartCoroutine(activeMission.ForwardInningTutorial(m_inningData[m_step]));
        m_view.SetActive(true);

        if (inning < 8) {
            m_screen.BottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.Continue, Proc4_3_4, null);
        } else {
            StartCoroutine(InitProc4_4());
        }
    }

    IEnumerator InitProc4_4()
    {
        MCUIManager.SharedInstance.LockInput = true;

        yield return new WaitForSeconds(WAIT_TIME_FOR_4_4);

        MCUIManager.SharedInstance.LockInput = false;

        Proc4_4_2();
    }

    private void Proc4_4_2()
    {
        CreateViewMessage();

        m_viewMessage.IsVisible = true;

        m_viewMessage.Disp(SecretaryLookType.Smile, Localization.instance["TUTORIAL_4_4_2_SECRETARY_TEXT"], DidTap4_4_2);
    }

    private void DidTap4_4_2()
    {
        m_viewMessage.IsVisible = false;

        m_screen.BottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.Next, DidTapStartFrom4_4_2);
    }

    /// <summary>
    /// Advances the tutorial count; on success removes the overlay and moves straight into the open
    /// game stage.
    /// </summary>
    private void DidTapStartFrom4_4_2()
    {
        YTSApp.SharedInstance.Tutorial.UpdateCount((bool bError) => {
            if (m_bDestroyed) {
                return;
            }

            if (!bError) {
                Destroy(m_view);
                InitProc4_5(true);
            }
        });
    }

    /// <summary>
    /// Also the entry for count 6. Installs a locally built mission as the current mission before
    /// switching to open-game mode; bReturn is passed through to ChangeMode.
    /// </summary>
    private void InitProc4_5(bool bReturn)
    {
        m_ctrl.CommonData.NowMissionData = CreateRocMissionOpenGame();
        m_ctrl.CommonData.ChangeMode(MissionData.Mode.OpenGame, bReturn);

        UpdateDispPlayerInfo(6);

        m_screen.ScoreBoardView.DisplayTeamNameForTutorial(YTSApp.SharedInstance.MyUser.Info.Static.AbbreviatedTeamName);

        m_step = 0;
        Proc4_5_2_SecretaryMessage();
    }

    /// <summary>
    /// Same re-entry pattern as Proc4_2_2_SecretaryMessage; the card camera is off while the two
    /// messages show and turned back on at step 2. Step 2 resets m_step to 0, which
    /// Proc4_8_2_SecretaryMessage depends on.
    /// </summary>
    private void Proc4_5_2_SecretaryMessage()
    {
        CreateViewMessage();

        switch (m_step)
        {
            case 0:
                m_step++;

                m_screen.MiniView.SetEnableCardCamera(false);

                m_viewMessage.IsVisible = true;
                m_viewMessage.Disp(SecretaryLookType.Smile, Localization.instance["TUTORIAL_4_5_2_1_SECRETARY_TEXT"], Proc4_5_2_SecretaryMessage);
                break;
            case 1:
                m_step++;
                m_viewMessage.Disp(SecretaryLookType.Pleasure, Localization.instance["TUTORIAL_4_5_2_2_SECRETARY_TEXT"], Proc4_5_2_SecretaryMessage);
                break;
            case 2:
                m_step = 0;

                m_screen.MiniView.SetEnableCardCamera(true);

                m_viewMessage.IsVisible = false;

                m_view = MCUIManager.CreateChildFromResources(gameObject, "_Tutorial/4/View_Tutorial453", typeof(GameObject));

                m_screen.BottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.View, Proc4_5_3);
                break;
        }
    }

    private void Proc4_5_3()
    {
        Destroy(m_view);
        StartCoroutine(InitProc4_8());
    }

    /// <summary>
    /// After the open game animation and a short input lock, the lose view's card mix button is
    /// pointed at this GameObject with the name of DidTapCardMix4_8_3, so that private method
    /// receives the tap by name.
    /// </summary>
    IEnumerator InitProc4_8()
    {
        MissionOpenGame openGame = m_screen.GetComponent<MissionOpenGame>();
        yield return StartCoroutine(openGame.ExecuteOpenGameTutorial4_5());

        MCUIManager.SharedInstance.LockInput = true;

        yield return new WaitForSeconds(WAIT_TIME_FOR_4_1);

        MCUIManager.SharedInstance.LockInput = false;

        View_MissionMiniViewOpenGameLose view = m_screen.MiniView.GetComponentInChildren<View_MissionMiniViewOpenGameLose>();
        view.CardMixButton.target = gameObject;
        view.CardMixButton.functionName = "DidTapCardMix4_8_3";

        Proc4_8_2_SecretaryMessage();
    }

    /// <summary>
    /// Step 1 gives no Disp callback, so the sequence ends on the overlay and continues only when
    /// card mix is tapped.
    /// </summary>
    private void Proc4_8_2_SecretaryMessage()
    {
        CreateViewMessage();

        switch (m_step)
        {
            case 0:
                m_step++;

                m_viewMessage.IsVisible = true;

                m_viewMessage.Disp(SecretaryLookType.Smile, Localization.instance["TUTORIAL_4_8_2_1_SECRETARY_TEXT"], Proc4_8_2_SecretaryMessage);
                break;
            case 1:
                m_step++;

                m_viewMessage.IsVisible = false;

                m_view = MCUIManager.CreateChildFromResources(gameObject, "_Tutorial/4/View_Tutorial483", typeof(GameObject));
                break;
        }
    }

    /// <summary>
    /// Input stays locked until GoToNextScene calls back, whether or not it succeeded.
    /// </summary>
    private void DidTapCardMix4_8_3()
    {
        MCUIManager.SharedInstance.LockInput = true;

        YTSApp.SharedInstance.Tutorial.GoToNextScene((bSuccess) =>
        {
            MCUIManager.SharedInstance.LockInput = false;
        });
    }

    /// <summary>
    /// Entry for count 8; sets up the same locally built open-game mission as stage 4.5 with the
    /// count-8 player info.
    /// </summary>
    private void InitProc6_1()
    {
        m_ctrl.CommonData.NowMissionData = CreateRocMissionOpenGame();
        m_ctrl.CommonData.ChangeMode(MissionData.Mode.OpenGame, true);

        UpdateDispPlayerInfo(8);

        m_screen.ScoreBoardView.DisplayTeamNameForTutorial(YTSApp.SharedInstance.MyUser.Info.Static.AbbreviatedTeamName);

        Proc6_1_2_SecretaryMessage();
    }

    private void Proc6_1_2_SecretaryMessage()
    {
        m_screen.MiniView.SetEnableCardCamera(false);

        CreateViewMessage();

        m_viewMessage.IsVisible = true;

        m_viewMessage.Disp(SecretaryLookType.Pleasure, Localization.instance["TUTORIAL_6_1_2_SECRETARY_TEXT"], Proc6_1_3);
    }

    private void Proc6_1_3()
    {
        m_viewMessage.IsVisible = false;

        m_screen.MiniView.SetEnableCardCamera(true);

        m_view = MCUIManager.CreateChildFromResources(gameObject, "_Tutorial/6/View_Tutorial613", typeof(GameObject));

        m_screen.BottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.View, DidTap6_1_3);
    }

    /// <summary>
    /// The card camera is turned off during the request; on failure it is turned back on and the
    /// View button is left as it was. On success the overlay is removed, the open game plays, and
    /// the View button's handler is cleared by passing null.
    /// </summary>
    private void DidTap6_1_3()
    {
        m_screen.MiniView.SetEnableCardCamera(false);

        MakeItemGachaData((bool bSuccess) =>
        {
            if (m_bDestroyed) {
                return;
            }

            if (!bSuccess) {
                m_screen.MiniView.SetEnableCardCamera(true);
            } else {
                Destroy(m_view);
                StartCoroutine(Proc6_4_1());
                m_screen.BottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.View, null);
            }
        });
    }

    /// <summary>
    /// Input is unlocked and locked again in a row; it then stays locked while the overlay's
    /// animation plays. If the prefab has no animation component the wait loop ends at once.
    /// </summary>
    IEnumerator Proc6_4_1()
    {
        MissionOpenGame openGame = m_screen.GetComponent<MissionOpenGame>();
        yield return StartCoroutine(openGame.ExecuteOpenGameTutorial6_4());

        MCUIManager.SharedInstance.LockInput = true;

        yield return new WaitForSeconds(WAIT_TIME_FOR_4_1);

        MCUIManager.SharedInstance.LockInput = false;

        MCUIManager.SharedInstance.LockInput = true;
        m_view = MCUIManager.CreateChildFromResources(gameObject, "_Tutorial/6/View_Tutorial641", typeof(GameObject));

        while (m_view.animation != null && m_view.animation.isPlaying)
        {
            yield return null;
        }

        MCUIManager.SharedInstance.LockInput = false;

        Proc6_4_2_SecretaryMessage();
    }

    private void Proc6_4_2_SecretaryMessage()
    {
        CreateViewMessage();

        m_viewMessage.IsVisible = true;

        m_viewMessage.Disp(SecretaryLookType.Choice, Localization.instance["TUTORIAL_6_4_2_2_SECRETARY_TEXT"], DidTap6_4_2);
    }

    /// <summary>
    /// Opens the item gacha dialog with the data prepared in DidTap6_1_3. Its close callback shows
    /// the last overlay, arms the Mypage button and drops the cached RocMissionList entry.
    /// </summary>
    private void DidTap6_4_2()
    {
        Destroy(m_view);

        m_viewMessage.IsVisible = false;

        Dialog_ItemGacha dialog = Dialog_ItemGacha.Create(m_itemGachaData, false, () => {

            m_view = MCUIManager.CreateChildFromResources(gameObject, "_Tutorial/6/View_Tutorial642", typeof(GameObject));
            m_screen.BottomButtons.SetUpButtonState(MissionBottomButton.SpriteType.Mypage, DidCloseItemGacha);

            YTSNetManager.SharedInstance.NetCaches.Clear(ServerClassCode.RocMissionList);
        });

        MCUIManager.AddChild(gameObject, dialog.gameObject);
    }

    /// <summary>
    /// Same input lock around GoToNextScene as DidTapCardMix4_8_3.
    /// </summary>
    private void DidCloseItemGacha()
    {
        MCUIManager.SharedInstance.LockInput = true;

        YTSApp.SharedInstance.Tutorial.GoToNextScene((bSuccess) =>
        {
            MCUIManager.SharedInstance.LockInput = false;
        });
    }

    /// <summary>
    /// Creates the message view once as a child of this object and reuses it afterwards; callers
    /// ignore the return value and use m_viewMessage.
    /// </summary>
    private View_TutorialSecretaryMessage CreateViewMessage()
    {
        if (m_viewMessage == null)
        {
            m_viewMessage = View_TutorialSecretaryMessage.Create(gameObject);
        }

        return m_viewMessage;
    }

    /// <summary>
    /// Turns off repeating updates of the info view and shows fixed tutorial values per count.
    /// Counts 6 and 8 show 8 more cards than the synced count, the largest increase shown during
    /// the innings (index 7 gives +8).
    /// </summary>
    private void UpdateDispPlayerInfo(int tutorialCount)
    {
        RocPlayerSync ro = YTSApp.SharedInstance.MyUser.Info.Static;

        m_screen.ScreenInfoView.UpdateRepeating = false;
        m_screen.ScreenInfoView.UpdateDispRaidButton();

        switch (tutorialCount) {
        case 4:
            m_screen.ScreenInfoView.UpdateDispCardNum(ro.NowNumCard, ro.MaxNumCard);
            m_screen.ScreenInfoView.UpdateDispCaptionStageSelect(1, 1);
            m_screen.ScreenInfoView.UpdateDispApExpForTutorial(10, 50, false);
            break;
        case 5:
            m_screen.ScreenInfoView.UpdateDispCardNum(ro.NowNumCard, ro.MaxNumCard);
            m_screen.ScreenInfoView.UpdateDispCaptionPlayGame(1, 1);
            m_screen.ScreenInfoView.UpdateDispApExpForTutorial(10, 50, false);
            break;
        case 6:
            m_screen.ScreenInfoView.UpdateDispCardNum(ro.NowNumCard + 8, ro.MaxNumCard);
            m_screen.ScreenInfoView.UpdateDispCaptionPlayGame(1, 7);
            m_screen.ScreenInfoView.UpdateDispApExpForTutorial(7, 140, false);
            break;
        case 8:
            m_screen.ScreenInfoView.UpdateDispCardNum(ro.NowNumCard + 8, ro.MaxNumCard);
            m_screen.ScreenInfoView.UpdateDispCaptionPlayGame(1, 7);
            m_screen.ScreenInfoView.UpdateDispApExpForTutorial(7, 140, false);
            break;
        default:
            break;
        }
    }

    /// <summary>
    /// Reports true without a request when the tutorial mission data is already cached. Otherwise a
    /// request error, or a response without that object, reports false, the latter after an error
    /// dialog. Callers read the object from NetCaches, not from this response.
    /// </summary>
    private void RequestTutorialMissionData(System.Action<bool> didEnd)
    {
        RocTutorialMission netCache = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocTutorialMission] as RocTutorialMission;
        if (netCache != null)
        {
            didEnd(true);
            return;
        }

        NetCommand.REQ_API_GET_TUTORIAL_MISSION.ToRequest().ConnectToServer((res) =>
        {
            if (m_bDestroyed) {
                return;
            }

            if (res.IsError)
            {
                didEnd(false);
                return;
            }

            // Picks the result entry keyed by RocTutorialMission out of the response's result
            // list.
            RocTutorialMission ro = res.ResultObjects.Find((i) => i.Key == ServerClassCode.RocTutorialMission).Value as RocTutorialMission;
            if (ro == null) 
            {
                YTSNetManager.DispInvalidROErrorDialog(null);
                didEnd(false);
                return;
            }
            
            didEnd(true);
        });
    }

    private void MakeItemGachaData(System.Action<bool> didEnd)
    {
        RequestTutorialMissionData((bool bSuccess) => {
            if (!bSuccess) {
                didEnd(false);
                return;
            }

            RocTutorialMission ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocTutorialMission] as RocTutorialMission;
            // The draw result stored in the tutorial mission data becomes the gacha dialog's data.
            m_itemGachaData = new ItemGachaData(ro.ItemGachaExecDrawLots);
            didEnd(true);
        });
    }

    private void MakeInningData(System.Action<bool> didEnd)
    {
        RequestTutorialMissionData((bool bSuccess) => {
            if (!bSuccess) {
                didEnd(false);
                return;
            }

            RocTutorialMission ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocTutorialMission] as RocTutorialMission;
            CreateInnigData(ro);
            didEnd(true);
        });
    }

    /// <summary>
    /// Adjusts the server's inning array in place and needs at least nine entries. Exp is 50 + 10
    /// per inning: index 0 gets 60, index 8 gets 140. AP for indices 0 to 3 is out of 10, falling 9
    /// to 6; index 4 levels up to 2 and AP refills to 11 of 11, falling to 7 at index 8. Cards rise
    /// by one per inning up to +8 at index 7, and index 8 returns to the synced count. The final AP
    /// 7 and exp 140 match what UpdateDispPlayerInfo shows for counts 6 and 8.
    /// </summary>
    private void CreateInnigData(RocTutorialMission ro)
    {
        RocPlayerSync PSync = YTSApp.SharedInstance.MyUser.Info.Static;

        m_inningData = ro.FowardInning;

        for (int i = 0; i < 9; i++) {
            m_inningData[i].UpdateMissionInfo(1, 2);
            m_inningData[i].UpdateGP(PSync.MaxGamePoint);
            m_inningData[i].UpdateExp(50 + (10 * (i + 1)));

            if (i < 4) {
                m_inningData[i].UpdateAP(10, 10 - (i + 1));
            } else {
                m_inningData[i].UpdateAP(11, 11 - (i - 4));
            }

            if (i < 8) {
                m_inningData[i].UpdateNowNumCard(PSync.NowNumCard + 1 + i);
            } else {
                m_inningData[i].UpdateNowNumCard(PSync.NowNumCard);
            }

            if (i == 4) {
                m_inningData[i].UpdateLevelUp(2);
            }
        }
    }

    /// <summary>
    /// Built locally rather than fetched; stages 4.5 and 6.1 install it as the current mission
    /// before switching to open-game mode.
    /// </summary>
    private RocMission CreateRocMissionOpenGame()
    {
        RocMission ro = new RocMission();
        ro.UpdateMissionType(1);
        ro.UpdateMissionInfo(7, 1, 7);

        return ro;
    }
}
