/*
 * Drives the chain of popups shown when my page opens outside the tutorial. Init hands over the
 * screen and locks input. Start waits for that, then runs StartUpEvent: pennant update, event and
 * normal login bonuses, result announcements, hometown rewards, news, a player refresh and the
 * maintenance notice. Afterwards come an optional first-time explanation and a series of checks
 * that may offer a jump to the step-up gacha, the mission screen or the secretary wish screen.
 * When the series reaches the secretary wish check, DidEndProc sets up icons and banners and
 * removes this component. Input is unlocked while a popup waits for the player and locked again
 * between popups.
 */
using PELDETRO;
using UnityEngine;
using System;
using System.Collections;
using PELDETRO.Net;
using PELDETRO.StepUpGacha;
using PELDETRO.SecretaryWish;

public class MypageNoticeSController : MonoBehaviour {

    /// <summary>
    /// Set by Init and read by every step afterwards; Start does nothing until it is non-null.
    /// </summary>
    Screen_MyPage m_screen = null;

    void OnDestroy()
    {
        m_screen = null;
    }

    /// <summary>
    /// Call right after AddComponent. From here on, input stays locked except while individual
    /// popups wait for the player.
    /// </summary>
    public void Init(Screen_MyPage screen)
    {
        m_screen = screen;
        MCUIManager.SharedInstance.LockInput = true;
    }

    IEnumerator Start()
    {
        while (m_screen == null)
        {
            yield return null;
        }

        // All startup popups finish before the first-time explanation is considered.
        yield return StartCoroutine(StartUpEvent());

        // When the first-time explanation is shown, the leader card is hidden and the forced-move
        // checks wait for its DidEndEvent; otherwise the checks run at once.
        if(PELDETRO.FirstDescriptHelper.CheckDisp(PELDETRO.FirstDescriptType.Mypage, this.gameObject))
        {
            m_screen.SetDispLeaderCard(false);

            PELDETRO.FirstDescriptHelper.NowScreen.DidEndEvent += () =>
            {
                m_screen.SetDispLeaderCard(true);
                CheckFiestDescriptPennant();
            };
        }
        else
        {
            CheckFiestDescriptPennant();
        }

        // Input is released here even if the explanation or a forced-move dialog is still open,
        // because those steps only register callbacks and return.
        MCUIManager.SharedInstance.LockInput = false;
    }

    /// <summary>
    /// Both branches continue to the step-up gacha check, whatever value the pennant flag holds.
    /// </summary>
    private void CheckFiestDescriptPennant()
    {
        if ((YTSApp.SharedInstance.MyUser.Info.Dynamic.IsPennantNocheck) > 0)
        {
            CheckForciblyMovedToStepUpGacha();
        }
        else
        {
            CheckForciblyMovedToStepUpGacha();
        }
    }
    /// <summary>
    /// ステップアップガチャへの強制移動チェック
    /// </summary>
    private void CheckForciblyMovedToStepUpGacha()
    {
        // With a retry right, the player is offered a jump to the step-up gacha. The mission check
        // continues from here only if that jump fails because the right has expired; in that case
        // the right is dropped and this dialog is destroyed first.
        if (StepUpGachaHelper.IsHaveRetryRight)
        {
            string title = Localization.instance["STEPUP_GACHA_FORCE_MOVE_RESULT_TITLE"];
            string message = Localization.instance["STEPUP_GACHA_FORCE_MOVE_RESULT_MESSAGE"];
            string btnTitle = Localization.instance["STEPUP_GACHA_FORCE_MOVE_RESULT_BTN_TITLE"];
            var View_Dialog_SecretaryWishInfo = global::View_Dialog_SecretaryWishInfo.Create(this.gameObject);
            View_Dialog_SecretaryWishInfo.DidJumpDelegate = () =>
            {
                YTSScreenNavigator.SharedInstance.GoToSceneStepUpGacha((bool bSuccess, bool bErrorExpired) =>
                {
                    if (!bSuccess && bErrorExpired)
                    {
                        PELDETRO.StepUpGacha.View_StepUpGacha_ExpiredRetryRight.Open(() =>
                        {
                            StepUpGachaHelper.LoseRetryRight();
                            GameObject.Destroy(View_Dialog_SecretaryWishInfo.gameObject);
                            CheckForciblyMovedToMission();
                        });
                    }
                });
            };
            View_Dialog_SecretaryWishInfo.Open(title, message, btnTitle);
        }
        else
        {
            CheckForciblyMovedToMission();
        }
    }
    /// <summary>
    /// ミッションへの強制移動チェック
    /// </summary>
    private void CheckForciblyMovedToMission()
    {
        // When a forced move to missions applies, the dialog only offers the jump and the chain
        // stops here. Otherwise it goes on to the secretary wish check.
        if (PELDETRO.SecretaryWish.SecretaryWishHelper.IsForciblyMovedToMission)
        {
            string title = Localization.instance["SECRETARY_WISH_FORCE_MOVE_MISSION_TITLE"];
            string message = Localization.instance["SECRETARY_WISH_FORCE_MOVE_MISSION_MESSAGE"];
            string btnTitle = Localization.instance["SECRETARY_WISH_FORCE_MOVE_MISSION_BTN_TITLE"];
            var View_Dialog_SecretaryWishInfo = global::View_Dialog_SecretaryWishInfo.Create(this.gameObject);
            View_Dialog_SecretaryWishInfo.DidJumpDelegate = () => {
                YTSScreenNavigator.SharedInstance.GoToSceneMission(false, (bool bSuccess) =>
                {
                });
            };
            View_Dialog_SecretaryWishInfo.Open(title, message, btnTitle);
        }
        else
        {
            CheckFiestDescriptSecretaryWish();
        }
    }

