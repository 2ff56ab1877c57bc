/*
 * Extension helpers for TeamID that classify teams into leagues and fetch display names and view
 * priority from the master tables.
 */
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO
{
	public static class TeamIDExt
	{
		/// <summary>球団一覧</summary>
		public static TeamID[] OfficialTeams = new [] {
			TeamID.Lions,
			TeamID.Hawks,
			TeamID.Fighters,
			TeamID.Marines,
			TeamID.Buffaloes,
			TeamID.Eagles,
			TeamID.Dragons,
			TeamID.Swallows,
			TeamID.Giants,
			TeamID.Tigers,
			TeamID.Carp,
			TeamID.BayStars,
		};
		
		public static bool IsPacificLeague(this TeamID team)
		{
			// Relies on enum order, so every TeamID whose value is at or below Eagles counts as
			// Pacific.
			return (team <= TeamID.Eagles);
		}

		public static bool IsCentralLeague(this TeamID team)
		{
			// Any team that is not Pacific, including values outside OfficialTeams, counts as
			// Central.
			return !team.IsPacificLeague();
		}

		public static int GetPriority(this TeamID team)
		{
			return YTSParams.GetTeamViewPriorityByTeamId((int)team).view_priority;
		}
		
		public static string GetName(this TeamID team)
		{
			// Both name overloads look up the team's name row by its integer ID.
			return GetName((int)team);
		}
		
		public static string GetName(int id)
		{
			return YTSParams.GetTeamName(id).pb_team_name;
		}
		
		public static string GetShortName(this TeamID team)
		{
			return GetShortName((int)team);
		}
		
		public static string GetShortName(int id)
		{
			return YTSParams.GetTeamName(id).pb_team_short_name;
		}
	}
}
