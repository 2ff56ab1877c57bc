/*
 * Builds OwnPlayerCard instances for players that exist only as master-data templates, by wrapping
 * a private IRocCard implementation that reads the template row from YTSParams.GetPlayerData. The
 * two Generate overloads differ only in where the template ID comes from, and the lineup overload
 * also carries a special effect ID. The GenerateMode given at construction decides, in every level
 * and stat member, whether the minimum-level columns or the post-evolution maximum columns are
 * used; any other mode yields 0 or null. Stat arrays are built on first read and cached, while
 * ownership, team and progress members return fixed defaults.
 */
using PELDETRO.Net;

namespace PELDETRO
{
	/// <summary>
	/// OwnPlayerCardのインスタンス生成を助ける汎用クラス。
	/// </summary>
	public class OwnPlayerCardFactory
	{
		/// <summary>
		/// マスターデータのテンプレートIDからOwnPlayerCardインスタンスを生成する。
		/// </summary>
		public static OwnPlayerCard Generate(ulong id, GenerateMode mode)
		{
			// The template row is looked up once, inside the DummyPlayer constructor, rather than
			// on each property read.
			return new OwnPlayerCard(new DummyPlayer(id, mode));
		}
		/// <summary>
		/// IGachaLineup(自社ガチャ)の情報からOwnPlayerCardインスタンスを生成する。
		/// </summary>
		public static OwnPlayerCard Generate(IGachaLineup data, GenerateMode mode)
		{
			// Uses the lineup's PlayerTemplateID for the lookup and keeps its SpecialEffectID,
			// which the ulong overload leaves at 0.
			return new OwnPlayerCard(new DummyPlayer(data, mode));
		}

		/// <summary>
		/// サーバ登録されていないプレイヤーデータ用のダミー実装クラス。
		/// <para>テンプレート情報から、レベル最小時または覚醒後最大時の値を返す。</para>
		/// </summary>
		private class DummyPlayer : IRocCard
		{
			/// <summary>
			/// Stays 0 unless the gacha lineup constructor sets it; exposed as SpecialEffectId.
			/// </summary>
			private int m_spEffectID;
			/// <summary>
			/// Selects the column set in Level, MaxLevel and GetStatus; it has no setter, so it
			/// cannot change after construction.
			/// </summary>
			private GenerateMode m_mode;
			/// <summary>
			/// Template row; MinStatus, UpperMaxStatus and Cooperation return null or 0 when it is
			/// null.
			/// </summary>
			private Tm_players_list m_params;

			/// <summary>
			/// Filled on the first successful read of Values; a null result is not stored, so later
			/// reads build the array again.
			/// </summary>
			private int[] m_values;
			/// <summary>
			/// Same caching rule as m_values, used only for fielders.
			/// </summary>
			private int[] m_reactionSpeeds;

			public DummyPlayer(ulong id, GenerateMode mode)
			{
				m_params = YTSParams.GetPlayerData(id);
				m_mode = mode;
			}

			/// <summary>
			/// 自社ガチャ用のコンストラクタ
			/// </summary>
			public DummyPlayer(IGachaLineup data, GenerateMode mode)
			{
				m_params = YTSParams.GetPlayerData(data.PlayerTemplateID);
				m_spEffectID = data.SpecialEffectID;
				m_mode = mode;
			}

			#region IRocCard members

			public ulong CardId { get { return m_params.players_template_id; } }

			public int Cooperation
			{
				get { return m_params != null ? m_params.cooperation : 0; }
			}

