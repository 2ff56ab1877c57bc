/*
 * One row of a dock sub-menu. Init stores a Mode, sets the label from the localization key
 * DOCKLIST_ plus the mode name and hides the badge and count panels; UpdateDisp then picks the
 * icon and, for a few modes, a count. Tapping the row navigates by mode through YTSScreenNavigator
 * and, for most modes, closes the Dock: at once when the navigation call takes no callback, or
 * only after a successful callback if the row still exists. Notice and Help open a Screen_WebView
 * instead and leave the dock as it is.
 */
using PELDETRO;
using UnityEngine;

public class View_ListItem_DockSubMenu : MCView
{
    /// <summary>
    /// Member names also form the localization key built in Init, so renaming a member changes
    /// which text the row shows.
    /// </summary>
    public enum Mode : int
    {
        /*
         * 順番を動かすと動作がおかしくなるので注意
         */

        //ナインのサブメニュー

        TeamEdit,           // チーム編成
        CardMix,            // 合成
        CardMixLimit,       // 限界突破
        SkillExpand,        // スキル枠拡張
        SkillGrant,         // スキル付与
        SkillUp,            // スキル強化
        Burst,              // その他
        CardSell,           // 売却
        PlayerList,         // 保有カード
        Scout,              // スカウト
        Notice,             // 運営からのお知らせ
        UserPage,         // ユーザーページ
        Shop,               // ショップ
        ItemList,           // アイテムリスト
        Friend,             // ともだち
        PresentBox,         // プレゼントボックス
        Config,             // 設定
        Help,               // ゲームの遊び方
        SNS,                // SNSへの書き込み
        Mission,            // ミッション
        Raid,               // レイドバトル

        // Ph6Scene追加
        Pennant,            // ペナントレース

        // ナインリア追加
        Owner,              // オーナーVS
        // 秘書クエ追加
        SecretaryWish,      // 秘書の願い
        Hometown,           // ホームタウン

        /*
         * 順番を動かすと動作がおかしくなるので注意
         */
    }

	#region 基本処理
	
	public UIPanel NewIconPanel;
	public UIPanel NumberPanel;

    Mode m_mode;

	// ウィンドウ廃棄時
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	// リソースロード
	public void Init(Mode mode)
	{
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();

        m_mode = mode;
        // For example, Mode.Friend reads the key DOCKLIST_Friend.
        Labels["PGM_Label"].text = Localization.instance["DOCKLIST_" + mode.ToString()];

        // Both panels start hidden. Only PlayerList, Friend and PresentBox turn NumberPanel on,
        // and nothing here enables NewIconPanel.
        NewIconPanel.enabled = false;
        NumberPanel.enabled = false;

        UpdateDisp();
    }
	#endregion

    void UpdateDisp()
    {
        // Modes without a case, and Scout with its empty case, keep whatever icon the prefab has.
        switch(m_mode)
        {
            case Mode.TeamEdit:
                Sprites["BallIcon"].spriteName = "SM_icon_Order";
            break;
            case Mode.CardSell:
                Sprites["BallIcon"].spriteName = "SM_icon_CardSell";

                break;
            case Mode.PlayerList:
                Sprites["BallIcon"].spriteName = "SM_icon_MyCards";

                NumberPanel.enabled = true;
                // The card count is shown as it is, without the cap at 99 used for friends and
                // presents.
                Labels["PGM_Num"].text = YTSApp.SharedInstance.MyUser.Info.Static.NowNumCard.ToString();
            break;
            case Mode.Scout:

                break;
            case Mode.CardMix:
            // The three card-mix modes share one icon, and the three skill modes below share
            // another.
            case Mode.CardMixLimit:
            case Mode.Burst:
                Sprites["BallIcon"].spriteName = "SM_icon_CardMix";
            break;
            case Mode.SkillExpand:
            case Mode.SkillGrant:
            case Mode.SkillUp:
                Sprites["BallIcon"].spriteName = "SM_icon_Skill";
            break;
            case Mode.Notice:
                Sprites["BallIcon"].spriteName = "SM_icon_Etc";
                break;

            case Mode.UserPage:
                Sprites["BallIcon"].spriteName = "SM_icon_Team";
            break;
            case Mode.Shop:
                Sprites["BallIcon"].spriteName = "SM_icon_Shop";
            break;
            case Mode.ItemList:
                Sprites["BallIcon"].spriteName = "SM_icon_Present";
            break;

            case Mode.Friend:
                Sprites["BallIcon"].spriteName = "SM_icon_Friend";

                Labels["PGM_Num"].text = "3";
                NumberPanel.enabled = true;
                // The label ends up showing the capped FriendMotionCount, which overwrites the
                // text set above.
                Labels["PGM_Num"].text = ToLabelString(YTSApp.SharedInstance.MyUser.Info.Dynamic.FriendMotionCount);
            break;
            case Mode.PresentBox:
                Sprites["BallIcon"].spriteName = "SM_icon_Present";

                NumberPanel.enabled = true;
                // Present count, capped at 99 like the friend count.
                Labels["PGM_Num"].text = ToLabelString(YTSApp.SharedInstance.MyUser.Info.Dynamic.PresentCount);
                break;
            case Mode.Config:
                Sprites["BallIcon"].spriteName = "SM_icon_Config";
            break;
            case Mode.SNS:
                Sprites["BallIcon"].spriteName = "SM_icon_Friend";
                break;

            case Mode.Help:
                Sprites["BallIcon"].spriteName = "SM_icon_Etc";
                break;

            case Mode.Mission:
                Sprites["BallIcon"].spriteName = "SM_icon_Mission";
                break;

            case Mode.Raid:
                Sprites["BallIcon"].spriteName = "SM_icon_Raid";
                break;

            case Mode.Pennant:
                Sprites["BallIcon"].spriteName = "SM_icon_pennant";
                break;

            case Mode.Owner:
                // Owner reuses the raid icon.
                Sprites["BallIcon"].spriteName = "SM_icon_Raid";
                break;

            case Mode.SecretaryWish:
                Sprites["BallIcon"].spriteName = "SM_icon_Quest";
                break;

            case Mode.Hometown:
                Sprites["BallIcon"].spriteName = "SM_icon_Hometown";
                break;


            default:
            break;
        }
    }

