/*
 * Picks the top three teams of one league from a received pennant record and keeps their display
 * details in parallel lists, where position 0 holds rank 1, position 1 rank 2 and position 2 rank
 * 3. The constructor first checks whether any climax players were received. Only then does it
 * create the lists and call SetClimaxTeamInfo, so callers must read IsNotStart before touching any
 * list.
 */
using System;
using System.Collections.Generic;

namespace PELDETRO.PennantResult
{
	public class AdvanceClimaxTeamData
	{
		public PELDETRO.Pennant.PennantLeague League { get; private set; }
		public List<int> PlayerIDList { get; private set; }
		public List<UserType> UserTypeList { get; private set; }
		public List<string> TeamNameList { get; private set; }
		public List<string> TeamLevelStrList { get; private set; }
		public List<string> LeagueLevelStrList { get; private set; }
		public List<ulong> CaptainIDList { get; private set; }
		public List<bool> IsBurstCaptainList { get; private set; }

		public bool IsNotStart {get; private set;}
		
		public AdvanceClimaxTeamData(PELDETRO.Pennant.TeamInfoList teamList, PELDETRO.Net.RocPennantInfo roPennantInfo, PELDETRO.Pennant.PennantLeague league)
		{
			// Stays true when the climax player list is empty, and the early return then leaves
			// League and every list unset.
			this.IsNotStart = true;
			if(roPennantInfo.CtPlayer.Length <= 0){
				return;
			}
			this.IsNotStart = false;

			League = league;
			PlayerIDList = new List<int>();
			UserTypeList = new List<UserType>();
			TeamNameList = new List<string>();
			TeamLevelStrList = new List<string>();
			LeagueLevelStrList = new List<string>();
			CaptainIDList = new List<ulong>();
			IsBurstCaptainList = new List<bool>();

			SetClimaxTeamInfo(teamList, roPennantInfo);
		}
		void SetClimaxTeamInfo(PELDETRO.Pennant.TeamInfoList teamList, PELDETRO.Net.RocPennantInfo roPennantInfo)
		{
			// 受信結果から自リーグのチームをピックアップ
			int maxTeams = 6;
			// League A uses team records 0 to 5, and any other league uses records 6 to 11.
			int startTeamIndex = League == PELDETRO.Pennant.PennantLeague.A ? 0 : maxTeams;
			PELDETRO.Net.RocTeamRecord[] teamRecordArray = new PELDETRO.Net.RocTeamRecord[maxTeams];
			Array.Copy(roPennantInfo.TeamRecord, startTeamIndex, teamRecordArray, 0, maxTeams);

			// チームのIndex(Top3、戦績とチーム情報の2種でアクセスIndexが異なるので、まとめて)
			List<int> topTeamIndex = new List<int>();
			// FindIndex gives a position inside the six-team slice, so startTeamIndex is added
			// back to index the full team list. For league B with rank 1 at slice position 2,
			// teamList[8] is read.
			topTeamIndex.Add( Array.FindIndex(teamRecordArray, i => i.Rank == 1) + startTeamIndex );
			topTeamIndex.Add( Array.FindIndex(teamRecordArray, i => i.Rank == 2) + startTeamIndex );
			topTeamIndex.Add( Array.FindIndex(teamRecordArray, i => i.Rank == 3) + startTeamIndex );

			// string取出し
			foreach(int index in topTeamIndex){
				PELDETRO.Pennant.TeamBaseInfo teamBaseInfo = teamList[index];
				PlayerIDList.Add( teamBaseInfo.PlayerID );
				UserTypeList.Add( teamBaseInfo.PlayerType );
				TeamNameList.Add( teamBaseInfo.TeamName );
				TeamLevelStrList.Add( teamBaseInfo.TeamLevelStr );
				LeagueLevelStrList.Add( teamBaseInfo.LeagueLevelStr );
				CaptainIDList.Add( teamBaseInfo.LeaderCardID );
				IsBurstCaptainList.Add( teamBaseInfo.IsBurstLeader );
			}
			teamRecordArray = null;
		}
	}
}
