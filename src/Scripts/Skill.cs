/*
 * Builds a skill's display data and ability values from either a server skill record or a bare
 * skill ID. Both constructors read the skill's category, rank and texts from the master tables,
 * then fill one ability slot per SkillAbility member through the matching CalcuSkillAbility
 * overload. The overload taking the record reads its Values array, while the one taking the table
 * row reads named value fields and averages some pairs. Category decides which slots are filled,
 * and for pitcher and fielder skills the All slot is derived from the other slots once they are
 * set.
 */
using System;
using System.Linq;
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO
{
	public class Skill
	{
		#region プロパティ
		public RocSkill RO { get; private set; } 
		public int ID { get; private set; }
		public int Index { get; private set; } //スキルを識別するインデックス
		public SkillType Type { get; private set; }
		public SkillRank Rank { get; private set; }
		public int Level { get; private set; }
		public int LevelMax { get { return m_param.lv_max; } }
		public bool IsLevelMax { get { return Level == LevelMax; } }
		public string Name { get { return m_nameParam.skill_name; } }
		public string Description { get { return m_nameParam.skill_text; } }
		#endregion

		#region メンバ変数
		Net.Tm_skill_list m_param;
		Net.Tm_skill_name_list m_nameParam;
		/// <summary>
		/// One entry per SkillAbility member, indexed by the enum's integer value, and filled only
		/// by CalcuSkillAbility during construction.
		/// </summary>
		int[] m_abilityValues;
		#endregion

		#region 公開メソッド
		public Skill(RocSkill ro)
		{
			RO = ro;
			ID = ro.SkillId;
			Index = ro.SkillIndex;
			Level = ro.SkillLevel;

			m_param = YTSParams.GetSkillInfo(ID);
			Type = (SkillType)m_param.category;
			Rank = (SkillRank)m_param.rank;
			m_nameParam = YTSParams.GetSkillName(ID);
			CalcuSkillAbility(ro);
		}
		
		/// <summary>
		/// Master-data-only skill: Index is -1, Level is 1, RO stays unset, and abilities come from
		/// the table row rather than from a record.
		/// </summary>
		public Skill(int skillID)
		{
			ID = skillID;
			Index = -1;
			Level = 1;

			m_param = YTSParams.GetSkillInfo(ID);
			Type = (SkillType)m_param.category;
			Rank = (SkillRank)m_param.rank;
			m_nameParam = YTSParams.GetSkillName(ID);
			CalcuSkillAbility(m_param);
		}

		/// <summary> 反応速度の取得 </summary>
		public int GetReactionVelocity(CardMainPosition pos)
		{
			if (pos == CardMainPosition.Undefined) return 0;
			// Position values are offset by one, so a position whose enum value is 1 reads
			// ReactionSpeeds[0].
			return RO.ReactionSpeeds[(int)pos - 1];
		}

		public int GetSkillAbility(SkillAbility a)
		{
			return m_abilityValues[(int)a];
		}
		
		public string GetSkillLevelWithColor()
		{
			// At max level the number is wrapped in the [ff0000] and [-] markup; otherwise it is
			// the plain number.
			return IsLevelMax ? "[ff0000]" + Level + "[-]" : Level.ToString();
		}
		#endregion

		#region 非公開メソッド
		void CalcuSkillAbility(RocSkill ro)
		{
			int num = Enum.GetNames(typeof(SkillAbility)).Length;
			m_abilityValues = new int[num];
			for (int i = 0; i < num; i++)
			{
				// Every slot starts at zero, so abilities the category does not set read as 0.
				m_abilityValues[i] = 0;
			}
			// Common skills set only Mental and Combination from Values[0] and Values[1], then
			// return, so All stays 0.
			if (Type == SkillType.Common)
			{
				m_abilityValues[(int)SkillAbility.Mental] = ro.Values[0];
				m_abilityValues[(int)SkillAbility.Combination] = ro.Values[1];
				return;
			}
			if (Type == SkillType.Pitcher)
			{
				// Pitcher record layout: Values[0..2] are stamina, speed and power, Values[3..12]
				// are the ten ball values reduced to their maximum, Values[13] is control and
				// Values[14] is mental.
				int abilityBallMax = GetAbilityBallMax(ro);
				//投手能力
				m_abilityValues[(int)SkillAbility.PitcherStamina] = ro.Values[0];
				m_abilityValues[(int)SkillAbility.PitcherSpeed] = ro.Values[1];
				m_abilityValues[(int)SkillAbility.PitcherPower] = ro.Values[2];
				m_abilityValues[(int)SkillAbility.PitcherBall_Max] = abilityBallMax;
				m_abilityValues[(int)SkillAbility.PitcherControl] = ro.Values[13];
				m_abilityValues[(int)SkillAbility.Mental] = ro.Values[14];
				// All must be computed last because it reads the slots set just above.
				m_abilityValues[(int)SkillAbility.All] = GetAbilityAllPitcher();
			}
			else if (Type == SkillType.Fielder)
			{
				//野手能力
				m_abilityValues[(int)SkillAbility.FielderBatSkill] = ro.Values[0];
				// Fielder record layout is Values[0..5] in the order bat skill, bat power, run,
				// throw, defence, mental.
				m_abilityValues[(int)SkillAbility.FielderBatPower] = ro.Values[1];
				m_abilityValues[(int)SkillAbility.FielderRun] = ro.Values[2];
				m_abilityValues[(int)SkillAbility.FielderThrow] = ro.Values[3];
				m_abilityValues[(int)SkillAbility.FielderDefence] = ro.Values[4];
				m_abilityValues[(int)SkillAbility.Mental] = ro.Values[5];
				m_abilityValues[(int)SkillAbility.All] = GetAbilityAllFielder();
			}
		}

		int GetAbilityBallMax(RocSkill ro)
		{
			int balMax = -1;
			for (int i = 0; i < 10; ++i)
			{
				// Reads Values[3] through Values[12]; starting at -1 means ten zero values give 0,
				// and values 40, 65 and 0s give 65.
				balMax = Math.Max(balMax, ro.Values[i + 3]);
			}
			return balMax;
		}

		void CalcuSkillAbility(Net.Tm_skill_list param)
		{
			int num = Enum.GetNames(typeof(SkillAbility)).Length;
			m_abilityValues = new int[num];
			for (int i = 0; i < num; i++)
			{
				m_abilityValues[i] = 0;
			}
			if (Type == SkillType.Common)
			{
				m_abilityValues[(int)SkillAbility.Mental] = param.value_24;
				m_abilityValues[(int)SkillAbility.Combination] = param.cooperation;
				return;
			}
			if (Type == SkillType.Pitcher)
			{
				int abilityBallMax = GetAbilityBallMax(param);
				//投手能力
				m_abilityValues[(int)SkillAbility.PitcherStamina] = param.value_00;
				m_abilityValues[(int)SkillAbility.PitcherSpeed] = param.value_01;
				m_abilityValues[(int)SkillAbility.PitcherPower] = param.value_02;
				m_abilityValues[(int)SkillAbility.PitcherBall_Max] = abilityBallMax;
				m_abilityValues[(int)SkillAbility.PitcherControl] = param.value_23;
				m_abilityValues[(int)SkillAbility.Mental] = param.value_24;
				m_abilityValues[(int)SkillAbility.All] = GetAbilityAllPitcher();
			}
			else if (Type == SkillType.Fielder)
			{
				//野手能力
				m_abilityValues[(int)SkillAbility.FielderBatSkill] = (param.value_00 + param.value_01) / 2;
				m_abilityValues[(int)SkillAbility.FielderBatPower] = param.value_02;
				m_abilityValues[(int)SkillAbility.FielderRun] = (param.value_03 + param.value_04) / 2;
				m_abilityValues[(int)SkillAbility.FielderThrow] = (param.value_05 + param.value_06) / 2;
				m_abilityValues[(int)SkillAbility.FielderDefence] = (param.value_07 + param.value_09) / 2;
				m_abilityValues[(int)SkillAbility.Mental] = param.value_24;
				m_abilityValues[(int)SkillAbility.All] = GetAbilityAllFielder();
			}
		}
		
		int GetAbilityBallMax(Net.Tm_skill_list param)
		{
			// The ten ball values are the even-numbered fields value_04 through value_22.
			int[] array = new int[]{
				param.value_04, param.value_06, param.value_08, param.value_10, 
				param.value_12, param.value_14, param.value_16, param.value_18, 
				param.value_20, param.value_22};
			int balMax = -1;
			for (int i = 0; i < 10; ++i)
			{
				balMax = Math.Max(balMax, array[i]);
			}
			return balMax;
		}
	
		int GetAbilityAllPitcher()
		{
			int[] array = new int[]{
				(int)SkillAbility.PitcherStamina,
				(int)SkillAbility.PitcherSpeed,
				(int)SkillAbility.PitcherPower,
				(int)SkillAbility.PitcherBall_Max,
				(int)SkillAbility.PitcherControl,
				(int)SkillAbility.Mental,
			};

			// Only positive slots are counted and considered for the minimum.
			int count = 0;
			int minValue = int.MaxValue;
			for (int i = 0; i < array.Length; ++i)
			{
				if (m_abilityValues[array[i]] > 0)
				{
					minValue = ((m_abilityValues[array[i]] < minValue) ? m_abilityValues[array[i]] : minValue);
					count++;
				}
			}
			// Needs at least four positive values: 60, 0, 70, 55, 0, 80 gives 55, but three
			// positive values give 0.
			return (count < 4) ? 0 : minValue;
		}
		
		int GetAbilityAllFielder()
		{
			int[] array = new int[]{
				(int)SkillAbility.FielderBatSkill,
				(int)SkillAbility.FielderBatPower,
				(int)SkillAbility.FielderRun,
				(int)SkillAbility.FielderThrow,
				(int)SkillAbility.FielderDefence,
				(int)SkillAbility.Mental,
			};

			int count = 0;
			int minValue = int.MaxValue;
			for (int i = 0; i < array.Length; ++i)
			{
				if (m_abilityValues[array[i]] > 0)
				{
					minValue = ((m_abilityValues[array[i]] < minValue) ? m_abilityValues[array[i]] : minValue);
					count++;
				}
			}
			// Same rule as the pitcher version, applied to the six fielder slots.
			return (count < 4) ? 0 : minValue;
		}
		#endregion
	}
}
