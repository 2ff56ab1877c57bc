/*
 * Turns one quest-list response entry into display values by pairing it with two master rows: the
 * quest-list row found by the quest's template id, and the control row that row points to. The
 * constructor fixes the prize, the deadline text and a child QuestData for each child entry. The
 * same lastUpdateTime is passed down so that children format their deadlines against the same
 * server fetch time. All other values are read live from the response or the rows. The class also
 * builds the reward-receive request and sends the jump button to the matching screen.
 */
using System;
using System.Collections.Generic;
using PELDETRO.Net;

namespace PELDETRO.SecretaryWish
{
    /// <summary>
    /// ほしいものリストクエストデータ情報クラス
    /// </summary>
    public class QuestData
    {
        /// <summary>
        /// Starts false. Only EnableNewState sets it, and nothing in this class clears it.
        /// </summary>
        private bool bNew; // 新規フラグ
        /// <summary>
        /// Server fetch time of the quest list, in the epoch form UnixTimeHelper takes. It is 0
        /// when the one-argument constructor is used.
        /// </summary>
        private ulong lastUpdateTime; // 最終更新時刻
        private RocQuestInfo ro;
        private readonly Tm_quest_list_list paramQuestInfo;
        private readonly Tm_quest_control_list paramQuestControl;

        /// <summary>
        /// レスポンスデータを扱いやすい値に変換し読み込む
        /// </summary>
        /// <param name="ro">該当クエスト情報レスポンスデータ</param>
        public QuestData(RocQuestInfo ro) : this(ro, 0) { }

        /// <summary>
        /// Order matters here. ro must be set before ID is read. paramQuestInfo must be loaded
        /// before the control-row lookup and CreatePrize. lastUpdateTime must be stored before
        /// InitTimeLimitStr and the child list, both of which read it.
        /// </summary>
        public QuestData(RocQuestInfo ro, ulong lastUpdateTime)
        {
            this.ro = ro;
            paramQuestInfo = YTSParams.GetSecretaryQuestData(ID);
            paramQuestControl = YTSParams.GetSecretaryQuestControl(paramQuestInfo.secretary_quest_id);
            prize = CreatePrize();
            this.lastUpdateTime = lastUpdateTime;
            InitTimeLimitStr();
            ChildQuestDataList = new List<QuestData>();
            InitChildQuestDataList();
        }

        /// <summary>
        /// クエストID
        /// </summary>
        public int ID { get { return ro.QuestTemplateId; } }

        /// <summary>
        /// クエストのタイトル
        /// </summary>
        public string Title { get { return paramQuestInfo.quest_title_text; } }

        /// <summary>
        /// クエストの達成条件文章
        /// </summary>
        public string AchieveConditionText { get { return paramQuestInfo.condition_text; } }

        /// <summary>
        /// クエスト報酬データ
        /// </summary>
        public Item Prize { get { return prize; } } private Item prize;

        /// <summary>
        /// クエストの現在の達成数
        /// </summary>
        public int CurrentAchievementNum { get { return ro.NowAchievementCount0; } }

        /// <summary>
        /// クエストの報酬達成可能数
        /// </summary>
        public int MaxAchievementNum { get { return ro.MaxAchievementCount0; } }

        /// <summary>
        /// クエストをクラス化した子クエスト情報配列
        /// </summary>
        public List<QuestData> ChildQuestDataList { get; private set; }

        /// <summary>
        /// クエスト達成時に表示する色
        /// </summary>
        public QuestColor Color { get { return (QuestColor)paramQuestInfo.quest_icon_id; } }

        /// <summary>
        /// クエストの等級
        /// </summary>
        public QuestGrade Grade { get { return (QuestGrade)paramQuestInfo.quest_category_1; } }

        /// <summary>
        /// クエストの状態
        /// </summary>
        public QuestState State { get { return (QuestState)ro.State; } }

        /// <summary>
        /// クエストのタイプ
        /// </summary>
        public QuestType Type { get { return (QuestType)paramQuestInfo.quest_category_0; } }

