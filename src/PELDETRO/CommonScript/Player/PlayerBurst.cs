/*
 * Derives the extra ability values an IRocCard gains from ability explosion and stores them in an
 * array indexed by BurstAbility ordinal. The constructor looks up the card's template to decide
 * pitcher or fielder, then fills the array once from AbilityExplosionValues; when the explosion
 * count is 0 every entry stays 0. Readers query by BurstAbility directly or translate a
 * PlayerAbility through a pitcher or fielder mapping first. Burst count and reaction speed are
 * read from the card on each call, and BurstAbilityExt turns a BurstAbility into a localized
 * label.
 */
using System;
using PELDETRO.Net;

namespace PELDETRO
{
	/// <summary>
	/// 爆発(AbilityExplosion)したカードの情報を管理するクラス。
	/// </summary>
	public class PlayerBurst
	{
		/// <summary>
		/// Kept so that BurstCount, reaction speeds and the ball-max comparison read through the
		/// card on each call.
		/// </summary>
		private IRocCard m_ro;
		/// <summary>
		/// One slot per BurstAbility name, filled only in CalcuBurstAbility.
		/// </summary>
		private int[] m_abilityValues;

		public PlayerBurst(IRocCard ro)
		{
			m_ro = ro;

			var param = YTSParams.GetPlayerData(ro.CardId);

			// m_ro must be assigned first, because CalcuBurstAbility reads IsBurst and Values
			// through it.
			CalcuBurstAbility(((CardMainPosition)param.main_position).IsPitcher(), ro.AbilityExplosionValues);
		}

		/// <summary>
		/// カードの爆発回数を返却する
		/// </summary>
		public int BurstCount { get { return m_ro.AbilityExplosionCount; } }

        public bool IsBurst
        {
            get { return (!(BurstCount == 0)); }
        }

		public bool IsBurstMax
		{
			// Only a count of exactly 10 counts as the maximum.
			get { return (BurstCount == 10); }
		}

		/// <summary>
		/// 爆発分の反応速度を取得する
		/// </summary>
		/// <returns>爆発してない場合は、0 を返却します</returns>
		public int GetReactionVelocity(CardMainPosition pos)
		{
			if (IsBurst == false)
			{
				return 0;
			}

			if (pos == CardMainPosition.Pitcher)
			{
				return 0;
			}

			// The position ordinal minus one selects the entry, so ordinal 1 reads index 0 and
			// ordinal 6 reads index 5 of a six-entry array.
			return m_ro.AbilityExplosionReactionSpeeds[(int)pos - 1];
		}

		/// <summary>
		/// 爆発分のアビリティを写像した値を取得する
		/// </summary>
		public int GetBurstAbility(bool isTypePitcher, PlayerAbility a)
		{
			BurstAbility ba = PlayerAbilityToBurstAbility(isTypePitcher, a);
			return GetBurstAbility(ba);
		}

		/// <summary>
		/// 爆発分のアビリティを返す
		/// </summary>
		public int GetBurstAbility(BurstAbility a)
		{
			// Every ability gives 0 when the card had not exploded at construction, since the
			// array stays zero-filled.
			return m_abilityValues[(int)a];
		}

		/// <summary>
		/// プレイヤーの爆発時アビリティ値を割り出す
		/// </summary>
		private void CalcuBurstAbility(bool isTypePitcher, int[] values)
		{
			// The length follows the enum's member count, and the ordinal casts below require
			// ordinals to run from 0 without gaps.
			int count = Enum.GetNames(typeof(BurstAbility)).Length;
			m_abilityValues = new int[count];

			for (int i = 0; i < count; i++)
			{
				m_abilityValues[i] = 0;
			}

			if (IsBurst == false)
			{
				return;
			}

			// 投手
			if (isTypePitcher == true)
			{
				// Computed before the assignments: it picks the ball slot whose burst plus base
				// value is largest and returns only the burst part.
				int InValue = GetAbilityBallMax(values);

				// Pitcher values are copied by position: 0 to 2 to power, speed and control, 3 to
				// 12 to the ten ball slots, 13 to stamina and 14 to mental, so the input needs at
				// least 15 entries.
				m_abilityValues[(int)BurstAbility.PitcherPower] 						= values[0];
				m_abilityValues[(int)BurstAbility.PitcherSpeed] 						= values[1];
				m_abilityValues[(int)BurstAbility.PitcherControl] 						= values[2];
				m_abilityValues[(int)BurstAbility.PitcherBall_1] 						= values[3];
				m_abilityValues[(int)BurstAbility.PitcherBall_2] 						= values[4];
				m_abilityValues[(int)BurstAbility.PitcherBall_3] 						= values[5];
				m_abilityValues[(int)BurstAbility.PitcherBall_4] 						= values[6];
				m_abilityValues[(int)BurstAbility.PitcherBall_5] 						= values[7];
				m_abilityValues[(int)BurstAbility.PitcherBall_6] 						= values[8];
				m_abilityValues[(int)BurstAbility.PitcherBall_7] 						= values[9];
				m_abilityValues[(int)BurstAbility.PitcherBall_8] 						= values[10];
				m_abilityValues[(int)BurstAbility.PitcherBall_9] 						= values[11];
				m_abilityValues[(int)BurstAbility.PitcherBall_10] 						= values[12];
				m_abilityValues[(int)BurstAbility.PitcherStamina] 						= values[13];
				m_abilityValues[(int)BurstAbility.Mental] 								= values[14];
				m_abilityValues[(int)BurstAbility.PitcherBall_Max] 						= InValue;
				

			}
			// 野手
			else
			{
				// Fielder input needs at least 6 entries in the order throw, defence, run, bat
				// power, bat skill, mental.
				m_abilityValues[(int)BurstAbility.FielderThrow] 			= values[0];//Throw
				m_abilityValues[(int)BurstAbility.FielderDefence] 			= values[1];//Defence
				m_abilityValues[(int)BurstAbility.FielderRun] 				= values[2];//Run
				m_abilityValues[(int)BurstAbility.FielderBatPower] 			= values[3];//Bat_power
				m_abilityValues[(int)BurstAbility.FielderBatSkill] 			= values[4];//Bat_skill
				m_abilityValues[(int)BurstAbility.Mental] 					= values[5];//Mental
			}
		}

