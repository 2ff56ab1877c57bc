/*
 * Wraps one present box entry from the server and turns it into display values: sender, localized
 * title and body, dates, count and special effect. The constructor resolves the template id type
 * once. The item, card, skill and special effect objects are built on first request and cached in
 * the trailing fields. Point items are detected through the cached Item, which is why reading
 * Count may build it.
 */
using System;
using PELDETRO;
using PELDETRO.Net;

	public class PresentItem
	{
	  private RocPresentInfo Info;

		public PresentItem(RocPresentInfo info)
		{
			Info = info;
			// TypeName is fixed here and decides whether IsCategoryPoint looks at the item at all.
			TypeName = ResultObjectHelper.ToTemplateIDType(Info.TemplateId);
		}

		/// <summary>テンプレートID</summary>
        public UInt64 ID { get { return Info.TemplateId; } }

		/// <summary>他画面遷移用にIndexを追加</summary>
		public int Index { get { return Info.Index; } }

		/// <summary>アイテムの種類（アイテム・カードなど）</summary>
		public TemplateIDType TypeName { get; private set; }

		/// <summary>アイテム数</summary>
        public int Count
        {
            get
            {
                // Point presents always count as 1, since their quantity is written into the item
                // name instead.
                if (this.IsCategoryPoint)
                    return 1;

                return Info.Count;
            }
        }

		/// <summary>システムからか</summary>
		public bool IsSenderSystem { get { return Info.SendPlayerId <= 0; } }

		/// <summary>送り主</summary>
        public string SenderName
        {
            get
            {
                // Zero or negative sender ids mark system presents, whose sender text is looked up
                // by MessageId as three-digit uppercase hex, e.g. 26 gives "PRESENT_SENDER_01A".
                if (IsSenderSystem)
                    return Localization.instance[string.Format("PRESENT_SENDER_{0:X3}", Info.MessageId)];

                return Info.PlayerName;
            }
        }

		/// <summary>タイトル文言</summary>
		public string TitleText
		{
            get
            {
                // Server title text wins; a null or empty title falls back to the localized
                // template.
                if (string.IsNullOrEmpty(Info.TitleMsg))
                    return ToReplacedStr(string.Format("PRESENT_TITLE_{0:X3}", Info.MessageId));

                return Info.TitleMsg;
            }
        }

		/// <summary>本文文言</summary>
		public string MessageText
		{
            get
            {
                // The reverse of TitleText: a non-zero MessageId selects the template, and
                // OperationMsg is used only when it is zero.
                if(Info.MessageId != 0)
                  return ToReplacedStr(string.Format("PRESENT_INFO_{0:X3}", Info.MessageId));

                return Info.OperationMsg;
            }
		}

		/// <summary>登録日</summary>
        public string RegistDate
        {
            get { return UnixTimeHelper.UnixTimeToDateString(Info.RegisterDate) + " " + UnixTimeHelper.UnixTimeToTimeString(Info.RegisterDate); }
        }

        /// <summary>登録日（UnixTime）</summary>
        public ulong RegisterDateOfUnixTime { get { return Info.RegisterDate; } }

		/// <summary>削除日</summary>
        public string DeleteDate
        {
            get { return UnixTimeHelper.UnixTimeToDateString(Info.DeleteDate) + " " + UnixTimeHelper.UnixTimeToTimeString(Info.DeleteDate); }
        }

		/// <summary>削除日の有無</summary>
        public bool IsHaveDeleteDate { get { return Info.DeleteDate != 0; } }

		/// <summary>送り主のプレイヤーID</summary>
		public int SendPlayerID { get { return Info.SendPlayerId; } }

		/// <summary>特別演出ID</summary>
		public int SpecialEffectId { get { return Info.SpecialEffectId; } }

		/// <summary>特別演出を持っているか</summary>
		public bool HasValidSpecialEffect
		{
			get
			{
				// 特別演出ID が存在し、特別演出マスターに存在するものなら true
				if (SpecialEffectId == 0)
					return false;

				// The SpecialEffect is built once and reused for later checks.
				if (m_specialEffect == null)
					m_specialEffect = new SpecialEffect(SpecialEffectId);

				return TemplateValidationHelper.IsValid(m_specialEffect);
			}
		}

		/// <summary>アイテム</summary>
		public Item GetItemInfo()
		{
			// Built on first call with the present's count and reused after that; IsCategoryPoint
			// also goes through this method.
			if (m_item == null)
				m_item = new Item((int)Info.TemplateId, Info.Count);

			return m_item;
		}

		public PlayerCard GetCardInfo()
		{
			if (m_card == null)
				m_card = new PlayerCard(Info.TemplateId);

			return m_card;
		}

		public PlayerSkill GetCardSkill()
		{
			if (m_cardSkill == null)
				m_cardSkill = new PlayerSkill(Info.CardSkill, 0);

			return m_cardSkill;
		}

        // %1不定各数値を、指定文言置換
        private string ToReplacedStr(string key)
        {
            // The localized text receives the sender name as {0}, Value00 as {1} and Value01 as
            // {2}.
            string txt = string.Format(Localization.instance[key],SenderName,Info.Value00,Info.Value01);

            return txt;
        }

        // アイテムのカテゴリがポイントかどうか(種別がアイテムかどうか)で分岐
        private bool IsCategoryPoint
        {
            get
            {
                // Only item-type presents are checked, so cards and other types never count as
                // points.
                bool isCategoryItem = (TypeName == TemplateIDType.Item);
                bool isCategoryPoint = false;

                if(isCategoryItem)
                    isCategoryPoint = (GetItemInfo().Category == ItemCategory.Point);

                return isCategoryPoint;
            }
        }

		private Item m_item;

		private PlayerCard m_card;

		private PlayerSkill m_cardSkill;

		private SpecialEffect m_specialEffect;
	}