        /// <summary>
        /// クエストがイベント系クエストかどうか
        /// </summary>
        public bool IsEvent { get { return Type != QuestType.Normal; } }

        /// <summary>
        /// デイリーイベントのクエストかどうか
        /// </summary>
        public bool IsDailyEvent { get { return Type == QuestType.DailyEvent; } }

        /// <summary>
        /// クエストが新規か
        /// </summary>
        public bool IsNew { get { return bNew; } }

        /// <summary>
        /// クエストの難易度アイコン表示をするかどうか
        /// </summary>
        public bool IsDispIcon { get { return Color != QuestColor.None; } }

        /// <summary>
        /// クエストが一まとめのクエストか
        /// </summary>
        public bool IsQuestOwnership { get { return IsEvent && paramQuestInfo.parent_child_id != 0; } }

        /// <summary>
        /// クエストが一まとめのクエストの親クエストか
        /// </summary>
        public bool IsParent { get { return IsQuestOwnership && ID == paramQuestInfo.parent_child_id; } }

        /// <summary>
        /// クエストの期間
        /// </summary>
        public string TimeLimitStr { get; private set; }

        /// <summary>
        /// 秘書の表情
        /// </summary>
        public SecretaryLookType SecretaryLookType { get { return (SecretaryLookType)paramQuestInfo.secretary_img_id; } }

        /// <summary>
        /// 秘書の会話情報
        /// </summary>
        public string SecretaryComment { get { return paramQuestInfo.quest_comment_text; } }

        /// <summary>
        /// ほしいモノURL
        /// </summary>
        public string Url { get { return paramQuestInfo.detail_url; } }

        /// <summary>
        /// LEARN MORE表示
        /// </summary>
        public bool IsDispLearnMore { get { return Url != "0"; } }

        /// <summary>
        /// ジャンプ先
        /// </summary>
        public JumpScene Scene { get { return (JumpScene)paramQuestInfo.jump_id; } }

        /// <summary>
        /// ジャンプボタン表示
        /// </summary>
        public bool IsDispJump { get { return Scene != JumpScene.None; } }

        /// <summary>
        /// ジャンプテキスト
        /// </summary>
        public string JumpText { get { return paramQuestInfo.jump_text; } }

        /// <summary>
        /// 単発ガチャ画面に遷移するガチャのID
        /// </summary>
        public int GachaID { get { return ro.GachaDestinationId; } }

        /// <summary>
        /// スプライト名取得
        /// </summary>
        /// <param name="itemID"> アイテムID </param>
        /// <returns>スプライト名</returns>
        public static string GetPrizeSpriteName(int itemID)
        {
            // クエストの報酬でぴったんレンズの集合体IDが登録されているため独自変換を行う
            if (1073741824 <= itemID && itemID <= 1342177279)
                itemID = 1073741824;

            // Any id inside the range is collapsed to the range's lower bound before the lookup,
            // so every id in that range shares one sprite.
            return Item.GetSpriteName(itemID);
        }

        /// <summary>
        /// 報酬の作成
        /// </summary>
        /// <returns>報酬</returns>
        private Item CreatePrize()
        {
            // Tries the point prize, then the manager/coach prize, then the first item prize, and
            // takes the first non-zero id with its count. When all three are zero the prize is
            // Item(0, 0).
            int itemID        = 0;
            int itemCount     = 0;

            if (paramQuestInfo.point_prize_id != 0)
            {
                itemID        = paramQuestInfo.point_prize_id;
                itemCount     = paramQuestInfo.point_prize_count;
            }
            else if ( paramQuestInfo.manager_coach_prize_id != 0 )
            {
                itemID        = paramQuestInfo.manager_coach_prize_id;
                itemCount     = paramQuestInfo.manager_coach_prize_count;
            }
            else if ( paramQuestInfo.item_prize_id_0 != 0 )
            {
                itemID        = paramQuestInfo.item_prize_id_0;
                itemCount     = paramQuestInfo.item_prize_count_0;
            }

            return new Item(itemID, itemCount);
        }