		/// <summary>
		/// プレイヤーデータの球種値の最大値を割り出す。バーストと共に補正がかかるので、足し合わせて最も高い数字の球種が対象となる
		/// </summary>
		/// <returns>最大値</returns>
		private int GetAbilityBallMax(int[] values)
		{
			// Starting at -1 lets the first slot win even when its sum is 0; ties keep the earlier
			// slot because the comparison is strict.
			int max = -1;
			int maxIndex = 0;
			for (int i = 0; i < 10; i++)
			{
				// Example: burst values 2 and 5 in slots 3 and 4 with base Values 40 and 30 give
				// sums 42 and 35, so slot 3 wins and 2 is returned.
				int val = values[i + 3] + m_ro.Values[i + 3];
				if (val > max)
				{
					max = val;
					maxIndex = i + 3;
				}
			}
			return values[maxIndex];
		}

		/// <summary>
		/// PlayerAbilityに直接対応してないものを、PlayerAbilityのenumに当てても整合性が取れないので
		/// 対応づけを行う
		/// </summary>
		private BurstAbility PlayerAbilityToBurstAbility(bool isTypePitcher, PlayerAbility pa)
		{
			// 投手
			if (isTypePitcher == true)
			{
				// For pitchers several fielder PlayerAbility members map to pitcher burst slots,
				// for example FielderRun to PitcherPower and FielderBatSkill to PitcherStamina.
				switch (pa)
				{
					case PlayerAbility.PitcherMental:	return BurstAbility.Mental;		// メンタル
					case PlayerAbility.FielderThrow:	return BurstAbility.PitcherBall_1;
					case PlayerAbility.FielderDefence:	return BurstAbility.PitcherBall_2;
					case PlayerAbility.FielderMental:	return BurstAbility.PitcherBall_3;
					case PlayerAbility.PitcherBall_4:	return BurstAbility.PitcherBall_4;
					case PlayerAbility.PitcherBall_5:	return BurstAbility.PitcherBall_5;
					case PlayerAbility.PitcherBall_6:	return BurstAbility.PitcherBall_6;
					case PlayerAbility.PitcherBall_7:	return BurstAbility.PitcherBall_7;
					case PlayerAbility.PitcherBall_8:	return BurstAbility.PitcherBall_8;
					case PlayerAbility.PitcherBall_9:	return BurstAbility.PitcherBall_9;
					case PlayerAbility.PitcherBall_10:	return BurstAbility.PitcherBall_10;
					case PlayerAbility.PitcherBall_Max:	return BurstAbility.PitcherBall_Max;	// 最もパワーのある球種
					case PlayerAbility.PitcherControl:	return BurstAbility.PitcherControl;		// コントロール

					case PlayerAbility.FielderRun:		return BurstAbility.PitcherPower;

					case PlayerAbility.FielderBatPower:	return BurstAbility.PitcherSpeed;

					case PlayerAbility.FielderBatSkill:	return BurstAbility.PitcherStamina;
				}
			}
			// 野手
			else
			{
				switch (pa)
				{
					case PlayerAbility.FielderBatPower:	return BurstAbility.FielderBatPower;	// パワー
					case PlayerAbility.FielderBatSkill:	return BurstAbility.FielderBatSkill;	// 技術
					case PlayerAbility.FielderDefence:	return BurstAbility.FielderDefence;		// 守備
					case PlayerAbility.FielderMental:	return BurstAbility.Mental;				// メンタル
					case PlayerAbility.FielderRun:		return BurstAbility.FielderRun;			// 走力
					case PlayerAbility.FielderThrow:	return BurstAbility.FielderThrow;		// 肩力
				}
			}
			// Any PlayerAbility not listed for its branch, such as a pitcher member asked for a
			// fielder, falls back to Mental.
			return BurstAbility.Mental;
		}
		
	}

	public static class BurstAbilityExt
	{
		// リソースキー参照テーブル
		private static readonly string[] LocalizeKeyList = new string[]
		{
			"P_0",
			"P_1",
			"P_2",
			"P_12",
			"P_13",
			"F_0",
			"F_1",
			"F_2",
			"F_3",
			"F_4",
			"F_5",
			"C_0",
			"C_1"
		};

		/// <summary>
		/// 爆発、ステアー爆発で使われるアビリティをユーザに伝搬させるローカライズキーを返す
		/// </summary>
		public static string GetAbilityLabel(this BurstAbility ba)
		{
			// The BurstAbility ordinal indexes the 13-entry table, so the enum order must match
			// the table order; an ordinal of 13 or more throws.
			return Localization.instance["PLAYER_ABILITY_" + LocalizeKeyList[(int)ba]];
		}
	}
}
