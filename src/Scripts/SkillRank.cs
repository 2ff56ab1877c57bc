/*
 * Builds an icon sprite name from the rank's enum name.
 */
using UnityEngine;

namespace PELDETRO
{
	public static class SkillRankExt
	{
		public static string ToSpriteName(this SkillRank rank)
		{
			return "cmn_RankIcon_" + rank;
		}
	}
}