			public int[] Values 
			{
				get 
				{
					if (m_values != null)
					{
						return m_values;
					}
					// GetStatus gives null for a mode other than LevelMin or LevelUpperMax, or
					// when the template is missing, and Values then returns null without caching.
					var allStats = GetStatus(); // 全種類のstatsのうち、レベルに該当するものを返す
					if (allStats == null)
					{
						return null;
					}
					int pitch, power, speed, stamina;
					int mental, sense;
					int burning;

					// 投手
					if (m_params.main_position == 0)
					{
						// Pitchers get 15 entries: indices 0 to 2, the even indices 4 to 22, then
						// 23 and 24 last. Odd indices from 3 upward and index 25 are not read
						// here.
						pitch = allStats[0];
						power = allStats[1];
						speed = allStats[2];
						stamina = allStats[23];
						burning = allStats[24];
						return m_values 
							= new[]
								{
									pitch, 
									   power, 
									   speed, 
									   allStats[4],
									   allStats[6],
									   allStats[8],
									   allStats[10],
									   allStats[12],
									   allStats[14],
									   allStats[16],
									   allStats[18],
									   allStats[20],
									   allStats[22],
									   stamina, 
									   burning,
								};
					}


					// 野手
					// 整数化し、小数点以下は切り捨てる
					pitch = (allStats[0] + allStats[1]) / 2;
					// Example for the first entry: indices 0 and 1 holding 50 and 55 give (105)/2
					// = 52; mental and sense average indices 3-4 and 5-6 the same way.
					power = allStats[2];
					mental = (allStats[3] + allStats[4]) / 2;
					sense = (allStats[5] + allStats[6]) / 2;
					// The fifth entry depends on main_position: index 7 averaged with one
					// position-specific index from 9 to 13, or, for position 1, a three-way
					// average; any unlisted position leaves it 0.
					int addVal = 0;
					switch (m_params.main_position) 
					{
						case 2:
							// Example: position 2 with index 7 = 60 and index 9 = 71 gives
							// (60+71)/2 = 65.
							addVal = (allStats[7] + allStats[9]) / 2;
							break;

						case 3:
							addVal = (allStats[7] + allStats[10]) / 2;
							break;

						case 5:
							addVal = (allStats[7] + allStats[12]) / 2;
							break;

						case 4:
							addVal = (allStats[7] + allStats[11]) / 2;
							break;

						case 6:
							addVal = (allStats[7] + allStats[13]) / 2;
							break;

						case 1:
							// Example: 60, 61 and 62 sum to 183, giving 61.
							addVal = (allStats[7] + allStats[8] + allStats[14]) / 3;
							break;

						default :
							break;
					}				
					// Index 24 is the sixth and last fielder entry; indices 15 to 23 and 25 are
					// not read on this path.
					int stamina2 = allStats [24];
					
					return m_values
						= new [] { pitch, power, mental, sense, addVal, stamina2};
				}
			}

			public int Level
			{
				get
				{
					// LevelMin reports level 1; LevelUpperMax reports the evolution cap, so Level
					// equals MaxLevel in that mode.
					switch (m_mode)
					{
						case GenerateMode.LevelMin:
							return 1;
						case GenerateMode.LevelUpperMax:
							return m_params.lv_max_evolution;
						default:
							return 0;
					}
				}
			}

			public int MaxLevel
			{
				get
				{
					// In LevelMin the cap is the pre-evolution lv_max, so the card shows level 1
					// of lv_max.
					switch (m_mode)
					{
						case GenerateMode.LevelMin:
							return m_params.lv_max;
						case GenerateMode.LevelUpperMax:
							return m_params.lv_max_evolution;
						default:
							return 0;
					}
				}
			}

			public int[] ReactionSpeeds
			{
				get
				{
					// The pitcher check runs before the cache, so main_position 0 returns null on
					// every read.
					if (m_params.main_position == 0)
					{
						return null;
					}
					if (m_reactionSpeeds != null)
					{
						return m_reactionSpeeds;
					}
					var stats = GetStatus(); // 全種類のstatsのうち、レベルに該当するものを返す
					if (stats == null)
					{
						return null;
					}
					// Six entries, stat indices 8 to 13 in order; these overlap indices that
					// Values also reads for some fielder positions.
					return m_reactionSpeeds = new [] { stats[ 8], stats[ 9], stats[10], stats[11], stats[12], stats[13] };
				}
			}

			public int SpecialEffectId
			{
				get { return m_spEffectID; }
			}
				
			/// <summary>
			/// 表示するステータスの条件を照合して、配列を返す
			/// </summary>
			private int[] GetStatus()
			{
				// Each call builds a fresh array, which is why Values and ReactionSpeeds keep
				// their own caches.
				switch (m_mode)
				{
					case GenerateMode.LevelMin:
						// 最も下位のステータスを返す
						return MinStatus;
					case GenerateMode.LevelUpperMax:
						// 覚醒後最大のステータスを返す
						return UpperMaxStatus;
					default:
						return null;
				}
			}

			/// <summary>
			/// int[]型のステータス配列を返す
			/// </summary>
			private int[] MinStatus
			{
				get 
				{
					if (m_params == null) 
					{
						return null;
					}
					// Maps value_00 to value_25 onto indices 0 to 25, giving 26 entries; the
					// callers read up to index 24.
					return new [] {
							m_params.value_00       , m_params.value_01       , m_params.value_02  , m_params.value_03 , m_params.value_04, m_params.value_05
						,   m_params.value_06       , m_params.value_07       , m_params.value_08  , m_params.value_09 , m_params.value_10, m_params.value_11
						,   m_params.value_12       , m_params.value_13       , m_params.value_14  , m_params.value_15 , m_params.value_16, m_params.value_17
						,   m_params.value_18       , m_params.value_19       , m_params.value_20  , m_params.value_21 , m_params.value_22, m_params.value_23
						,   m_params.value_24       , m_params.value_25};
				}
			}

