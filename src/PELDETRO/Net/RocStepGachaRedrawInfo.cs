/*
 * Represents one drawn player in a redraw result and lets it be shown as a card through IRocCard.
 * Parse reads six integers; every other value comes either from a constant or from the player
 * record that PlayerData looks up by PlayersTemplateId on first use. Values, ReactionSpeeds,
 * Skills and the two explosion arrays are each built once and kept in the private fields, so later
 * reads return the same arrays and a later Parse does not rebuild them.
 */
namespace PELDETRO.Net
{
	public class RocStepGachaRedrawInfo : IMsgPack, IRocCard
	{
		private Tm_players_list m_playerData;
		private int[] m_values;
		private int[] m_reactionSpeeds;
		private RocSkill[] m_rocSkills;
		private int[] m_abilityExplosionValues;
		private int[] m_abilityExplosionReactionSpeeds;

		public int ClassCode { get; protected set; }
		public int DrawPlayersIndex { get; protected set; }
		public int State { get; protected set; }
		public ulong PlayersTemplateId { get; protected set; }
		public int IsRareFlag { get; protected set; }
		public int SpecialEffectId { get; protected set; }

		public void Parse(object[] obj)
		{
			if (obj == null)
				throw new System.ArgumentNullException();

			ClassCode = System.Convert.ToInt32(obj[0]);
			DrawPlayersIndex = System.Convert.ToInt32(obj[1]);
			State = System.Convert.ToInt32(obj[2]);
			PlayersTemplateId = System.Convert.ToUInt64(obj[3]);
			IsRareFlag = System.Convert.ToInt32(obj[4]);
			SpecialEffectId = System.Convert.ToInt32(obj[5]);
		}

		/// <summary>
		/// IsHold is true only when State equals 2.
		/// </summary>
		public bool IsHold { get { return State == 2; } }

		private Tm_players_list PlayerData
		{
			// The ?? assignment caches the record; if the lookup returns null, nothing is cached
			// and the lookup runs again on the next access.
			get { return m_playerData ?? (m_playerData = YTSParams.GetPlayerData(PlayersTemplateId)); }
		}

		public ulong CardId { get { return PlayersTemplateId; } }
		/// <summary>
		/// Apart from CardId, MaxLevel, Cooperation and NumBattingOrder, these card properties
		/// return fixed numbers, such as Level 1 and NextExp 100, rather than parsed data.
		/// </summary>
		public int PositionId { get { return 0; } }
		public ulong CreatedDatetime { get { return 0; } }
		public int CardIndex { get { return 0; } }
		public int IsLeader { get { return 0; } }
		public int IsLocked { get { return 0; } }
		public int IsProtected { get { return 0; } }
		public int IsPut { get { return 0; } }
		public int Level { get { return 1; } }
		public int MaxLevel { get { return PlayerData.lv_max; } }
		public int NowExp { get { return 0; } }
		public int NextExp { get { return 100; } }
		public int Condition { get { return 0; } }
		public int SkillReleaseCount { get { return 0; } }
		public int AbilityExplosionCount { get { return 0; } }
		public int Cooperation { get { return PlayerData.cooperation; } }
		public int NumBattingOrder { get { return PlayerData.proper; } }

		public int[] Values
		{
			get
			{
				if (m_values != null)
					return m_values;

				var data = PlayerData;
				// With main_position 0 the record's values are copied directly, fifteen of them
				// with several indexes skipped; every other position gets a six-element summary
				// instead.
				if (data.main_position == 0)
				{
					m_values = new int[] {
						data.value_00, data.value_01, data.value_02, data.value_04, data.value_06,
						data.value_08, data.value_10, data.value_12, data.value_14, data.value_16,
						data.value_18, data.value_20, data.value_22, data.value_23, data.value_24
					};
					return m_values;
				}

				// Positions 1 to 6 average value_07 with a field chosen by position, and position
				// 1 averages three fields; any other position leaves defense at 0. Integer
				// division truncates: for position 2 with value_07 = 60 and value_09 = 71, defense
				// is 131 / 2 = 65.
				int defense = 0;
				switch (data.main_position)
				{
					case 1:
						defense = (data.value_07 + data.value_08 + data.value_14) / 3;
						break;
					case 2:
						defense = (data.value_07 + data.value_09) / 2;
						break;
					case 3:
						defense = (data.value_07 + data.value_10) / 2;
						break;
					case 4:
						defense = (data.value_07 + data.value_11) / 2;
						break;
					case 5:
						defense = (data.value_07 + data.value_12) / 2;
						break;
					case 6:
						defense = (data.value_07 + data.value_13) / 2;
						break;
				}

				// Each pair is averaged with truncation, so value_00 = 50 and value_01 = 55 give
				// 52.
				m_values = new int[] {
					(data.value_00 + data.value_01) / 2,
					data.value_02,
					(data.value_03 + data.value_04) / 2,
					(data.value_05 + data.value_06) / 2,
					defense,
					data.value_24
				};
				return m_values;
			}
		}

		public int[] ReactionSpeeds
		{
			get
			{
				if (m_reactionSpeeds == null)
				{
					m_reactionSpeeds = new int[] {
						PlayerData.value_08, PlayerData.value_09, PlayerData.value_10,
						PlayerData.value_11, PlayerData.value_12, PlayerData.value_13
					};
				}
				return m_reactionSpeeds;
			}
		}

		public RocSkill[] Skills
		{
			// Skills is an empty array and the two explosion arrays hold six zeros; each is
			// allocated once, on first read.
			get { return m_rocSkills ?? (m_rocSkills = new RocSkill[0]); }
		}

		public int[] AbilityExplosionValues
		{
			get { return m_abilityExplosionValues ?? (m_abilityExplosionValues = new int[6]); }
		}

		public int[] AbilityExplosionReactionSpeeds
		{
			get { return m_abilityExplosionReactionSpeeds ?? (m_abilityExplosionReactionSpeeds = new int[6]); }
		}

		public void UpdateFromTutorialTeamEdit(int _PositionId, int _NumBattingOrder, int _IsLocked)
		{
		}
	}
}