        /// <summary>
        /// タイムリミット表示の初期化
        /// </summary>
        private void InitTimeLimitStr()
        {
            if (Type == QuestType.DailyEvent)
            {
                // The daily deadline is taken from the fetch time shifted forward 7200 seconds.
                // For example, a fetch at 23:00 JST moves to 01:00 the next day, so the deadline
                // falls on that next day.
                DateTime shiftLastUpdateTime          = UnixTimeHelper.GetDateTimeJST( lastUpdateTime + 7200ul );
                DateTime proventTimeLimit   = UnixTimeHelper.GetDateTimeJST( paramQuestControl.end_day );
                DateTime timeLimit;

                if( paramQuestControl.end_time != 0 )
                {
                    // Builds the date as yyyyMMdd followed by end_time padded to six digits, which
                    // is read as the time of day; for example, end_time 93000 becomes "093000".
                    string endTimeLimit   = string.Format( "{0}{1}{2}{3}", 
                                                 shiftLastUpdateTime.Year.ToString("D4"),
                                                 shiftLastUpdateTime.Month.ToString("D2"),
                                                 shiftLastUpdateTime.Day.ToString("D2"),
                                                 paramQuestControl.end_time.ToString("D6") );
                    timeLimit             = DateTimeHelper.StrToDateTime( endTimeLimit ); //UNIXTIMEで時間を指定されているが、最終的には時刻になっているため文字列からDateTimeを作る
                }
                else
                {
                    // Subtracting one second from 22:00 makes the default deadline 21:59:59 of the
                    // shifted date.
                    timeLimit             = new DateTime(shiftLastUpdateTime.Year, shiftLastUpdateTime.Month, shiftLastUpdateTime.Day, 22, 0, 0).AddSeconds(-1d); //デイリークエストは2時間ずらした日の22時になることがパラメータ表からわかったため指定しても良いが、後々変更があるかもしれないためparam_manager_daily_quest_controlに時間が指定されていない場合はこちらのルートを通す
                }

                // The computed deadline is capped at the control row's end_day, but only when both
                // start_day and end_day are set.
                if( paramQuestControl.start_day != 0 && paramQuestControl.end_day != 0 && timeLimit > proventTimeLimit ){
                    timeLimit             = proventTimeLimit;
                }
                TimeLimitStr              = UnixTimeHelper.UnixTimeToDateString(timeLimit) + " " + UnixTimeHelper.UnixTimeToTimeString(timeLimit);
            }
            else if (Type == QuestType.SpotEvent)
            {
                // Spot events take their end time from the helper, which is given the control row
                // and the fetch time.
                ulong epochEventEndTime   = TemplateValidationHelper.GetTimeLimit(paramQuestControl, lastUpdateTime);

                DateTime eventEndTime     = UnixTimeHelper.GetDateTimeJST(epochEventEndTime);
                TimeLimitStr              = UnixTimeHelper.UnixTimeToDateString(eventEndTime) + " " + UnixTimeHelper.UnixTimeToTimeString(eventEndTime);
            }
            else
            {
                // Any other type, including Normal, shows the localized no-limit text.
                TimeLimitStr              = Localization.instance["SECRETARY_WISH_EVENT_TIMELIMIT_LIMITLESS"];
            }
        }

        /// <summary>
        /// 子クエスト情報の取得
        /// </summary>
        private void InitChildQuestDataList()
        {
            // Each child is built with this quest's lastUpdateTime. Its constructor repeats the
            // same lookups and the same recursion for its own children.
            foreach (RocQuestInfo child in ro.ChildQuestInfoList)
            {
                ChildQuestDataList.Add(new QuestData(child, lastUpdateTime));
            }
        }