    /// <summary>
    /// Shows the secretary wish notice for the Introduction stage, or for PrimaryStart when a
    /// normal reward exists, and hides the leader card while doing so. In every case DidEndProc
    /// runs right after, without waiting for the dialog.
    /// </summary>
    private void CheckFiestDescriptSecretaryWish()
    {
        PELDETRO.SecretaryWish.QuestProgress questProgress = PELDETRO.SecretaryWish.SecretaryWishHelper.CurrentQuestProgress;
        if (questProgress == QuestProgress.Introduction)
        {
            m_screen.SetDispLeaderCard(false);

            var View_Dialog_SecretaryWishInfo = global::View_Dialog_SecretaryWishInfo.Create(this.gameObject);
            View_Dialog_SecretaryWishInfo.DidJumpDelegate = () => {
                YTSScreenNavigator.SharedInstance.GoToSceneSecretaryWish((bool a) => 
                {
                });
            };

            // Keys are built from the stage's integer value, so each stage shown here needs its
            // own TITLE_, MESSAGE_ and BUTTON_ entries.
            string title = Localization.instance["SECRETARY_WISH_NOTIFICATION_TITLE_" + ((int)questProgress)];
            string message = Localization.instance["SECRETARY_WISH_NOTIFICATION_MESSAGE_" + ((int)questProgress)];
            string btnTitle = Localization.instance["SECRETARY_WISH_NOTIFICATION_BUTTON_" + ((int)questProgress)];

            View_Dialog_SecretaryWishInfo.Open(title, message, btnTitle);
        }
        else
        {
            bool bIsRewardNormalExist = SecretaryWishHelper.IsExistRewardNormal;
            if(bIsRewardNormalExist && questProgress == QuestProgress.PrimaryStart)
            {
                m_screen.SetDispLeaderCard(false);

                var View_Dialog_SecretaryWishInfo = global::View_Dialog_SecretaryWishInfo.Create(this.gameObject);
                View_Dialog_SecretaryWishInfo.DidJumpDelegate = () => {
                    YTSScreenNavigator.SharedInstance.GoToSceneSecretaryWish((bool a) => 
                    {
                    });
                };

                string title = Localization.instance["SECRETARY_WISH_NOTIFICATION_TITLE_" + ((int)questProgress)];
                string message = Localization.instance["SECRETARY_WISH_NOTIFICATION_MESSAGE_" + ((int)questProgress)];
                string btnTitle = Localization.instance["SECRETARY_WISH_NOTIFICATION_BUTTON_" + ((int)questProgress)];

                View_Dialog_SecretaryWishInfo.Open(title, message, btnTitle);
            }
        }
        DidEndProc();
    }

    /// <summary>
    /// Hides the leader card for the whole sequence and shows it again at the end. Each popup runs
    /// with input unlocked and relocks it when done.
    /// </summary>
    IEnumerator StartUpEvent()
    {
        m_screen.SetDispLeaderCard(false);

        bool bPresent = false;
        AppLogger.Write("[Screen_MyPage] StartUpEvent : Disp Update Pennant");
        string dbgStr = Convert.ToString(YTSApp.SharedInstance.MyUser.Info.Dynamic.IsPennantNocheck, 2).PadLeft(32, '0');
        // Only the bits from the fifth upward count. A flag of 16 gives 1 and opens the pennant
        // update screen, while 15 gives 0 and skips it.
        int pennantUpdate = YTSApp.SharedInstance.MyUser.Info.Dynamic.IsPennantNocheck >> 4;
        if (pennantUpdate > 0)
        {
            MCUIManager.SharedInstance.LockInput = false;
            bool isEnd = false;
            GameObject view = Screen_UpdatePennant.Open(delegate
            {
                isEnd = true;
            });
            MCUIManager.AddChild(gameObject, view);
            while (!isEnd)
            {
                yield return null;
            }
            MCUIManager.SharedInstance.LockInput = true;
        }

        bool isLoginBonus = false;
        // One login-bonus controller serves both flows and is removed after the normal bonuses.
        LoginBonusSController loginFlow = gameObject.AddComponent<LoginBonusSController>();

        AppLogger.Write("[Screen_MyPage] StartUpEvent : Event Login Bonus");
        {
            RocLoginBonusEventInfo ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocLoginBonusEventInfo] as RocLoginBonusEventInfo;
            if (ro != null)
            {
                MCUIManager.SharedInstance.LockInput = false;
                // Event bonuses are shown before normal ones.
                yield return StartCoroutine(loginFlow.StartEventLoginBonusFlow());
                MCUIManager.SharedInstance.LockInput = true;
            }
        }

