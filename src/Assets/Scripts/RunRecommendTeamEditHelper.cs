/*
 * Turns a team-edit error state into localized text by building a key from the enum name.
 */
using UnityEngine;
using PELDETRO;

namespace PELDETRO
{
	public static class RunRecommendTeamEditHelper
	{
		public static string ToDescription(this RunRecommendTeamEdit.ErrorState e) 
		{
			return Localization.instance[ "TEAM_RECOMMEND_ERROR_" + e.ToString()];
		}
	}
}
