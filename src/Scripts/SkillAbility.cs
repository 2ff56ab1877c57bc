/*
 * Maps each SkillAbility to a localized label through a key list indexed by the enum's integer
 * value.
 */
using UnityEngine;

namespace PELDETRO
{
	public static class SkillAbilityExt
	{
		private static readonly string[] LocalizeKeyList = {
			"P_0", "P_1", "P_2", "P_12", "P_13",
			"F_0", "F_1", "F_2", "F_3", "F_4", "F_5",
			"C_0", "C_1"
		};

		public static string GetAbilityLabel(this SkillAbility sa)
		{
			// The list order must match SkillAbility's integer values, since the enum value is
			// used directly as the index.
			return Localization.instance["PLAYER_ABILITY_" + LocalizeKeyList[(int)sa]];
		}
	}
}
