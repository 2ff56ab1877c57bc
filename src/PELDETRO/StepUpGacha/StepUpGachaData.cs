/*
 * Adapts one step-up gacha response entry to IGacha by joining it with the management row for the
 * gacha id and the control row for the current step. It works out the cost of the next pull (the
 * base price, a first-time discount or the box special case) and whether the user can afford it.
 * It also decides whether this step gives better rarities than the previous step and exposes the
 * retry state. For box gachas it totals the remaining stock, applies featured-card master rows to
 * the stock entries, sorts them, and keeps the entries that are featured or have non-featured
 * capacity. UpdateStockFullRecover refills those entries to their maximums.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDETRO.Net;
using UnityEngine;

namespace PELDETRO.StepUpGacha
{
    /// <summary>
    /// StepUpGacha用データ
    /// </summary>
    public class StepUpGachaData : IGacha
    {
        private readonly Tm_stepup_gacha_management_list mngInfo; // 当該ステップアップガチャ管理
        private readonly Tm_stepup_gacha_get_card_control_list controlInfo; // 当該ガチャ排出パラメータ
        /// <summary>
        /// The response entry. Its BoxGachaStockInfo array is sorted in place and its entries are
        /// updated directly, not copied.
        /// </summary>
        private readonly RocStepGachaInfo ro;
        private List<string> bigBannerUrlList;
        /// <summary>
        /// Special-card rows for this gacha id. They are rebuilt on every InitFeaturedStock call
        /// and read by the stock-maximum and refill logic.
        /// </summary>
        private List<Tm_stepup_gacha_get_special_card_list_0_list> featuredList;

        /// <summary>
        /// If either master row is missing, construction stops early. StepType, the banner list,
        /// TimeLimit and all box stock data then stay at their defaults or null.
        /// </summary>
        public StepUpGachaData(RocStepGachaInfo ro)
        {
            this.ro = ro;
            mngInfo = YTSParams.GetStepUpGachaManagement(ID);
            if (mngInfo == null) 
                return;

            controlInfo = YTSParams.GetStepUpGachaControl(ID, Step);
            if (controlInfo == null)
                return;

            StepType = (StepUpGachaType)mngInfo.gacha_type;

            // InitBoxGachaData runs for every gacha type. The sorting step inside it checks
            // IsBoxGacha itself.
            InitBigBannerUrlList();
            InitTimeLimit();
            InitBoxGachaData();
        }

        /// <summary>
        /// ガチャのID
        /// </summary>
        public int ID { get { return ro.GachaTemplateId; } }

        /// <summary>
        /// 一連のステップの現在のステップ
        /// </summary>
        public int Step { get { return ro.Step; } }

        /// <summary>
        /// 表示優先順位
        /// </summary>
        public int ViewPriority { get { return mngInfo.view_priority; } }

        /// <summary>
        /// ステップアップガチャの種類
        /// </summary>
        public StepUpGachaType StepType { get; private set; }

        /// <summary>
        /// ボックスガチャかどうか
        /// </summary>
        public bool IsBoxGacha { get { return StepType == StepUpGachaType.Box; } }

        /// <summary>
        /// ユーザーログ
        /// </summary>
        public RocGachaPrizeWinner[] GetUserLog { get { return ro.GachaPrizeWinnerList; } }

        /// <summary>
        /// 限定ガチャの期限
        /// </summary>
        public ulong TimeLimit { get; private set; }

        /// <summary>
        /// 限定ガチャの残り時間
        /// </summary>
        public long RemainingTime
        {
            get
            {
                // Clamped to 0 once server time passes TimeLimit, because both values are
                // unsigned. For example, with TimeLimit 1000 a server time of 1200 gives 0 and a
                // server time of 400 gives 600.
                return (TimeLimit < YTSNetManager.SharedInstance.ServerTime )? 
                            0 : 
                            (long)(TimeLimit - YTSNetManager.SharedInstance.ServerTime);
            }
        }

        /// <summary>
        /// 現在のガチャの一連の順番数
        /// </summary>
        public int TotalStepNum { get { return mngInfo.stepup_count; } }

        /// <summary>
        /// ボーナスがあるガチャかどうか
        /// </summary>
        public bool IsWithBonus
        {
            get
            {
                // The bitwise OR of the four ids is non-zero exactly when at least one id is
                // non-zero; for example, 0|0|5|0 gives 5.
                int bonusIDBitField = controlInfo.bonus_template_id_0 | controlInfo.bonus_template_id_1 |
                                      controlInfo.bonus_template_id_2 | controlInfo.bonus_template_id_3;
                return bonusIDBitField != 0;
            }
        }

        /// <summary>
        /// 単発ガチャもあるかどうか
        /// </summary>
        public bool IsWithItemGacha
        {
            get { return controlInfo.item_gacha_id != 0; }
        }

        /// <summary>
        /// リトライガチャかどうか
        /// </summary>        
        public bool IsRetryGacha { get { return controlInfo.retry_count > 0; } }

        /// <summary>
        /// ガチャを実行する時に消費するポイント
        /// </summary>
        public int UseGachaYC { get { return controlInfo.use_value; } }

        /// <summary>
        /// 最初の回数限定でUseGachaYCの代わりに消費するポイント
        /// </summary>
        public int FirstUseYC { get { return controlInfo.first_value; } }

        /// <summary>
        /// UseGachaYCの代わりにFirstUseYC分の消費でガチャが実行できるかどうかの判定。
        /// RemainFirstValueCount が 0 の場合はUseGachaYCが消費量となる。
        /// </summary>
        public bool IsExecFirstUseYC { get { return ro.RemainFirstValueCount > 0; } }

        /// <summary>
        /// ボックスガチャにおいて、UseGachaYCの代わりに、特別な場合(取得するスキカードが排出可能数より多い)に消費するポイント
        /// </summary>
        public int SpecialCaseYC { get { return controlInfo.sp_case_value; } }

        /// <summary>
        /// 当該ガチャを実行するときに消費するガチャポイント
        /// </summary>
        public int UseYC
        {
            get
            {
                // Later checks override earlier ones, so a box gacha with too little stock uses
                // SpecialCaseYC even while the first-time discount remains. For example, use_value
                // 300, first_value 100 and one discounted pull left give 100. If it is also a box
                // gacha giving 5 cards per pull with only 3 in stock, sp_case_value is charged
                // instead.
                int result = UseGachaYC;

                // YCが最初のみ割引の場合はそれを使う
                if (IsExecFirstUseYC)
                    result = FirstUseYC;

                // ボックスガチャかつ排出可能以上のスキカードを取る場合は特別ケース向けのYC
                if (IsBoxGacha && IsLessThanGainNum)
                    result = SpecialCaseYC;

                return result;
            }
        }

        /// <summary>
        /// 当該ガチャを実行する場合に必要なガチャポイントがユーザーは足りているかどうか
        /// </summary>
        public bool IsEnoughGachaYC
        {
            get
            {
                // Compared with the user's current YC balance; a balance equal to the cost counts
                // as enough.
                int haveSchedule = YTSApp.SharedInstance.MyUser.Info.Static.Yc;
                return haveSchedule >= UseYC;
            }
        }

        /// <summary>
        /// 大きいバナーのURL
        /// </summary>
        public string ImgURL
        {
            // Each read picks a random entry, so two reads can return different URLs. The list
            // holds only banner slots that are not "0".
            get { return bigBannerUrlList[UnityEngine.Random.Range(0, bigBannerUrlList.Count)]; }
        }

        /// <summary>
        /// 前回より提供されるカード数が増えているか
        /// </summary>
        public bool IsBetterThanBefore
        {
            // Compares this step's per-rarity card counts with the previous step's, scanning from
            // the highest rarity (le) down to n, and the first rarity that differs decides the
            // result. For example, current n..le = 5,3,1,0,0,0,0 against previous 5,4,0,0,0,0,0
            // returns true at g, even though r dropped.
            get
            {
                // ガチャが初回ならば false
                if (Step <= 1)
                    return false;

                // ボックスガチャならば false
                if (StepType == StepUpGachaType.Box)
                    return false;

                int[] currentList =
                    new []
                    {
                        controlInfo.get_players_n,
                        controlInfo.get_players_r,
                        controlInfo.get_players_g,
                        controlInfo.get_players_s,
                        controlInfo.get_players_ss,
                        controlInfo.get_players_us,
                        controlInfo.get_players_le,
                    };

                // Without a control row for the previous step there is nothing to compare against.
                var beforeData = YTSParams.GetStepUpGachaControl(ID, this.Step - 1);
                if (beforeData == null)
                    return false;

                int[] beforeList = 
                    new[]
                    {
                        beforeData.get_players_n,
                        beforeData.get_players_r,
                        beforeData.get_players_g,
                        beforeData.get_players_s,
                        beforeData.get_players_ss,
                        beforeData.get_players_us,
                        beforeData.get_players_le,
                    };

                for (int rareIndex = currentList.Length - 1; 0 <= rareIndex; rareIndex--)
                {
                    // A rarity whose count rises, or appears where it was absent, makes this step
                    // better. One whose count falls or disappears makes it worse. Equal counts
                    // move on to the next lower rarity, and if every rarity is equal the result is
                    // false.
                    if (currentList[rareIndex] > 0 && beforeList[rareIndex] <= 0 ||
                        currentList[rareIndex] > beforeList[rareIndex])
                    {
                        return true;
                    }
                    if (currentList[rareIndex] <= 0 && beforeList[rareIndex] > 0 ||
                        currentList[rareIndex] < beforeList[rareIndex])
                    {
                        return false;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// 最高レアリティ確定があるかどうか
        /// </summary>
        public bool IsRareGuarantee { get { return controlInfo.retry_rare_flag != 0; } }

        /// <summary>
        /// ガチャ絵の全体を覆うボタンに適応する画像＆ガチャ演出表示から表示されるページのURL
        /// </summary>
        public string ExecButtonURL { get { return controlInfo.button_banner_url; } }

        /// <summary>
        /// ガチャのページのURL
        /// </summary>
        public string PageURL { get { return controlInfo.url; } }

        /// <summary>
        /// URLがあるかどうか
        /// </summary>
        public bool IsHavePageURL { get { return PageURL.IndexOf("http://") >= 0; } }

        /// <summary>
        /// 当該ガチャで獲得できるスキカードの数
        /// </summary>
        public int GainCardNum { get { return controlInfo.get_card_count; } }

        /// <summary>
        /// 単発ガチャも実行するかどうか
        /// </summary>
        public bool IsExecItemGacha { get { return ItemGachaID != 0; } }

        /// <summary>
        /// 単発ガチャのID
        /// </summary>
        public int ItemGachaID { get { return controlInfo.item_gacha_id; } }

        /// <summary>
        /// 残り実行可能ガチャ数
        /// </summary>
        public int RemainingExecGachaNum { get { return ro.RemainLimitedGachaCount; } }

        /// <summary>
        /// 限定ガチャの場合に実行可能回数
        /// </summary>
        public int LimitedExecGachaNum { get { return mngInfo.limited_gacha_count; } }

        /// <summary>
        /// 実行可能回数があるかどうか
        /// </summary>
        public bool IsLimitedExecGacha { get { return LimitedExecGachaNum > 0; } }

        /// <summary>
        /// 当該ガチャが実行可能であるかどうか
        /// （IsLimitedExecGachaの場合は、RemainingExecGachaNumが示す条件も評価する）
        /// </summary>
        public bool IsExecGacha { get { return !IsLimitedExecGacha || RemainingExecGachaNum > 0; } }

        /// <summary>
        /// ガチャの注意表記
        /// </summary>
        public string Notes { get { return controlInfo.attention_text; } }

        /// <summary>
        /// レアリティの排出率のパーセンテージ表示の有無
        /// </summary>
        public bool IsDispGachaRate { get { return !IsBoxGacha && controlInfo.rarity_display != 0; } }

        /// <summary>
        /// ツートップガチャの排出率表示の有無 ***** 現在恒久的にfalse固定です *****
        /// </summary>
        public bool IsDispTwoRate { get { return false; } }

        /// <summary>
        /// ガチャのタイプ
        /// </summary>
        public GachaType Type { get { return GachaType.YC_ONE; } }
        
        /// <summary>
        /// チケット使用の種類
        /// </summary>
        public GachaTicketType TicketType { get { return GachaTicketType.None; } }

        // ボックスガチャ関連
        /// <summary>
        /// 在庫があるかどうか
        /// </summary>
        public bool IsExistStock { get { return TotalStockNum > 0; } }

        /// <summary>
        /// ボックスガチャ in 獲得可能なスキカード数より在庫のほうが少ない
        /// </summary>
        public bool IsLessThanGainNum { get { return GainCardNum > TotalStockNum; } }

        /// <summary>
        /// リセット可能か
        /// </summary>
        public bool IsCanReset { get; private set; }

        /// <summary>
        /// 在庫合計
        /// </summary>
        public int TotalStockNum { get; private set; }

        /// <summary>
        /// 在庫情報
        /// </summary>
        public RocBoxGachaStockInfoItem[] StockInfoList { get; private set; }

        // リトライガチャ関連
        /// <summary>
        /// キープ状態のカードなどが予約できる権利があるかどうか
        /// </summary>
        public bool IsHold { get { return IsRetryGacha && controlInfo.hold_flag != 0; } }

        /// <summary>
        /// リトライ可能回数が制限されている場合は真
        /// </summary>
        public bool IsRetryLimited { get { return IsRetryGacha && MaxRetryNum > 0; } }

        /// <summary>
        /// リトライのために支払が必要な場合は真。
        /// ただし、IsRetryGachaとの論理積は取る必要あり。
        /// </summary>
        public bool IsRetryPaid { get { return RetryUseValue > 0; } }

        /// <summary>
        /// キープ状態のカードなどが予約した権利があるかどうか
        /// </summary>
        public bool IsHaveRetryRight { get { return ro.StepGachaRedrawInfoList.Length > 0 ; } }

        /// <summary>
        /// キープ状態のカードの一覧
        /// </summary>
        public RocStepGachaRedrawInfo[] ReservedCardList { get { return ro.StepGachaRedrawInfoList; } }

        /// <summary>
        /// 最大のリトライ回数
        /// </summary>
        public int MaxRetryNum { get { return controlInfo.retry_count; } }

        /// <summary>
        /// 残りリトライ回数
        /// </summary>
        public int RemainingRetryNum { get { return ro.RemainRedrawCount; } }

        /// <summary>
        /// リトライする場合に消費するポイント
        /// </summary>
        public int RetryUseValue { get { return controlInfo.retry_value; } }

        /// <summary>
        /// リトライの支払に必要なガチャポイントがユーザーは足りているかどうか
        /// </summary>
        public bool IsEnoughRetryYC
        {
            // A free retry always counts as affordable. Otherwise the balance must be at least
            // retry_value.
            get
            {
                if (!IsRetryPaid)
                    return true;

                int haveSchedule = YTSApp.SharedInstance.MyUser.Info.Static.Yc;
                return haveSchedule >= RetryUseValue;
            }
        }

        private void InitBigBannerUrlList()
        {
            // Twelve banner slots are gathered and any slot equal to "0" is dropped, so the final
            // list can be shorter than 12 or empty.
            bigBannerUrlList = new List<string>(12);
            var tmpUrlList = new List<string>(12);
            tmpUrlList.Add(controlInfo.banner_url_0);
            tmpUrlList.Add(controlInfo.banner_url_1);
            tmpUrlList.Add(controlInfo.banner_url_2);
            tmpUrlList.Add(controlInfo.banner_url_3);
            tmpUrlList.Add(controlInfo.banner_url_4);
            tmpUrlList.Add(controlInfo.banner_url_5);
            tmpUrlList.Add(controlInfo.banner_url_6);
            tmpUrlList.Add(controlInfo.banner_url_7);
            tmpUrlList.Add(controlInfo.banner_url_8);
            tmpUrlList.Add(controlInfo.banner_url_9);
            tmpUrlList.Add(controlInfo.banner_url_10);
            tmpUrlList.Add(controlInfo.banner_url_11);
            bigBannerUrlList = tmpUrlList.Where(i => !i.Equals("0")).Select(i => i).ToList();
        }

        /// <summary>
        /// タイムリミットの設定
        /// </summary>
        private void InitTimeLimit()
        {
            // The limit comes only from the management row; the step's control row plays no part
            // in it.
            TimeLimit = TemplateValidationHelper.GetTimeLimit(mngInfo);
        }

        /// <summary>
        /// Delegates to the control row for the current step.
        /// </summary>
        public float GetRarityRate(CardRarityRaw r)
        {
            return controlInfo.GetRarityRate(r);
        }


        /// <summary>
        /// ボックスガチャ用の初期化
        /// </summary>
        private void InitBoxGachaData()
        {
            // TotalStockNum must be computed before IsCanReset. A reset is possible when the
            // summed per-rarity maximums exceed the current stock; for example, maximums totalling
            // 50 with 42 left gives true.
            TotalStockNum = GetTotalStockNumCurrent();
            IsCanReset = GetTotalStockNumMax() > TotalStockNum;

            InitFeaturedStock();
            SortStockArray();
        }

        /// <summary>
        /// 在庫を判定しやすいようにソートをかける
        /// </summary>
        private void SortStockArray()
        {
            // Non-box gachas and empty stock arrays return here, which leaves StockInfoList unset.
            if (!IsBoxGacha) return;
            if (ro.BoxGachaStockInfo == null || ro.BoxGachaStockInfo.Length <= 0) return;
            // Featured data is applied again before sorting. The stock is then ordered by rarity
            // from highest to lowest and by ascending ViewPriority within a rarity. StockInfoList
            // keeps featured entries and entries whose rarity still has non-featured capacity.
            InitFeaturedStock();

            // ソート
            Array.Sort(ro.BoxGachaStockInfo, (i, j) =>
            {
                // レアリティは大きい順でソート
                if (i.Rarity == j.Rarity) return i.ViewPriority - j.ViewPriority;
                else return j.Rarity - i.Rarity;
            });
            
            // 在庫のあるレアリティを格納
            StockInfoList = Array.FindAll(ro.BoxGachaStockInfo, i => i.IsFeatured || GetStockMaxExceptFeatured((CardRarityRaw)i.Rarity) > 0);
        }

        /// <summary>
        /// ピックアップが絞ってあるパターンの処理
        /// </summary>
        private void InitFeaturedStock()
        {
            // Collects the special-card rows for this gacha id and copies each row onto the stock
            // entry with the same card id. A row with no matching stock entry is skipped.
            var param = YTSApp.SharedInstance.ParamManager
                    .GetParam<Tm_stepup_gacha_get_special_card_list_0>();
            featuredList = new List<Tm_stepup_gacha_get_special_card_list_0_list>(Array.FindAll(
                param.items, (i) => i.gacha_template_id == this.ID));
            foreach (var featured in featuredList)
            {
                var targetStock = Array.Find(ro.BoxGachaStockInfo,
                    i => i.PlayersTemplateId == featured.card_id);
                if (targetStock == null) continue;
                targetStock.UpdateFromTemplate(featured);
            }
        }

        /// <summary>
        /// 現在の在庫合計
        /// </summary>
        /// <returns></returns>
        private int GetTotalStockNumCurrent()
        {
            // Sums Stock over all entries; an empty array gives 0.
            return ro.BoxGachaStockInfo.Length > 0 ? ro.BoxGachaStockInfo.Select(i => i.Stock).Sum() : 0;
        }

        /// <summary>
        /// 在庫最大値合計
        /// </summary>
        /// <returns></returns>
        private int GetTotalStockNumMax()
        {
            // Sum of the seven per-rarity maximums in the management row.
            return mngInfo.stock_players_n + mngInfo.stock_players_r + mngInfo.stock_players_g +
                    mngInfo.stock_players_s + mngInfo.stock_players_ss + mngInfo.stock_players_us +
                    mngInfo.stock_players_le;
        }

        /// <summary>
        /// ピックアップを除外した在庫値
        /// </summary>
        /// <param name="rarity"></param>
        /// <returns></returns>
        private int GetStockMaxExceptFeatured(CardRarityRaw rarity)
        {
            // Returns the rarity's maximum minus the stock reserved for featured cards of that
            // rarity, floored at 0. For example, stock_players_s 10 with featured S rows of 4 and
            // 3 gives 3, and featured rows totalling 12 give 0. A rarity outside the seven cases
            // starts from 0.
            var featuredCount = featuredList.Where(i => i.rarity == (int)rarity).Select(i => i.stock).Sum();
            int result = 0;
            switch (rarity)
            {
                case CardRarityRaw.Normal:
                    result = mngInfo.stock_players_n;
                    break;
                case CardRarityRaw.Regular:
                    result = mngInfo.stock_players_r;
                    break;
                case CardRarityRaw.Great:
                    result = mngInfo.stock_players_g;
                    break;
                case CardRarityRaw.Star:
                    result = mngInfo.stock_players_s;
                    break;
                case CardRarityRaw.SuperStar:
                    result = mngInfo.stock_players_ss;
                    break;
                case CardRarityRaw.UltraStar:
                    result = mngInfo.stock_players_us;
                    break;
                case CardRarityRaw.Legend:
                    result = mngInfo.stock_players_le;
                    break;
                default:
                    break;
            }
            result -= featuredCount;
            return result < 0 ? 0 : result;
        }

        /// <summary>
        /// Refills every entry in StockInfoList, so SortStockArray must have set that list first.
        /// </summary>
        public void UpdateStockFullRecover()
        {
            foreach (var stock in StockInfoList)
            {
                var newStock = 0;
                if (stock.IsFeatured)
                {
                    // A featured card goes back to its own row's stock, or to 0 if no row matches
                    // its card id.
                    var featured = featuredList.Find(i => i.card_id == stock.PlayersTemplateId);
                    if (featured != null)
                        newStock = featured.stock;
                }
                else
                {
                    // Any other entry goes back to its rarity's maximum less the featured
                    // reservation.
                    newStock = GetStockMaxExceptFeatured((CardRarityRaw)stock.Rarity);
                }
                stock.UpdateStockFromValue(newStock);
            }
            // Recomputed in the same order as InitBoxGachaData, so IsCanReset reflects the
            // refilled total.
            TotalStockNum = GetTotalStockNumCurrent();
            IsCanReset = GetTotalStockNumMax() > TotalStockNum;
        }
    }
}