    static string ToLabelString(int val)
    {
        // Caps the displayed value at 99: 150 becomes "99" and 7 stays "7"; any value below 99,
        // negatives included, is shown unchanged.
        return Mathf.Min(val, 99).ToString();
    }

	/// <summary>
	/// リストタップ
	/// </summary>
    void DidTap()
    {
        // Two patterns follow. Navigation calls without a completion callback are followed by
        // closing the dock at once. Calls with a callback close it only when bSuccess is true and
        // this row hasn't been destroyed in the meantime.
        YTSScreenNavigator navi = YTSScreenNavigator.SharedInstance;

        switch (m_mode)
        {
            case Mode.TeamEdit:
                // Team editing opens in Fielder mode with no callback, so the dock closes whatever
                // the result.
                navi.GoToSceneTeamEdit(null, TeamEditData.Mode.Fielder);

                Dock.SharedInstance.OpenCloseImmediate(false);

                break;
            case Mode.CardMix:
                // CardMix and CardMixLimit open the same screen, with MixNormal or MixLimit as the
                // mode.
                navi.GoToCardMix(CardMixData.Mode.MixNormal, delegate(bool bSuccess)
                {
                    // The row can be destroyed before the asynchronous result arrives; the dock is
                    // then left alone.
                    if (!IsDestroyed && bSuccess)
                    {
                        Dock.SharedInstance.OpenCloseImmediate(false);
                    }
                }, null);
            break;
            case Mode.CardMixLimit:
                navi.GoToCardMix(CardMixData.Mode.MixLimit, delegate(bool bSuccess)
                {
                    if (!IsDestroyed && bSuccess)
                    {
                        Dock.SharedInstance.OpenCloseImmediate(false);
                    }
                }, null);
            break;
            case Mode.SkillGrant:
                // The three skill modes all call GoToSkillMix and differ only in the SkillMixData
                // mode.
                navi.GoToSkillMix(SkillMixData.Mode.SkillGrant, null);

                Dock.SharedInstance.OpenCloseImmediate(false);
                break;

            case Mode.SkillUp:
                navi.GoToSkillMix(SkillMixData.Mode.SkillUp, null);

                Dock.SharedInstance.OpenCloseImmediate(false);
                break;

            case Mode.SkillExpand:
                navi.GoToSkillMix(SkillMixData.Mode.SkillExpand, null);

                Dock.SharedInstance.OpenCloseImmediate(false);
                break;

            case Mode.Burst:
                // Burst opens at its Top screen and closes the dock only on success.
                navi.GoToSceneBurstMain(delegate(bool bSuccess)
                {
                    if (!IsDestroyed && bSuccess)
                    {
                        Dock.SharedInstance.OpenCloseImmediate(false);
                    }
                }, PELDETRO.Burst.BurstMainScreen.Mode.Top);
            break;

            case Mode.CardSell:
                // Card selling and the card list below take no callback, so the dock closes right
                // after the call.
                navi.GoToSceneCardSell();

                Dock.SharedInstance.OpenCloseImmediate(false);
                break;
            case Mode.PlayerList:
                navi.GoToScenePlayerList();

                Dock.SharedInstance.OpenCloseImmediate(false);
                break;
            case Mode.Scout:
                navi.GoToSceneScout(delegate(bool bSuccess)
                {
                    // The same destroyed check as elsewhere, written as IsDestroyed == false.
                    if (this.IsDestroyed == false && bSuccess)
                    {
                        Dock.SharedInstance.OpenCloseImmediate(false);
                    }
                });
            break;

            case Mode.Notice:
                // The URL and title come from localization. The didEnd callback is empty and the
                // dock isn't closed, so the dock stays as it is behind the web view.
                Screen_WebView.Open(Localization.instance["ETC_NOTICE_URL"], Localization.instance["DOCKLIST_Notice"], delegate()
                {
                });
                break;

            case Mode.UserPage:
                // The user page opens on its Profile mode, with YTSScene.Pennant passed as the
                // last argument.
                navi.GoToSceneUserPageSelf(UserPageData.Mode.Profile, delegate(bool bSuccess)
                {
                    if (!IsDestroyed && bSuccess)
                    {
                        Dock.SharedInstance.OpenCloseImmediate(false);
                    }
                }, PELDETRO.YTSScene.Pennant);
            break;

            case Mode.Shop:
                // The shop opens in YCShop mode with a null callback, and the dock closes at once
                // instead of waiting for the result.
                navi.GoToSceneShop(null, ShopData.Mode.YCShop);

                Dock.SharedInstance.OpenCloseImmediate(false);
                break;

            case Mode.ItemList:
                navi.GoToSceneItemList(delegate(bool bSuccess)
                {
                    if (!IsDestroyed && bSuccess)
                    {
                        Dock.SharedInstance.OpenCloseImmediate(false);
                    }
                });
                break;

            case Mode.Friend:
                // The friend screen opens in its FriendList mode.
                navi.GoToSceneFriendList(delegate(bool bSuccess)
                {
                    if (!IsDestroyed && bSuccess)
                    {
                        Dock.SharedInstance.OpenCloseImmediate(false);
                    }
                }, FriendListData.Mode.FriendList);
                break;
            case Mode.PresentBox:
                navi.GoToScenePresentBox(delegate(bool bSuccess)
                {
                    if (!IsDestroyed && bSuccess)
                    {
                        Dock.SharedInstance.OpenCloseImmediate(false);
                    }
                });
                break;

            case Mode.Config:
                // Config and SNS take no callback, so the dock closes at once.
                navi.GoToSceneConfig();

                Dock.SharedInstance.OpenCloseImmediate(false);
                break;

            case Mode.Help:
                Screen_WebView.Open(Localization.instance["ETC_HELP_URL"], Localization.instance["DOCKLIST_Help"], delegate()
                {
                });
            break;

            case Mode.SNS:
                navi.GoToSceneSNS();

                Dock.SharedInstance.OpenCloseImmediate(false);
                break;

            case Mode.Mission:
                // The mission scene is called with false as its first argument and closes the dock
                // only on success.
                navi.GoToSceneMission(false, delegate(bool bSuccess)
                {
                    if (!IsDestroyed && bSuccess)
                    {
                        Dock.SharedInstance.OpenCloseImmediate(false);
                    }
                });
            break;

            case Mode.Raid:
                navi.GoToSceneRaid(delegate(bool bSuccess)
                {
                    if (!IsDestroyed && bSuccess)
                    {
                        Dock.SharedInstance.OpenCloseImmediate(false);
                    }
                });
            break;

            case Mode.Pennant:
                navi.GoToScenePennant(delegate(bool bSuccess)
                {
                    if (!IsDestroyed && bSuccess)
                    {
                        Dock.SharedInstance.OpenCloseImmediate(false);
                    }
                });
            break;

            case Mode.Owner:
                // Owner versus opens at its Top screen.
                navi.GoToSceneOwnerVersus(delegate(bool bSuccess)
                {
                    if (!IsDestroyed && bSuccess)
                    {
                        Dock.SharedInstance.OpenCloseImmediate(false);
                    }
                }, PELDETRO.OwnerVersus.OwnerVersusScreen.Mode.Top);
            break;

            case Mode.SecretaryWish:
                navi.GoToSceneSecretaryWish(delegate(bool bSuccess)
                {
                    if (!IsDestroyed && bSuccess)
                    {
                        Dock.SharedInstance.OpenCloseImmediate(false);
                    }
                });
                break;

            case Mode.Hometown:
                navi.GoToSceneHometown(delegate(bool bSuccess)
                {
                    if (!IsDestroyed && bSuccess)
                    {
                        Dock.SharedInstance.OpenCloseImmediate(false);
                    }
                });
            break;

            // Any other mode does nothing when tapped.
            default:
            break;
        }
    }
}
