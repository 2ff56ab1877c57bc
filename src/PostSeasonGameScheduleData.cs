/*
 * Converts one received post-season game record into display data for its two teams. The record's
 * Last fields fill the home side and its Fast fields fill the visitor side. Each side's name,
 * level strings, league and captain burst flag are looked up in the team list by player ID and
 * user type.
 */
namespace PELDETRO.PennantResult
{
	public class PostSeasonGameScheduleData
	{
		public int GameNum			{ get; private set;}
		public int HomeTeamPlayerID { get; private set;}
		public UserType HomeTeamUserType { get; private set;}
		public ulong HomeTeamCaptainCardID { get; private set; }
		public string HomeTeamName	{ get; private set; }
		public string HomeTeamLevelStr {get; private set;}
		public string HomeTeamLeagueLevelStr {get; private set;}
		public int HomeTeamScore	{ get; private set; }
		public PELDETRO.Pennant.PennantLeague HomeTeamLeague { get; private set; }
		public int HomeTeamRank		{ get; private set; }
		public bool IsBurstHomeTeamCaptain { get; private set;}

		public int VisitorTeamPlayerID	{ get; private set; }
		public UserType VisitorTeamUserType { get; private set; }
		public ulong VisitorTeamCaptainCardID { get; private set; }
		public string VisitorTeamName	{ get; private set; }
		public string VisitorTeamLevelStr {get; private set;}
		public string VisitorTeamLeagueLevelStr {get; private set;}
		public int VisitorTeamScore		{ get; private set; }
		public PELDETRO.Pennant.PennantLeague VisitorTeamLeague { get; private set; }
		public int VisitorTeamRank		{ get; private set; }
		public bool IsBurstVisitorTeamCaptain { get; private set;}

		/// <summary>
		/// True when either side belongs to the signed-in user, judged by player ID together with
		/// user type.
		/// </summary>
		public bool IsMyTeamInclude{
			get{
				return PennantHelper.IsMyself(HomeTeamPlayerID, HomeTeamUserType) || PennantHelper.IsMyself(VisitorTeamPlayerID, VisitorTeamUserType);
			}
		}

		public PostSeasonGameScheduleData(PELDETRO.Pennant.TeamInfoList teamList, PELDETRO.Net.RocPennantGame gameInfo)
		{
			GameNum = gameInfo.GameNum;

			HomeTeamPlayerID = gameInfo.LastPlayerId;
			// The NPC flag is cast directly to UserType, and that value together with the player
			// ID is the key for the team lookup below.
			HomeTeamUserType = (UserType)gameInfo.LastNpcFlag;
			HomeTeamCaptainCardID = gameInfo.LastCaptainId;
			HomeTeamScore = gameInfo.LastScore;
			HomeTeamRank = gameInfo.LastRankingBefore;

			// Score, rank and captain ID come from the game record, while name, levels, league and
			// burst flag come from the team list entry.
			PELDETRO.Pennant.TeamBaseInfo homeInfo = teamList.GetTeamInfo(HomeTeamPlayerID, HomeTeamUserType);
			HomeTeamName = homeInfo.TeamName;
			HomeTeamLevelStr = homeInfo.TeamLevelStr;
			HomeTeamLeagueLevelStr = homeInfo.LeagueLevelStr;
			HomeTeamLeague = homeInfo.League;
			IsBurstHomeTeamCaptain = homeInfo.IsBurstLeader;

			VisitorTeamPlayerID = gameInfo.FastPlayerId;
			VisitorTeamUserType = (UserType)gameInfo.FastNpcFlag;
			VisitorTeamCaptainCardID = gameInfo.FastCaptainId;
			VisitorTeamScore = gameInfo.FastScore;
			VisitorTeamRank = gameInfo.FastRankingBefore;

			PELDETRO.Pennant.TeamBaseInfo visitorInfo = teamList.GetTeamInfo(VisitorTeamPlayerID, VisitorTeamUserType);
			VisitorTeamName = visitorInfo.TeamName;
			VisitorTeamLevelStr = visitorInfo.TeamLevelStr;
			VisitorTeamLeagueLevelStr = visitorInfo.LeagueLevelStr;
			VisitorTeamLeague = visitorInfo.League;
			IsBurstVisitorTeamCaptain = visitorInfo.IsBurstLeader;
		}
	}
}
