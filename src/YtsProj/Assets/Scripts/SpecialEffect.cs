/*
 * Wraps one special-effect control row, looked up by ID at construction, and reports which game
 * modes it boosts. IsBoost maps each EffectType to one or two effect_value fields and treats any
 * nonzero value as a boost. Its IValiditySettings members return fixed zeros rather than reading
 * the row, so the row's StartDay and EndDay are exposed separately from StartTime and EndTime.
 */
using PELDETRO.Net;

namespace PELDETRO
{
	public class SpecialEffect : IValiditySettings
	{
		public enum EffectType
		{
			Condition,		//体調
			BattingOrder,	//オーダー
			Battery,		//バッテリー
			Pennant,		//ペナント
			RaidNormal,		//通常レイド
			RaidEvent,		//イベントレイド
			OwnerVsNormal,	//通常対人
			OwnerVsEvent,	//イベント対人
		}

		private Tm_special_effect_control_list m_param;

		public SpecialEffect(int specialEffectId)
		{
			this.m_param = YTSParams.GetSpecialEffectCtrl(specialEffectId);
		}

		public int SpecialEffectID{ get { return m_param.special_effect_id; } }
		public int IsImpossible{ get { return m_param.is_impossible; } }
		public ulong StartDay{ get { return m_param.start_day; } }
		public ulong EndDay{ get { return m_param.end_day; } }
		public string URL{ get { return m_param.url; } }

		public bool IsBoost(EffectType type)
		{
			switch(type)
			{
			case EffectType.Condition:		return (m_param.effect_value_1 != 0);
			case EffectType.BattingOrder:	return (m_param.effect_value_2 != 0);
			case EffectType.Battery:		return (m_param.effect_value_3 != 0);
			case EffectType.Pennant:		return (m_param.effect_value_4 != 0);
			// Raid and owner-versus modes each check two fields: values 5 to 8 and 9 to 12 are
			// paired by mode in the same order.
			case EffectType.RaidNormal:		return (m_param.effect_value_5 != 0 || m_param.effect_value_9 != 0);
			case EffectType.RaidEvent:		return (m_param.effect_value_6 != 0 || m_param.effect_value_10 != 0);
			case EffectType.OwnerVsNormal:	return (m_param.effect_value_7 != 0 || m_param.effect_value_11 != 0);
			case EffectType.OwnerVsEvent:	return (m_param.effect_value_8 != 0 || m_param.effect_value_12 != 0);
			}
			// Reached only for a value outside the declared EffectType members.
			return false;
		}

		#region IValiditySettings

		/// <summary>
		/// These return constant zeros and do not read m_param.
		/// </summary>
		public ulong StartTime { get { return 0; } }
		public ulong EndTime { get { return 0; } }
		public int OfTheWeek { get { return 0; } }
		public int MinLevel { get { return 0; } }
		public int MaxLevel { get { return 0; } }

		#endregion
	}
}