        /// <summary>
        /// クエスト達成時のアイコンの色からスプライト参照用名称を取得
        /// </summary>
        /// <returns>クエスト達成時のアイコンのスプライト名称</returns>
        public string GetQuestIconSpriteName()
        {
            // Appends the integer value of Color to "Ball"; for example, a color value of 3 gives
            // "Ball3".
            return string.Format("Ball{0}", (int)Color);
        }

        /// <summary>
        /// 報酬の受取りためのリクエストデータを作成する
        /// </summary>
        /// <returns>報酬受け取りのリクエストパラメータ</returns>
        public ReqApiQuestReceiveReward ToReceiveRewardRequest()
        {
            ReqApiQuestReceiveReward re     = NetCommand.REQ_API_QUEST_RECEIVE_REWARD.ToRequest() as ReqApiQuestReceiveReward;
            re.quest_template_id            = ID;
            // The fetch time is sent only for daily events; every other type sends 0.
            re.server_time_get_quest_list   = IsDailyEvent ? lastUpdateTime : 0;

            return re;
        }

        /// <summary>
        /// ジャンプボタンを押したときに遷移する画面へ遷移する
        /// </summary>
        public void GoToScene()
        {
            var navigator = YTSScreenNavigator.SharedInstance;

            // Every handled target passes an empty completion callback. A Scene value with no case
            // here, such as JumpScene.None, does nothing. The Gacha case uses the destination
            // gacha id from the response.
            switch (Scene)
            {
                case JumpScene.Quiz:
                    navigator.GoToSceneQuiz(bSuccess => { });
                    break;
                case JumpScene.HomeTown:
                    navigator.GoToSceneHometown(bSuccess => { });
                    break;
                case JumpScene.Pennant:
                    navigator.GoToScenePennant(bSuccess => { });
                    break;
                case JumpScene.Mission:
                    navigator.GoToSceneMission(false, bSuccess => { });
                    break;
                case JumpScene.TeamInfo:
                    navigator.GoToSceneUserPageSelf(UserPageData.Mode.Profile, bSuccess => { });
                    break;
                case JumpScene.CardMix:
                    navigator.GoToCardMix(CardMixData.Mode.MixNormal);
                    break;
                case JumpScene.SkillMix:
                    navigator.GoToSkillMix(SkillMixData.Mode.SkillGrant);
                    break;
                case JumpScene.CardSell:
                    navigator.GoToSceneCardSell();
                    break;
                case JumpScene.PlayerList:
                    navigator.GoToScenePlayerList();
                    break;
                case JumpScene.TemaEdit:
                    navigator.GoToSceneTeamEdit(bSuccess => { }, TeamEditData.Mode.Fielder);
                    break;
                case JumpScene.Raid:
                    navigator.GoToSceneRaid(bSuccess => { });
                    break;
                case JumpScene.Gacha:
                    navigator.GoToSceneScout(GachaID, bSuccess => { });
                    break;
                case JumpScene.Shop:
                    navigator.GoToSceneShop(bSuccess => { }, ShopData.Mode.YCShop);
                    break;
                case JumpScene.ItemList:
                    navigator.GoToSceneItemList(bSuccess => { });
                    break;
                case JumpScene.PresentBox:
                    navigator.GoToScenePresentBox(bSuccess => { });
                    break;
                case JumpScene.FriendList:
                    navigator.GoToSceneFriendList(bSuccess => { }, FriendListData.Mode.FriendList);
                    break;
                case JumpScene.Config:
                    navigator.GoToSceneConfig();
                    break;
                case JumpScene.SNS:
                    navigator.GoToSceneSNS();
                    break;
                case JumpScene.VsOwner:
                    navigator.GoToSceneOwnerVersus(bSuccess => { }, PELDETRO.OwnerVersus.OwnerVersusScreen.Mode.Top);
                    break;
            }
        }

        /// <summary>
        /// Sets the new flag that IsNew reports; nothing in this class resets it.
        /// </summary>
        public void EnableNewState()
        {
            bNew = true;
        }
    }
}