        AppLogger.Write("[Screen_MyPage] StartUpEvent : Login Bonus");
        {
            var ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocLoginBonusItemList] as RocLoginBonusItemList;
            if (ro != null)
            {
                MCUIManager.SharedInstance.LockInput = false;
                yield return StartCoroutine(loginFlow.StartNormalLoginBonusFlow());
                MCUIManager.SharedInstance.LockInput = true;
                // isLoginBonus tracks only received normal bonuses and later decides whether the
                // news page opens. bPresent marks that rewards may have changed.
                isLoginBonus = (ro.RocLoginBonusItem.Length > 0);
                bPresent = true;
            }
        }
        
        Destroy(loginFlow);

        // The announcement flow runs with input unlocked. The various-result cache is cleared once
        // that flow has finished.
        MCUIManager.SharedInstance.LockInput = false;
        AnnounceResultSController announceResultFlow = gameObject.AddComponent<AnnounceResultSController>();
        yield return StartCoroutine(announceResultFlow.StartAnnounceResultFlow());
        Destroy(announceResultFlow);
        YTSNetManager.SharedInstance.NetCaches.Clear(ServerClassCode.RocVariousResultList);

        MCUIManager.SharedInstance.LockInput = true;

        AppLogger.Write("[Screen_MyPage] StartUpEvent : HomeTown");
        {
            RocHometownGuerdonList ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocHometownGuerdonList] as RocHometownGuerdonList;
            if (ro != null)
            {
                MCUIManager.SharedInstance.LockInput = false;
                GameObject obj = CutIn_HomeTown.Open(gameObject, ro);
                // Relies on Unity's bool conversion of the object, which turns false once the
                // cut-in has been destroyed.
                while (obj)
                {
                    yield return null;
                }
                YTSNetManager.SharedInstance.NetCaches.Clear(ServerClassCode.RocHometownGuerdonList);
                bPresent = true;
                MCUIManager.SharedInstance.LockInput = true;
            }
        }

        if (isLoginBonus)
        {
            AppLogger.Write("[Screen_MyPage] StartUpEvent : News");
            MCUIManager.SharedInstance.LockInput = false;
            bool isEnd = false;
            // Opens the localized notice URL in a web view and waits for its close callback.
            Screen_WebView.Open(Localization.instance["ETC_NOTICE_URL"], "お知らせ", delegate
            {
                isEnd = true;
            });
            while (!isEnd)
            {
                yield return null;
            }
            MCUIManager.SharedInstance.LockInput = true;
        }

        // After any bonus or hometown reward, player data is requested again. The response is only
        // awaited, not inspected.
        if (bPresent)
        {
            AppLogger.Write("[Screen_MyPage] StartUpEvent : Present");
            bool isReq = true;
            NetCommandExtension.ToRequest(NetCommand.REQ_API_GET_PLAYER_ASYNC).ConnectToServer(delegate(NetResponse res) 
            {
                isReq = false;
            });
            while (isReq)
            {
                yield return null;
            }
        }

        AppLogger.Write("[Screen_MyPage] StartUpEvent : Maintenance");
        MCUIManager.SharedInstance.LockInput = false;
        {
            bool isEnd = false;
            // The maintenance message check always runs last, with input unlocked while it may be
            // on screen.
            YTSApp.SharedInstance.CheckDispNowMaintenanceMsg(delegate
            {
                isEnd = true;
            });
            while (!isEnd)
            {
                yield return null;
            }
        }
        MCUIManager.SharedInstance.LockInput = true;

        m_screen.SetDispLeaderCard(true);
        yield break;
    }

    /// <summary>
    /// Final step of the notice chain. It refreshes the screen icons and opens the my-page banner
    /// under the _Banner child. It then destroys this component, whose OnDestroy drops the screen
    /// reference.
    /// </summary>
    void DidEndProc()
    {
        m_screen.InitDispIcons();

        //show submenu
        Screen_Banner.Open(
            transform.Find("_Banner"), 
            Screen_Banner.Category.Mypage, 
            96);
        
        Destroy(this);
        AppLogger.Write("[MyPage] MypageNoticeSController End");
    }
}