			private int[] UpperMaxStatus
			{
				get
				{
					if (m_params == null)
					{
						return null;
					}
					// Same 26-entry layout as MinStatus, taken from the post-evolution columns, so
					// Values indexes both sets alike.
					return new [] {
							m_params.value_00_max_evolution       , m_params.value_01_max_evolution       , m_params.value_02_max_evolution       , m_params.value_03_max_evolution
						,	m_params.value_04_max_evolution       , m_params.value_05_max_evolution       , m_params.value_06_max_evolution       , m_params.value_07_max_evolution
						,	m_params.value_08_max_evolution       , m_params.value_09_max_evolution       , m_params.value_10_max_evolution       , m_params.value_11_max_evolution
						,	m_params.value_12_max_evolution       , m_params.value_13_max_evolution       , m_params.value_14_max_evolution       , m_params.value_15_max_evolution
						,	m_params.value_16_max_evolution       , m_params.value_17_max_evolution       , m_params.value_18_max_evolution       , m_params.value_19_max_evolution       
						,	m_params.value_20_max_evolution       , m_params.value_21_max_evolution       , m_params.value_22_max_evolution       , m_params.value_23_max_evolution       
						,	m_params.value_24_max_evolution       , m_params.value_25_max_evolution};
				}
			}

			/// <summary>
			/// スキル配列。現在は空で返す。
			/// </summary>
			public RocSkill[] Skills
			{
				get 
				{ 
					if (m_rocSkills != null)
					{
						return m_rocSkills;
					}
					// The empty array is created once and the same instance is returned
					// afterwards.
					return m_rocSkills = new RocSkill[0]; 
				}
			}
			private RocSkill[] m_rocSkills;

			/// <summary>
			/// プレイヤーの爆発時の値。現在は0が割り当てられる。
			/// </summary>
			public int[] AbilityExplosionValues
			{
				get
				{
					if (m_abilityExplosionValues == null)
					{
						// Six zeros, allocated on first read; the same instance is returned
						// afterwards.
						return m_abilityExplosionValues = new int[6];
					}

					return m_abilityExplosionValues;
				}
			}
			private int[] m_abilityExplosionValues;

			/// <summary>
			/// プレイヤーの爆発時反応速度値。デフォルトでは0が6個割り当てられる。
			/// </summary>
			public int[] AbilityExplosionReactionSpeeds
			{
				// Same lazy six-zero pattern as AbilityExplosionValues, written with the
				// null-coalescing operator.
				get { return m_abilityExplosionReactionSpeeds ?? ( m_abilityExplosionReactionSpeeds = new int[6]); }
			}
			private int[] m_abilityExplosionReactionSpeeds;

			/// <summary>
			/// Has no body, so PositionId, NumBattingOrder and IsLocked keep returning 0 after a
			/// tutorial team edit.
			/// </summary>
			public void UpdateFromTutorialTeamEdit(int _PositionId, int _NumBattingOrder, int _IsLocked)
			{
			}

			public ulong CreatedDatetime {
				get { return 0; }
			}

			public int PositionId
			{
				get { return 0; }
			}

			public int NumBattingOrder
			{
				get { return 0; }
			}

			public int ClassCode
			{
				get { return 0; }
			}

			public int CardIndex
			{
				get { return 0; }
			}

			public int IsLeader
			{
				get { return 0; }
			}

			public int IsLocked
			{
				get { return 0; }
			}

			public int IsProtected
			{
				get { return 0; }
			}

			public int IsPut
			{
				get { return 0; }
			}

			public int NowExp
			{
				get { return 0; }
			}

			public int NextExp
			{
				// With NowExp at 0 and NextExp at 100, a ratio computed from the two is 0.
				get { return 100; }
			}

			public int Condition
			{
				get { return 0; }
			}

			public int SkillReleaseCount
			{
				get { return 0; }
			}
			
			public int AbilityExplosionCount
			{
				// Being 0, a PlayerBurst built on this card reports IsBurst as false and keeps
				// every burst value at 0.
				get { return 0; }
			}
			#endregion
		}
	}
}
