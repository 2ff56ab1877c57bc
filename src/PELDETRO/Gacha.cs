/*
 * Wraps a server gacha record (RocGachaInfo) together with its template row from YTSParams,
 * exposing cost, limits, display flags and time-limited item details through IGacha. SPGacha pairs
 * two Gacha entries whose IDs differ by one into a single combined entry, forwarding most display
 * data to the first. GachaExtension maps ticket and point types to localized item names and sprite
 * names. Change notifications flow from the static RocGachaInfo.DidChangeEvent into each Gacha,
 * which filters by template ID and re-raises its own DidChangeEvent.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO
{
    public class Gacha : IGacha
    {
        public event Action<Gacha> DidChangeEvent;
        /// <summary>
        /// ID comes from the server record, so it is available even when no template row was found.
        /// </summary>
        public int ID
        {
            get { return m_ro.GachaTemplateId; }
        }
        /// <summary>
        /// Type, PointType, TicketType and TimeLimitedType are set only when the template row
        /// exists; otherwise they keep their enum defaults.
        /// </summary>
        public GachaType Type { get; protected set; }
        public int ViewPriority
        {
            get { return m_data.view_priority; }
        }
        public int ExeCount
        {
            get { return m_data.get_card_count; }
        }
        public GachaPointType PointType { get; private set; }
        /// <summary>
        /// True while the server still reports remaining uses at the first-time price; UsePoint
        /// switches on it.
        /// </summary>
        public bool IsFirstExec
        {
            get { return (m_ro.RemainFirstValueCount > 0); }
        }
        public int FirstUsePoint
        {
            get { return m_data.first_value; }
        }
        public int NormalUsePoint
        {
            get { return m_data.use_value; }
        }
        /// <summary>
        /// Free means paid in YC with a normal cost of zero or less; a gacha priced in another
        /// point type is never free here, even at zero cost.
        /// </summary>
        public bool IsFree
        {
            get { return ((PointType == GachaPointType.YC) && (NormalUsePoint <= 0)); }
        }
        public GachaTimeLimitedType TimeLimitedType { get; private set; }
        /// <summary>
        /// For the two limited types this is true once RemainLimitedGachaCount is zero or below,
        /// e.g. 0 remaining gives true and 3 gives false; every other type gives false.
        /// </summary>
        public bool IsTimesLimited
        {
            get
            {
                if ((Type == GachaType.YC_TIMES_LIMITED) || (Type == GachaType.TIME_LIMITED))
                {
                    return (m_ro.RemainLimitedGachaCount <= 0);
                }
                return false;
            }
        }
        public int RemainCountOfTimesLimited
        {
            get { return m_ro.RemainLimitedGachaCount; }
        }
        /// <summary>
        /// Example: with first_value 50 and use_value 250 this gives 50 while RemainFirstValueCount
        /// is above 0, and 250 once it reaches 0.
        /// </summary>
        public int UsePoint
        {
            get
            {
                // 初回か
                if (this.IsFirstExec)
                {
                    return this.m_data.first_value;
                }
                return this.m_data.use_value;
            }
        }
        public GachaTicketType TicketType { get; private set; }
        public int UseTicketCount
        {
            get { return m_data.use_ticket_count; }
        }
        public bool IsHaveBonus
        {
            get
            {
                // Any one of the three bonus template ids being non-zero counts as having a bonus.
                return ((m_data.bonus_template_id_0 != 0) ||
                        (m_data.bonus_template_id_1 != 0) ||
                        (m_data.bonus_template_id_2 != 0));
            }
        }
        public RocGachaPrizeWinner[] GetUserLog
        {
            get { return m_ro.GachaPrizeWinnerList; }
        }
        /// <summary>
        /// m_data is null when YTSParams had no template row for the ID; the properties that read
        /// m_data need this to be true.
        /// </summary>
        public bool IsValid
        {
            get { return (m_data != null); }
        }
        public string ImgURL
        {
            get { return m_data.banner_url; }
        }
        public string PageURL
        {
            get { return m_data.url; }
        }
        public bool IsHavePageURL
        {
            get { return m_data.url.IndexOf("http://") >= 0; }
        }
        public bool IsDispGachaRate
        {
            get { return (m_data.rarity_display > 0); }
        }
        public bool IsDispTwoRate
        {
            get { return (Type == GachaType.SP_ONE_ELEVEN); }
        }

        public Gacha(RocGachaInfo ro)
        {
            m_ro = ro;
            // The handler captures a WeakReference instead of this, so the static RocGachaInfo
            // event does not keep the instance reachable; while it lives, changes are forwarded,
            // and after collection a dead target is skipped until the finalizer removes the
            // handler.
            var weak = new WeakReference(this);
            m_didChangeHandler = changed =>
            {
                var target = weak.Target as Gacha;
                if (target != null)
                {
                    target.DidChange(changed);
                }
            };
            // Subscribed before the template lookup, so an instance without template data still
            // receives notifications.
            RocGachaInfo.DidChangeEvent += m_didChangeHandler;
            m_data = YTSParams.GetGachaInfo(m_ro.GachaTemplateId);
            if (m_data == null)
            {
                return;
            }
            // These assignments must come before GetTimeLimitedType, which reads Type, PointType,
            // TicketType and, through IsFree, the normal cost.
            Type = (GachaType)m_data.gacha_type;
            PointType = (GachaPointType)m_data.use_value_type;
            TicketType = (GachaTicketType)m_data.use_ticket_type;
            TimeLimitedType = GetTimeLimitedType();
        }

        ~Gacha()
        {
            RocGachaInfo.DidChangeEvent -= m_didChangeHandler;
        }

        public float GetRarityRate(CardRarityRaw r)
        {
            return m_data.GetRarityRate(r);
        }

        private Gacha()
        {
        }

        private RocGachaInfo m_ro = null;
        private Action<RocGachaInfo> m_didChangeHandler = null;
        private Tm_gacha_get_card_control_list m_data = null;

        // プロパティ変更通知
        private void DidChange(RocGachaInfo ro)
        {
            // The static event fires for every gacha record, so each instance ignores changes
            // whose template ID differs from its own.
            if (ro.GachaTemplateId != ID)
            {
                return;
            }
            if (this.DidChangeEvent != null)
            {
                this.DidChangeEvent(this);
            }
        }

        // 時間召喚の種類
        public GachaTimeLimitedType GetTimeLimitedType()
        {
            // Order matters: Free is tested before Ticket, so a free YC gacha that also names a
            // ticket type still counts as Free; anything neither free nor ticket-based counts as
            // Point.
            if (Type != GachaType.TIME_LIMITED)
            {
                return GachaTimeLimitedType.None;
            }
            if (IsFree)
            {
                return GachaTimeLimitedType.Free;
            }
            if (TicketType != GachaTicketType.None)
            {
                return GachaTimeLimitedType.Ticket;
            }
            return GachaTimeLimitedType.Point;
        }

        // 時間召喚で消費するポイント名またはチケット名
        public string GetTimeGachaUseItemName()
        {
            // アイテム種類
            switch (TimeLimitedType)
            {
            case GachaTimeLimitedType.Free:
                return PELDETRO.Localization.instance["SPECIALSCOUT_TIME_LIMIT_FREE"];
            case GachaTimeLimitedType.Point:
                // Only SP points have a localized label here; other point types give an empty
                // name.
                if (PointType == GachaPointType.SP)
                {
                    return PELDETRO.Localization.instance["SPECIALSCOUT_TIME_LIMIT_USE_SP"];
                }
                else
                {
                    return string.Empty;
                }
            case GachaTimeLimitedType.Ticket:
                return GachaExtension.GetName(TicketType);
            default:
                return string.Empty;
            }
        }

        // 時間召喚で消費するポイント数またはチケット数
        public int GetTimeGachaUseItemCount()
        {
            // アイテム数量
            switch (TimeLimitedType)
            {
            // Free shares the Point branch and returns the normal use value, which is zero or
            // below for a free gacha; -1 marks a gacha that is not time-limited.
            case GachaTimeLimitedType.Free:
            case GachaTimeLimitedType.Point:
                return NormalUsePoint;
            case GachaTimeLimitedType.Ticket:
                return UseTicketCount;
            default:
                return -1;
            }
        }

        public string GetTimeGachaSpriteName()
        {
            // アイテム種類
            switch (TimeLimitedType)
            {
            case GachaTimeLimitedType.Free:
                return "Icon_Free";
            case GachaTimeLimitedType.Point:
                return PointType.GetSpriteName();
            case GachaTimeLimitedType.Ticket:
                return TicketType.GetSpriteName();
            default:
                return string.Empty;
            }
        }
    }

    public class SPGacha : IGacha
    {
        public Gacha One { get; private set; }
        public Gacha Eleven { get; private set; }

        /// <summary>
        /// ID and most display data come from One; Eleven contributes only its view priority,
        /// winner log and the Eleven rarity rates.
        /// </summary>
        public int ID
        {
            get { return One.ID; }
        }
        public GachaType Type
        {
            get { return GachaType.SP_ONE_ELEVEN; }
        }
        public GachaTicketType TicketType
        {
            get { return GachaTicketType.None; }
        }
        public int ViewPriority
        {
            // The smaller of the two priorities is used, e.g. 3 and 7 give 3.
            get { return Mathf.Min(One.ViewPriority, Eleven.ViewPriority); }
        }
        public string ImgURL
        {
            get { return One.ImgURL; }
        }
        public string PageURL
        {
            get { return One.PageURL; }
        }
        public bool IsHavePageURL
        {
            get { return One.IsHavePageURL; }
        }
        public bool IsDispGachaRate
        {
            get { return One.IsDispGachaRate; }
        }
        public bool IsDispTwoRate
        {
            get { return One.IsDispTwoRate; }
        }

        public RocGachaPrizeWinner[] GetUserLog
        {
            get
            {
                // Merges both winner logs and sorts them newest GainDate first; a fresh array is
                // built on every read.
                var prizeList = One.GetUserLog.Select(i => i).Concat(Eleven.GetUserLog);
                prizeList = prizeList.OrderByDescending(i => i.GainDate);
                return prizeList.ToArray();
            }
        }

        public static SPGacha[] Create(IEnumerable<Gacha> list)
        {
            // Entries with an even ID become the One side, and each is paired with the entry whose
            // ID is exactly one higher, e.g. 100 with 101. First throws InvalidOperationException
            // when that partner is missing, and odd IDs are used only as partners. Both Where
            // queries are deferred, so list is enumerated again by Count, each ElementAt and each
            // First.
            var oddGachas = list.Where(i => ((i.ID & 1) == 0));
            var evenGachas = list.Where(i => ((i.ID & 1) != 0));

            var gachas = new SPGacha[oddGachas.Count()];
            for (int i = 0; i < gachas.Length; i++)
            {
                var one = oddGachas.ElementAt(i);
                gachas[i] = new SPGacha(one, evenGachas.First(g => g.ID == (one.ID + 1)));
            }

            return gachas;
        }

        public float GetRarityRate(CardRarityRaw r)
        {
            return One.GetRarityRate(r);
        }

        // 全カード
        public float GetRarityRateOne(CardRarityRaw r)
        {
            return One.GetRarityRate(r);
        }

        // UR以上
        public float GetRarityRateEleven(CardRarityRaw r)
        {
            return Eleven.GetRarityRate(r);
        }

        SPGacha(Gacha one, Gacha eleven)
        {
            this.One = one;
            this.Eleven = eleven;
        }
    }

    public static class GachaExtension
    {
        public static string GetName(this GachaTicketType type)
        {
            switch (type)
            {
            case GachaTicketType.Platinum:
                // Each ticket type reads its item name from YTSParams by the matching item use
                // type; ticket types not listed, including None, give an empty string.
                return YTSParams.GetItemName(ItemUseType.ScoutTicketPlatinum).item_use_name;
            case GachaTicketType.Gold:
                return YTSParams.GetItemName(ItemUseType.ScoutTicketGold).item_use_name;
            case GachaTicketType.Special1:
                return YTSParams.GetItemName(ItemUseType.ScoutTicketSpecial1).item_use_name;
            case GachaTicketType.Special2:
                return YTSParams.GetItemName(ItemUseType.ScoutTicketSpecial2).item_use_name;
            case GachaTicketType.Special3:
                return YTSParams.GetItemName(ItemUseType.ScoutTicketSpecial3).item_use_name;
            case GachaTicketType.Special4:
                return YTSParams.GetItemName(ItemUseType.ScoutTicketSpecial4).item_use_name;
            case GachaTicketType.Special5:
                return YTSParams.GetItemName(ItemUseType.ScoutTicketSpecial5).item_use_name;
            case GachaTicketType.Special6:
                return YTSParams.GetItemName(ItemUseType.ScoutTicketSpecial6).item_use_name;
            case GachaTicketType.Special7:
                return YTSParams.GetItemName(ItemUseType.ScoutTicketSpecial7).item_use_name;
            case GachaTicketType.Special8:
                return YTSParams.GetItemName(ItemUseType.ScoutTicketSpecial8).item_use_name;
            case GachaTicketType.Special9:
                return YTSParams.GetItemName(ItemUseType.ScoutTicketSpecial9).item_use_name;
            case GachaTicketType.Special10:
                return YTSParams.GetItemName(ItemUseType.ScoutTicketSpecial10).item_use_name;
            case GachaTicketType.Special11:
                return YTSParams.GetItemName(ItemUseType.ScoutTicketSpecial11).item_use_name;
            default:
                return string.Empty;
            }
        }

        public static string GetSpriteName(this GachaTicketType type)
        {
            switch (type)
            {
            case GachaTicketType.Platinum:
                return "Icon_Ticket_P_mini";
            case GachaTicketType.Gold:
                return "Icon_Ticket_G_mini";
            case GachaTicketType.Special1:
                return "Icon_Ticket_Lime_mini";
            case GachaTicketType.Special2:
                return "Icon_Ticket_Orange_mini";
            case GachaTicketType.Special3:
                return "Icon_Ticket_Purple_mini";
            case GachaTicketType.Special4:
                return "Icon_Ticket_Black_mini";
            case GachaTicketType.Special5:
                return "Icon_Ticket_Blue_mini";
            case GachaTicketType.Special6:
                return "Icon_Ticket_Red_mini";
            case GachaTicketType.Special7:
                return "icon0x20000108"; // 白色
            case GachaTicketType.Special8:
                return "icon0x20000109"; // 銀色
            case GachaTicketType.Special9:
                return "icon0x2000010A"; // 青色
            case GachaTicketType.Special10:
                return "icon0x2000010B"; // 黄緑色
            case GachaTicketType.Special11:
                return "icon0x2000010C"; // 黄色
            default:
                return string.Empty;
            }
        }

        public static string GetSpriteName(this GachaPointType type)
        {
            switch (type)
            {
            case GachaPointType.YC:
            case GachaPointType.SP:
            case GachaPointType.EP:
                // The name is built from the enum member name, e.g. YC gives Item_YC_mini, so
                // renaming these members changes which sprite is looked up.
                return "Item_" + type.ToString() + "_mini";
            default:
                return string.Empty;
            }
        }
    }
}
