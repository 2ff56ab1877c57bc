/*
 * Wraps one player-owned card record (IRocCard) and adds skill and burst bonuses on top of the
 * record's raw ability values to give effective abilities, ranks, total power and cost
 * performance. Position, batting order and position lock are copied from the record into local
 * properties by InitFromRO. They are then edited locally, checked against the record through
 * IsChanged, and either discarded by RevertEdit or written back by UpdateFromTutorialTeamEdit.
 * When the record is a RocCard, per-deck arrays indexed by set source index give the placement in
 * every deck; other record types fall back to the current local values. Many edits and record
 * updates raise DidChangeEvent so listeners can refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDETRO.Net;
using PELDETRO.Burst;
using PELDETRO.OwnerVersus;

namespace PELDETRO
{
	/// <summary>
	/// The base class is built from the record's card id and supplies the template data used here
	/// (m_param, the template level cap base.LevelMax, Cost, Proper, MainPosition, card type); this
	/// class overrides LevelMax with the record's own cap.
	/// </summary>
	public class OwnPlayerCard : PlayerCard
	{
		public const int BATTING_ORDER_NONE = 0;

		/// <summary>
		/// Set once in the constructor and read by nearly every member; features that need per-deck
		/// arrays or record updates test or cast it to RocCard.
		/// </summary>
		private IRocCard m_ro;

		/// <summary>
		/// Same length as the record's Values; filled only by CalcLimitUpAbility from the
		/// constructor, so later UpdateFrom calls do not refresh it.
		/// </summary>
		private int[] m_limitUpAbilityValues;

		/// <summary>
		/// Raised with this card as the argument; ChangePosition and ChangeBattingOrder notify only
		/// for this card, never for the other card swapped with it.
		/// </summary>
		public event System.Action<OwnPlayerCard> DidChangeEvent;

		/// <summary>選手管理のインデックス</summary>
		public int Index { get { return m_ro.CardIndex; } }

		/// <summary>カード生成日時</summary>
		public ulong CreatedTime { get { return m_ro.CreatedDatetime; } }

		/// <summary>カードセット元のインデックス</summary>
		public int SetSourceIndex
		{
			// Records that are not RocCard report 0 and silently ignore assignments.
			get { return (m_ro is RocCard) ? (m_ro as RocCard).SetSourceIndex : 0; }
			set 
			{
				if (m_ro is RocCard)
				{
					RocCard card = (m_ro as RocCard);
					if (card.SetSourceIndex != value)
					{
						card.SetSourceIndex = value;
						// Re-reads position, batting order and lock from the record after the
						// switch, dropping pending local edits; unlike RevertEdit it raises no
						// DidChangeEvent.
						InitFromRO();
					}
				}
			}
		}
		
		/// <summary>選手レベル</summary>
		public int Level { get { return m_ro.Level; } }
		
		/// <summary>進化時のレベル上限</summary>
		public override int LevelMax { get { return m_ro.MaxLevel; } }
		
		/// <summary>選手レベルが上限か</summary>
		public bool IsLevelMax { get { return Level == LevelMax; } }
		
		/// <summary>選手進化状態か</summary>
		public bool IsLevelEvo { get { return LevelMax > base.LevelMax; } }
		
		/// <summary>選手進化後のレベル上限か</summary>
		public bool IsLevelEvoMax { get { return LevelMax == LevelMaxEvo; } }

		/// <summary>限界突破の回数</summary>
		public int LimitUpCount { get { return LevelMax - m_param.lv_max; } }

		/// <summary>限界突破の残り回数</summary>
		public int RestLimitUpCount { get { return LevelMaxEvo - LevelMax; } }
		
		/// <summary>選手レベルが進化前上限に達しているか</summary>
		public bool IsLevelBaseMax { get { return Level >= base.LevelMax; } }
		
		/// <summary>経験値</summary>
		public int Exp { get { return m_ro.NowExp; } }

		/// <summary>経験値の割合</summary>
		public float ExpPercent
		{
			// At the level cap this is pinned to 1; otherwise it is NowExp / NextExp in floating
			// point, e.g. 30 / 120 gives 0.25.
			get { return IsLevelMax ? 1f: (float)m_ro.NowExp / (float)m_ro.NextExp; }
		}

		/// <summary>コンディション</summary>
		public PlayerCondition Condition { get; private set; }

		/// <summary>ポジション</summary>
		public TeamSet.Position Position { get; private set; }

		/// <summary>いずれかのデッキでレギュラーメンバーか</summary>
		public bool IsRegularInAnySetSource
		{
			get
			{
				// For RocCard, true if the stored position id of any deck is a regular position;
				// otherwise the local Position is checked, including unsaved edits.
				if (m_ro is RocCard)
					return (m_ro as RocCard).NewPosisionId.Any((int pos) => ((TeamSet.Position)pos).IsRegular());
				else
					return Position.IsRegular();
			}
		}

		/// <summary>指定したデッキのポジションを取得</summary>
		public TeamSet.Position GetPositionOf(int setSourceIndex)
		{
			// For RocCard this reads the stored value for that deck, not local edits, and indexes
			// without a range check; other records ignore the argument and return the local
			// Position.
			return (m_ro is RocCard) ? (TeamSet.Position)(m_ro as RocCard).NewPosisionId[setSourceIndex] : Position;
		}

		/// <summary>リーダーか</summary>
		public bool IsLeader { get { return m_ro.IsLeader != 0; } }

		/// <summary>保護されているか</summary>
		public bool IsProtected { get { return IsNormalProtected || IsBurstProtected || IsWorkoutProtected; } }

		/// <summary>通常保護か</summary>
		public bool IsNormalProtected { get { return (m_ro.IsProtected & 0x01) != 0x00; } }

		/// <summary>バースト保護か</summary>
		public bool IsBurstProtected { get { return (m_ro.IsProtected & 0x02) != 0x00 && BurstMainScreen.IsEventTerm; } }

		/// <summary>倉庫にいるか</summary>
		public bool IsInWareHouse { get { return m_ro.IsPut != 0; } }

		/// <summary>スキル</summary>
		public PlayerSkill SkillList { get; private set; }

		/// <summary>バースト中か</summary>
		public bool IsBurst { get { return BurstAbility.IsBurst; } }

		/// <summary>バースト能力</summary>
		public PlayerBurst BurstAbility { get; private set; }

		/// <summary>スペシャル効果</summary>
		public SpecialEffect SpecialEffect { get; private set; }

		/// <summary>スペシャル効果が有効か</summary>
		public bool IsEnableSpecialEffect
		{
			// SpecialEffect is null when the record's effect id was 0 at construction; otherwise
			// TemplateValidationHelper decides whether it currently counts.
			get { return SpecialEffect != null && TemplateValidationHelper.IsValid(SpecialEffect); }
		}

		/// <summary>今週の強化合宿キャラクターか</summary>
		public bool IsWorkoutProtected
		{
			get
			{
				// Recomputed on every read with no caching: it requires a US growth card during an
				// active owner-versus event, and each lookup below ends the check with false when
				// it returns null.
				if (!IsUSGrowth || !OwnerVersusScreen.IsEventTerm)
					return false;

				Tm_owner_vs_control_list owner_vs_control = YTSParams.GetNowEventOwnerVsControl();
				if (owner_vs_control == null)
					return false;

				Tm_training_players_management_list[] trainings = YTSParams.GetTrainingPlayersManagementInfoList(owner_vs_control.owner_vs_id);
				if (trainings == null)
					return false;

				foreach (Tm_training_players_management_list training in trainings)
				{
					// True when any training entry for the current event names this card's
					// template ID.
					if (training.players_template_id_us == ID)
						return true;
				}
				return false;
			}
		}

		/// <summary>現在のデッキでポジションロックしているか</summary>
		public bool IsPosLock { get; private set; }

		/// <summary>いずれかのデッキでポジションロックしているか</summary>
		public bool IsPosLockInAnySetSource
		{
			get
			{
				// For RocCard, any nonzero lock flag across all decks counts; otherwise the local
				// lock state is used.
				if (m_ro is RocCard)
					return (m_ro as RocCard).NewIsLocked.Any((int i) => i != 0);
				else
					return IsPosLock;
			}
		}

		/// <summary>指定したデッキでポジションロックしているか</summary>
		public bool IsPosLockOf(int setSourceIndex)
		{
			// Same rules as GetPositionOf: stored per-deck flag for RocCard, local IsPosLock
			// otherwise.
			return (m_ro is RocCard) ? (m_ro as RocCard).NewIsLocked[setSourceIndex] != 0 : IsPosLock;
		}

		/// <summary>現在のデッキでの打順</summary>
		public int BattingOrder { get; private set; }

		/// <summary>指定したデッキでの打順を取得</summary>
		public int BattingOrderOf(int setSourceIndex)
		{
			// Same rules as GetPositionOf: stored per-deck order for RocCard, local BattingOrder
			// otherwise.
			return (m_ro is RocCard) ? (m_ro as RocCard).NewNumBattingOrder[setSourceIndex] : BattingOrder;
		}

		/// <summary>打順があるか</summary>
		public bool IsHaveBattingOrder { get { return Position.IsStartingFielder(); } }

		/// <summary>いずれかのデッキで打順があるか</summary>
		public bool IsHaveBattingOrderInAnySetSource
		{
			get
			{
				// True if any deck places this card at a starting fielder position, which is what
				// gives a batting order.
				if (m_ro is RocCard)
					return (m_ro as RocCard).NewPosisionId.Any((int pos) => ((TeamSet.Position)pos).IsStartingFielder());
				else
					return Position.IsStartingFielder();
			}
		}

		/// <summary>ペナント性適正</summary>
		public PlayerPennantRecord PennantRecord { get; private set; }

		/// <summary>組み合わせ</summary>
		public int Combination { get { return m_ro.Cooperation + SkillList.GetSkillAbility(SkillAbility.Combination); } }

		/// <summary>総合能力</summary>
		public int TotalPower
		{
			get
			{
				// Each term comes from GetAbility, so skill and burst bonuses are included; six
				// values of 250 give 1500.
				if (IsTypeFielder)
				{
					int MENTAL = GetAbility(PlayerAbility.Mental);
					int BAT_MIT = GetAbility(PlayerAbility.FielderBatSkill);
					int BAT_PWR = GetAbility(PlayerAbility.FielderBatPower);
					int RUN = GetAbility(PlayerAbility.FielderRun);
					int THROW = GetAbility(PlayerAbility.FielderThrow);
					int DEF = GetAbility(PlayerAbility.FielderDefence);

					return MENTAL + BAT_PWR + BAT_MIT + RUN + THROW + DEF;
				}
				else
				{
					// Pitchers share the mental and three batting terms with fielders, but control
					// and their best breaking ball replace throw and defence.
					int MENTAL = GetAbility(PlayerAbility.Mental);
					int BAT_MIT = GetAbility(PlayerAbility.FielderBatSkill);
					int BAT_PWR = GetAbility(PlayerAbility.FielderBatPower);
					int RUN = GetAbility(PlayerAbility.FielderRun);
					int PIT_CTRL = GetAbility(PlayerAbility.PitcherControl);
					int PIT_BALL = GetAbility(PlayerAbility.PitcherBall_Max);

					return MENTAL + BAT_MIT + BAT_PWR + RUN + PIT_CTRL + PIT_BALL;
				}
			}
		}

		/// <summary>コスパ</summary>
		public float CostPerformance
		{
			get
			{
				// Cards with cost 3 or more are measured against 1500 and divided by cost minus 2:
				// TotalPower 1800 at cost 5 gives 300 / 3 = 100.
				if (Cost >= 3)
				{
					return (float)Math.Max(TotalPower - 1500, 1) / (float)(Cost - 2);
				}
				else
				{
					// Cheaper cards are measured against 1300 and not divided: TotalPower 1450
					// gives 150; the Max with 1 keeps the result at least 1 for weak cards.
					return (float)Math.Max(TotalPower - 1300, 1) / 1f;
				}
			}
		}

		/// <summary>特殊進化先が存在するか</summary>
		public bool IsExistSpecialEvo
		{
			// An AfterEvolutionID of 0 means the template has no special evolution target.
			get { return AfterEvolutionID != 0UL; }
		}

		/// <summary>特殊進化条件を満たしているか</summary>
		public bool CanSpecialEvo
		{
			get
			{
				if (!IsExistSpecialEvo)
					return false;
					
				// Only checked when a target exists; the level condition itself is judged by
				// CardMixHelper.
				return CardMixHelper.IsPassedSpecialLvTerm(this);
			}
		}

		/// <summary>能力を取得</summary>
		public int GetAbility(PlayerAbility a)
		{
			// Mental is a type-independent ability stored in the FielderMental or PitcherMental
			// slot depending on card type; PitcherBall_Max is derived; every other ability indexes
			// Values directly by its enum value.
			if (a == PlayerAbility.Mental)
			{
				int value = IsTypeFielder ? m_ro.Values[(int)PlayerAbility.FielderMental] : m_ro.Values[(int)PlayerAbility.PitcherMental];

				// Bonuses are looked up with the requested ability (Mental), not with the slot the
				// raw value came from.
				int skillValue = SkillList.GetSkillAbility(IsTypePitcher, a);
				int burstValue = BurstAbility.GetBurstAbility(IsTypePitcher, a);

				return (value + skillValue + burstValue);
			}
			else if (a == PlayerAbility.PitcherBall_Max)
			{
				return GetAbilityBallMax();
			}
			else
			{
				int value = m_ro.Values[(int)a];
				int skillValue = SkillList.GetSkillAbility(IsTypePitcher, a);
				int burstValue = BurstAbility.GetBurstAbility(IsTypePitcher, a);

				return (value + skillValue + burstValue);
			}
		}

		/// <summary>最大変化球レベルを返す</summary>
		private int GetAbilityBallMax()
		{
			// Starts at -1 and keeps the largest of the ten breaking-ball values read through
			// GetAbility, so bonuses count; the loop needs PitcherBall_1 to PitcherBall_10 to be
			// consecutive enum values.
			int balls = -1;

			for (int i = 0; i < 10; ++i)
			{
				balls = Math.Max(balls, GetAbility((PlayerAbility)((int)PlayerAbility.PitcherBall_1 + i)));
			}

			return balls;
		}

		/// <summary>特性・スキル適応前の能力値を取得</summary>
		public int GetSimpleAbility(PlayerAbility a)
		{
			// Uses the same Mental and PitcherBall_Max mapping as GetAbility, but with the raw
			// record values only.
			if (a == PlayerAbility.Mental)
			{
				return IsTypeFielder ? m_ro.Values[(int)PlayerAbility.FielderMental] : m_ro.Values[(int)PlayerAbility.PitcherMental];
			}
			else if (a == PlayerAbility.PitcherBall_Max)
			{
				return GetSimpleAbilityBallMax();
			}
			else
			{
				return m_ro.Values[(int)a];
			}
		}

		/// <summary>特性・スキル適応前の最大変化球レベルを返す</summary>
		private int GetSimpleAbilityBallMax()
		{
			// Same maximum over ten consecutive breaking-ball slots as GetAbilityBallMax, without
			// bonuses.
			int balls = -1;

			for (int i = 0; i < 10; ++i)
			{
				balls = Math.Max(balls, GetSimpleAbility((PlayerAbility)((int)PlayerAbility.PitcherBall_1 + i)));
			}

			return balls;
		}

		/// <summary>ランクを取得</summary>
		public PlayerAbilityRank GetAbilityRank(PlayerAbility a)
		{
			// Ranks the bonus-inclusive value, not the raw record value.
			return GetAbilityRank(GetAbility(a));
		}

		/// <summary>ランクを取得</summary>
		public static PlayerAbilityRank GetAbilityRank(int value)
		{
			Tm_rank_table_players_common_list[] tables = YTSApp.SharedInstance.ParamManager.GetParam<Tm_rank_table_players_common>().items;
			// Rows are checked in stored order and the first row whose maximum_value exceeds the
			// value wins: with maximums 100 then 200, a value of 150 takes the second row's rank.
			for (int i = 0; i < tables.Length; ++i)
			{
				if (value < tables[i].maximum_value)
					return (PlayerAbilityRank)tables[i].rank_table_id;
			}

			// A value at or above every row's maximum is ranked S9.
			return PlayerAbilityRank.S9;
		}

		/// <summary>キレのランクを取得</summary>
		public int GetReactionVelocity(CardMainPosition pos)
		{
			// Undefined returns 0 without reading the array.
			if (pos == CardMainPosition.Undefined)
			{
				return 0;
			}

			// Each other position reads slot (int)pos - 1, so the position with enum value 1 reads
			// slot 0.
			return m_ro.ReactionSpeeds[(int)pos - 1];
		}

		/// <summary>キレのランクを取得</summary>
		public PlayerAbilityRank GetReactionVelocityRank(CardMainPosition pos)
		{
			return GetAbilityRank(GetReactionVelocity(pos));
		}

		/// <summary>限界突破上昇値を取得</summary>
		public int GetLimitUpAbility(PlayerAbility a)
		{
			// Uses the same Mental and PitcherBall_Max mapping as GetAbility, reading the
			// limit-break gains instead of record values.
			if (a == PlayerAbility.Mental)
			{
				return IsTypeFielder ? m_limitUpAbilityValues[(int)PlayerAbility.FielderMental] : m_limitUpAbilityValues[(int)PlayerAbility.PitcherMental];
			}
			else if (a == PlayerAbility.PitcherBall_Max)
			{
				return GetLimitUpAbilityBallMax();
			}
			else
			{
				return m_limitUpAbilityValues[(int)a];
			}
		}

		/// <summary>最大変化球レベル上昇値を返す</summary>
		private int GetLimitUpAbilityBallMax()
		{
			// Takes the largest gain over the ten breaking-ball slots, starting from -1.
			int balls = -1;

			for (int i = 0; i < 10; ++i)
			{
				balls = Math.Max(balls, GetLimitUpAbility((PlayerAbility)((int)PlayerAbility.PitcherBall_1 + i)));
			}

			return balls;
		}

		/// <summary>限界突破の能力上昇値を計算</summary>
		private void CalcLimitUpAbility()
		{
			// Every slot starts at 0, so abilities not assigned below report no gain.
			m_limitUpAbilityValues = new int[m_ro.Values.Length];
			for (int i = 0; i < m_limitUpAbilityValues.Length; ++i)
			{
				m_limitUpAbilityValues[i] = 0;
			}

			// No gains exist until the level passes the template cap: with a cap of 50, a level-50
			// card keeps all zeros.
			if (Level <= base.LevelMax)
				return;

			if (IsTypePitcher)
			{
				// Each pitcher gain is the record value minus that ability's template maximum,
				// e.g. stamina 320 against value_00_max 300 gives 20; the breaking balls use the
				// even template fields value_04 to value_22.
				m_limitUpAbilityValues[(int)PlayerAbility.PitcherStamina] = m_ro.Values[(int)PlayerAbility.PitcherStamina] - m_param.value_00_max;
				m_limitUpAbilityValues[(int)PlayerAbility.PitcherSpeed] = m_ro.Values[(int)PlayerAbility.PitcherSpeed] - m_param.value_01_max;
				m_limitUpAbilityValues[(int)PlayerAbility.PitcherPower] = m_ro.Values[(int)PlayerAbility.PitcherPower] - m_param.value_02_max;
				m_limitUpAbilityValues[(int)PlayerAbility.PitcherBall_1] = m_ro.Values[(int)PlayerAbility.PitcherBall_1] - m_param.value_04_max;
				m_limitUpAbilityValues[(int)PlayerAbility.PitcherBall_2] = m_ro.Values[(int)PlayerAbility.PitcherBall_2] - m_param.value_06_max;
				m_limitUpAbilityValues[(int)PlayerAbility.PitcherBall_3] = m_ro.Values[(int)PlayerAbility.PitcherBall_3] - m_param.value_08_max;
				m_limitUpAbilityValues[(int)PlayerAbility.PitcherBall_4] = m_ro.Values[(int)PlayerAbility.PitcherBall_4] - m_param.value_10_max;
				m_limitUpAbilityValues[(int)PlayerAbility.PitcherBall_5] = m_ro.Values[(int)PlayerAbility.PitcherBall_5] - m_param.value_12_max;
				m_limitUpAbilityValues[(int)PlayerAbility.PitcherBall_6] = m_ro.Values[(int)PlayerAbility.PitcherBall_6] - m_param.value_14_max;
				m_limitUpAbilityValues[(int)PlayerAbility.PitcherBall_7] = m_ro.Values[(int)PlayerAbility.PitcherBall_7] - m_param.value_16_max;
				m_limitUpAbilityValues[(int)PlayerAbility.PitcherBall_8] = m_ro.Values[(int)PlayerAbility.PitcherBall_8] - m_param.value_18_max;
				m_limitUpAbilityValues[(int)PlayerAbility.PitcherBall_9] = m_ro.Values[(int)PlayerAbility.PitcherBall_9] - m_param.value_20_max;
				m_limitUpAbilityValues[(int)PlayerAbility.PitcherBall_10] = m_ro.Values[(int)PlayerAbility.PitcherBall_10] - m_param.value_22_max;
				m_limitUpAbilityValues[(int)PlayerAbility.PitcherControl] = m_ro.Values[(int)PlayerAbility.PitcherControl] - m_param.value_23_max;
				m_limitUpAbilityValues[(int)PlayerAbility.PitcherMental] = m_ro.Values[(int)PlayerAbility.PitcherMental] - m_param.value_24_max;
			}
			else
			{
				// Some fielder baselines average two template maxima with integer division: 301
				// and 300 give 300.
				int avgvalue = (m_param.value_00_max + m_param.value_01_max) / 2;
				m_limitUpAbilityValues[(int)PlayerAbility.FielderBatSkill] = m_ro.Values[(int)PlayerAbility.FielderBatSkill] - avgvalue;

				m_limitUpAbilityValues[(int)PlayerAbility.FielderBatPower] = m_ro.Values[(int)PlayerAbility.FielderBatPower] - m_param.value_02_max;

				avgvalue = (m_param.value_03_max + m_param.value_04_max) / 2;
				m_limitUpAbilityValues[(int)PlayerAbility.FielderRun] = m_ro.Values[(int)PlayerAbility.FielderRun] - avgvalue;

				avgvalue = (m_param.value_05_max + m_param.value_06_max) / 2;
				m_limitUpAbilityValues[(int)PlayerAbility.FielderDefence] = m_ro.Values[(int)PlayerAbility.FielderDefence] - avgvalue;

				// The throw baseline averages value_07_max with a field chosen by main position,
				// and for catchers with two extra fields; any other main position keeps the
				// defence average computed just above.
				switch (this.MainPosition)
				{
					case CardMainPosition.Catcher:
						avgvalue = (m_param.value_07_max + m_param.value_08_max + m_param.value_14_max) / 3;
						break;
					case CardMainPosition.FirstBase:
						avgvalue = (m_param.value_07_max + m_param.value_09_max) / 2;
						break;
					case CardMainPosition.SecondBase:
						avgvalue = (m_param.value_07_max + m_param.value_10_max) / 2;
						break;
					case CardMainPosition.ThirdBase:
						avgvalue = (m_param.value_07_max + m_param.value_11_max) / 2;
						break;
					case CardMainPosition.Shortstop:
						avgvalue = (m_param.value_07_max + m_param.value_12_max) / 2;
						break;
					case CardMainPosition.OutFielder:
						avgvalue = (m_param.value_07_max + m_param.value_13_max) / 2;
						break;
					default:
						break;
				}

				m_limitUpAbilityValues[(int)PlayerAbility.FielderThrow] = m_ro.Values[(int)PlayerAbility.FielderThrow] - avgvalue;

				// Mental uses the same template field for fielders and pitchers.
				m_limitUpAbilityValues[(int)PlayerAbility.FielderMental] = m_ro.Values[(int)PlayerAbility.FielderMental] - m_param.value_24_max;
			}
		}

		/// <summary>未反映の編集があるか</summary>
		public bool IsChanged
		{
			get
			{
				// Compares the local edit state with the record's current-deck fields; a change to
				// any of position, batting order or lock counts.
				return ((int)Position != m_ro.PositionId
					 || BattingOrder != m_ro.NumBattingOrder
					|| IsPosLock != (m_ro.IsLocked != 0));
			}
		}

		/// <summary>指定したデッキとの変更の有無を判定</summary>
		public bool IsEqualOf(int srcSetSourceIndex, int destSetSourceIndex)
		{
			// Compares stored per-deck placement in two decks; for records that are not RocCard
			// both sides return the same local values, so the result is true.
			return GetPositionOf(srcSetSourceIndex) == GetPositionOf(destSetSourceIndex)
					&& BattingOrderOf(srcSetSourceIndex) == BattingOrderOf(destSetSourceIndex)
					&& IsPosLockOf(srcSetSourceIndex) == IsPosLockOf(destSetSourceIndex);
		}

		/// <summary>編集を破棄</summary>
		public void RevertEdit(bool bSendEvent = true)
		{
			// Drops local edits by reloading from the record, then notifies unless bSendEvent is
			// false.
			InitFromRO();
			if (bSendEvent && DidChangeEvent != null)
				DidChangeEvent(this);
		}

		private void InitFromRO()
		{
			// With no record there is nothing to load, and the local properties keep their current
			// values.
			if (m_ro == null)
				return;

			Position = (TeamSet.Position)m_ro.PositionId;
			BattingOrder = m_ro.NumBattingOrder;
			IsPosLock = (m_ro.IsLocked != 0);
		}

		/// <summary>
		/// Forwards to the interface constructor so both paths share the same setup.
		/// </summary>
		public OwnPlayerCard(RocCard ro) : this ((IRocCard)ro) {}

		public OwnPlayerCard(IRocCard ro) : base(ro.CardId)
		{
			m_ro = ro;
			Condition = (PlayerCondition)m_ro.Condition;
			// The skill and burst objects are built once from the record; GetAbility and
			// Combination depend on them.
			SkillList = new PlayerSkill(m_ro);
			PennantRecord = new PlayerPennantRecord();
			BurstAbility = new PlayerBurst(m_ro);
			// SpecialEffect stays null when the id is 0, which IsEnableSpecialEffect checks.
			if (m_ro.SpecialEffectId != 0)
				SpecialEffect = new SpecialEffect(m_ro.SpecialEffectId);
			// No handler can be attached yet inside the constructor, so this call only loads the
			// edit state from the record.
			RevertEdit(true);
			// Runs after the base constructor so that the template values, level and card type are
			// available.
			CalcLimitUpAbility();
		}

		/// <summary>打順適性表</summary>
		public static readonly PlayerAbilityRank[][] BattingOrderPorperTbl = new PlayerAbilityRank[][]
		{
			new PlayerAbilityRank[] { PlayerAbilityRank.A, PlayerAbilityRank.B, PlayerAbilityRank.C },

			new PlayerAbilityRank[] { PlayerAbilityRank.A, PlayerAbilityRank.C, PlayerAbilityRank.B },

			new PlayerAbilityRank[] { PlayerAbilityRank.B, PlayerAbilityRank.A, PlayerAbilityRank.C },

			new PlayerAbilityRank[] { PlayerAbilityRank.C, PlayerAbilityRank.A, PlayerAbilityRank.B },

			new PlayerAbilityRank[] { PlayerAbilityRank.B, PlayerAbilityRank.C, PlayerAbilityRank.A },

			new PlayerAbilityRank[] { PlayerAbilityRank.C, PlayerAbilityRank.B, PlayerAbilityRank.A },

			new PlayerAbilityRank[] { PlayerAbilityRank.B, PlayerAbilityRank.B, PlayerAbilityRank.B },
		};

		/// <summary>打順適性のランクを取得</summary>
		public PlayerAbilityRank[] GetBattingOrderProperRank()
		{
			// Indexes the seven-row table by the inherited Proper, so Proper must be 0 to 6; each
			// row holds three ranks.
			return BattingOrderPorperTbl[Proper];
		}

		/// <summary>能力名の略称を取得</summary>
		public static string GetAbilityShortStr(PlayerAbility a, bool isPitcher)
		{
			// For ability enum value 3 on a pitcher the key is "PLAYER_ABILITY_P_3S"; the trailing
			// S selects the short name.
			string key = "PLAYER_ABILITY_" + (isPitcher ? "P" : "F") + "_" + (int)a + "S";
			return Localization.instance[key];
		}

		/// <summary>能力名を取得</summary>
		public static string GetAbilityStr(PlayerAbility a, bool isPitcher)
		{
			// Same key as GetAbilityShortStr without the trailing S, e.g. "PLAYER_ABILITY_F_3".
			string key = "PLAYER_ABILITY_" + (isPitcher ? "P" : "F") + "_" + (int)a;
			return Localization.instance[key];
		}

		/// <summary>総合ランクのランク名を取得</summary>
		public string GetTotalPowerSpriteName()
		{
			// Total power is ranked against the organization rank table, not the per-ability
			// player table used by GetAbilityRank.
			return GetRank(TotalPower).ToSpriteName();
		}

		/// <summary>ランクを取得</summary>
		private static PlayerAbilityRank GetRank(int value)
		{
			Tm_rank_table_organization_common_list[] tables = YTSApp.SharedInstance.ParamManager.GetParam<Tm_rank_table_organization_common>().items;
			// First row whose maximum_value exceeds the value wins; values above every row give
			// S9, the same scan as GetAbilityRank(int).
			for (int i = 0; i < tables.Length; ++i)
			{
				if (value < tables[i].maximum_value)
					return (PlayerAbilityRank)tables[i].rank_table_id;
			}

			return PlayerAbilityRank.S9;
		}

		/// <summary>コンディションのスプライト名を取得</summary>
		public string GetConditionSpriteName()
		{
			int condition_id = (int)Condition;
			// An enabled special effect replaces the condition id with 6 for the sprite lookup
			// only; Condition itself is unchanged.
			if (IsEnableSpecialEffect)
				condition_id = 6;
			return GetConditionSpriteName(condition_id);
		}

		public static string GetConditionSpriteName(int conditionId)
		{
			// Condition id 2 gives "cmn_Condition_2".
			return "cmn_Condition_" + conditionId;
		}

		/// <summary>カード売却額</summary>
		public int SellPrice
		{
			// Computed by CardSellHelper on every read.
			get { return CardSellHelper.GetPriceSellCard(this); }
		}

		/// <summary>ポジション変更</summary>
		public void ChangePosition(OwnPlayerCard other)
		{
			TeamSet.Position temp = other.Position;
			other.Position = this.Position;
			this.Position = temp;

			// If either card is not a starting fielder after the swap, batting orders are swapped
			// too, and ChangeBattingOrder raises the event; otherwise it is raised here. For
			// example, a starter swapped with a reserve hands over its batting order.
			if (!(IsHaveBattingOrder && other.IsHaveBattingOrder))
			{
				ChangeBattingOrder(other);
			}
			else if (DidChangeEvent != null)
			{
				DidChangeEvent(this);
			}
		}

		/// <summary>打順変更</summary>
		public void ChangeBattingOrder(OwnPlayerCard other)
		{
			// Swaps only the local values; the records stay unchanged until written back.
			int temp = other.BattingOrder;
			other.BattingOrder = this.BattingOrder;
			this.BattingOrder = temp;

			if (DidChangeEvent != null)
				DidChangeEvent(this);
		}

		/// <summary>
		/// Filled on the first call to GetEnableChangePositions and never reset, so later changes
		/// to the card do not refresh it.
		/// </summary>
		private TeamSet.Position[] m_enableChangePosList;

		/// <summary>ポジション変更可能なポジション一覧を返す</summary>
		public TeamSet.Position[] GetEnableChangePositions()
		{
			if (m_enableChangePosList != null)
				return m_enableChangePosList;

			// Fielders get the main position first, then other field positions that pass
			// IsValidChange, then DH and the four reserve slots in every case.
			if (IsTypeFielder)
			{
				List<TeamSet.Position> list = new List<TeamSet.Position>();

				// メインポジは必ず入れる
				switch (MainPosition)
				{
					case CardMainPosition.Catcher:
						list.Add(TeamSet.Position.Catcher);
						break;
					case CardMainPosition.FirstBase:
						list.Add(TeamSet.Position.FirstBase);
						break;
					case CardMainPosition.SecondBase:
						list.Add(TeamSet.Position.SecondBase);
						break;
					case CardMainPosition.ThirdBase:
						list.Add(TeamSet.Position.ThirdBase);
						break;
					case CardMainPosition.Shortstop:
						list.Add(TeamSet.Position.Shortstop);
						break;
					case CardMainPosition.OutFielder:
						list.Add(TeamSet.Position.CenterFielder);
						list.Add(TeamSet.Position.LeftFielder);
						list.Add(TeamSet.Position.RightFielder);
						break;
					default:
						// An unrecognised main position returns an empty array without caching it,
						// so the next call recomputes.
						return new TeamSet.Position[] {};
				}

				const int sPosMax = (int)TeamSet.Position.RightFielder;
				// Walks Catcher through RightFielder by integer value, so those positions must be
				// contiguous in the enum.
				for (int i = (int)TeamSet.Position.Catcher; i <= sPosMax; ++i)
				{
					TeamSet.Position pos = (TeamSet.Position)i;

					// 既に追加しているならスキップ
					if (list.Contains(pos))
						continue;

					// 守れないポジションは除く
					if (pos.IsValidChange(this))
						list.Add(pos);
				}

				list.Add(TeamSet.Position.DH);

				list.Add(TeamSet.Position.FielderReserve1);
				list.Add(TeamSet.Position.FielderReserve2);
				list.Add(TeamSet.Position.FielderReserve3);
				list.Add(TeamSet.Position.FielderReserve4);

				m_enableChangePosList = list.ToArray();
			}
			else
			{
				// Pitcher positions come from the inherited Proper cast to ProperPitcher.
				m_enableChangePosList = ((ProperPitcher)Proper).ToPosition();
			}

			return m_enableChangePosList;
		}

		/// <summary>いい配置を反映</summary>
		public void ApplyRecommend(RecommendTeamEditPlayer info)
		{
			// Overwrites the local placement without raising DidChangeEvent and leaves the lock
			// unchanged.
			Position = info.Position;
			BattingOrder = info.BattingOrder;
		}

		/// <summary>ポジションロックを変更</summary>
		public void SwitchPosLock()
		{
			// Only the local flag flips; IsChanged then reports the difference from the record.
			IsPosLock = !IsPosLock;

			if (DidChangeEvent != null)
				DidChangeEvent(this);
		}

		public void ClearBurstProtect ()
		{
			// Requires a RocCard record; for other record types the as-cast yields null and the
			// call throws.
			var ro = m_ro as RocCard;
			ro.ClearBurstProtect ();
		}

		/// <summary>指定したROから内容を更新</summary>
		public void UpdateFrom(RocLeaderCard ro)
		{
			(m_ro as RocCard).UpdateFrom(ro);

			// Local placement edits are kept here; only the record is refreshed before listeners
			// are notified.
			if (DidChangeEvent != null)
				DidChangeEvent(this);
		}

		/// <summary>指定したROから内容を更新</summary>
		public void UpdateFrom(RocProtectCard ro)
		{
			(m_ro as RocCard).UpdateFrom(ro);

			// Like the leader update, this keeps local edits and notifies afterwards.
			if (DidChangeEvent != null)
				DidChangeEvent(this);
		}

		/// <summary>指定したROから内容を更新</summary>
		public void UpdateFrom(RocOrderedCard ro)
		{
			(m_ro as RocCard).UpdateFrom(ro);
			// RevertEdit reloads placement from the updated record, discarding local edits, and
			// raises the event.
			RevertEdit(true);
		}

		/// <summary>指定したROから内容を更新</summary>
		public void UpdateFrom(RocTutorialOrderedCard ro)
		{
			(m_ro as RocCard).UpdateFrom(ro);
			// Same as the ordered-card update: reload local placement, then notify.
			RevertEdit(true);
		}

		/// <summary>指定したROから内容を更新</summary>
		public void UpdateFrom(PennantCardList ro)
		{
			// Only the pennant record changes, so no DidChangeEvent is raised.
			PennantRecord.UpdateFrom(ro);
		}

		/// <summary>指定したROから内容を更新</summary>
		public void UpdateFrom(RocWarehouseControl ro)
		{
			(m_ro as RocCard).UpdateFrom(ro);

			// Keeps local edits and notifies after the warehouse state is refreshed.
			if (DidChangeEvent != null)
				DidChangeEvent(this);
		}

		/// <summary>チュートリアルチーム編集の情報から更新</summary>
		public void UpdateFromTutorialTeamEdit()
		{
			// Writes nothing and raises no event when local state already matches the record.
			if (!IsChanged)
				return;
			// The lock is sent as 1 or 0 to match the record's integer field.
			m_ro.UpdateFromTutorialTeamEdit((int)Position, BattingOrder, IsPosLock ? 1 : 0);

			if (DidChangeEvent != null)
				DidChangeEvent(this);
		}
	}

	/// <summary>AbilityRankの拡張</summary>
	public static class AbilityRankExt
	{
		/// <summary>
		/// Holds both the type-independent Mental and the FielderMental slot, in display order.
		/// </summary>
		public static PlayerAbility[] FielderList = new PlayerAbility[]
		{
			PlayerAbility.Mental,

			// 打撃
			PlayerAbility.FielderBatSkill,
			PlayerAbility.FielderBatPower,
			PlayerAbility.FielderRun,

			// 守備
			PlayerAbility.FielderThrow,
			PlayerAbility.FielderDefence,

			// メンタル
			PlayerAbility.FielderMental
		};

		/// <summary>スプライト名を取得</summary>
		public static string ToSpriteName(this PlayerAbilityRank rank)
		{
			// Uses the enum name, so rank A gives "cmn_RankIcon_A".
			return "cmn_RankIcon_" + rank.ToString();
		}
	}
}
