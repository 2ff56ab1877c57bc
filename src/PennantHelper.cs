/*
 * Static helpers for the pennant screens. They read card attributes by template ID, check whether
 * a player ID and type pair is the local user, and map game numbers and event types to days,
 * sections and official game categories. They also format batting and pitching figures for
 * display, and read pennant data from the RocPennantId net cache and the per-season lists stored
 * through LocalPennantRoc. Most lookups by pennant ID go first through
 * GetPennantBaseDataListFromCache, which knows only the current and previous pennant, so that
 * cache entry must be filled before these methods run. The game-number thresholds 26, 51, 75/76,
 * 100/101, 125/126, 145, 148 and 154 recur across the day, section and category methods and have
 * to stay consistent with each other.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PELDETRO;
using PELDETRO.Net;
/// <summary>
/// ペナント共通ヘルパークラス
/// </summary>
public class PennantHelper
{
	#region PlayerCard関連
	/// <summary>
	/// Each card getter in this region builds a new PlayerCard from the template ID and returns one
	/// property. Nothing is cached, so every call constructs the card again.
	/// </summary>
	public static string GetPlayerFullName(ulong templateID)
	{
		var player = new PlayerCard(templateID);
		return player.FullName;
	}

	public static string GetPlayerMyouji(ulong templateID)
	{
		var player = new PlayerCard(templateID);
		return player.Myoji;
	}

	public static CardRarityRaw GetCardRarity(ulong templateID)
	{
		var player = new PlayerCard(templateID);
		return player.RarityRaw;
	}

	public static CardRarity GetCardRarityDetail(ulong templateID)
	{
		var player = new PlayerCard(templateID);
		return player.Rarity;
	}

	public static ProperPitcher GetCardProperPitcher(ulong templateID)
	{
		var player = new PlayerCard(templateID);
		// The raw Proper value is cast straight to ProperPitcher, so its numeric values must line
		// up with that enum.
		return (ProperPitcher)player.Proper;
	}

	public static CardMainPosition GetCardMainPosition(ulong templateID)
	{
		var player = new PlayerCard(templateID);
		return player.MainPosition;
	}
	#endregion

	/// <summary>
	/// ペナント内容更新をレスポンスの内容から判断して必要に応じてポップアップ表示
	/// </summary>
	/// <param name="ro">チェック対象のレスポンス</param>
	/// <returns>表示の必要が有ったか</returns>
	public static bool IsPennantUpdate(RocPennantUpdate ro)
	{
		// A null response counts as no update, and no dialog is shown.
		if (ro == null) return false;

		// Only IsUpdate equal to 1 opens the dialog. Any other value returns false without
		// touching the UI.
		if (ro.IsUpdate == 1)
		{
			var dialog = CommonDialogFactory.CreateSystemWithClose();
			var message = PennantLocalizeText.GetPennantUpdateStr();
			// The close callback sends the user to the pennant scene with an empty completion
			// handler. The method returns true as soon as Init is called and does not wait for the
			// user.
			dialog.Init(message, () => {
				YTSScreenNavigator.SharedInstance.GoToScenePennant((bool _) => { });
			});

			return true;
		}
		return false;
	}

	#region プレイヤーチェック
	public static int GetMyPlayerID()
	{
		return YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
	}

	public static bool IsMyself(int playerID, int npcFlag)
	{
		// The integer flag is cast directly to UserType, so NPC flag values must match that enum's
		// numbers.
		return IsMyself(playerID,(UserType)npcFlag);
	}
	public static bool IsMyself(int playerID, UserType type)
	{
		// Both conditions must hold. An entry with the user's numeric ID but a non-PC type is not
		// treated as the user.
		return (GetMyPlayerID() == playerID && UserType.PC == type);
	}
	#endregion

	#region class情報取得
	public static int GetMyPennantClassFromID(int pntID)
	{
		List<PennantBaseData> pennantData = GetPennantBaseDataListFromCache();
		// The list searched here holds only the current and previous pennant, so only those two
		// IDs can match.
		PennantBaseData data = pennantData.Find(delegate(PennantBaseData i) { return i.PennantID == pntID; });

		return data.PennantClass;
	}
	public static bool IsMyPennantClassRookieFromID(int pntID)
	{
		// Class 1 is what this code treats as the rookie class. The day, section, official-game
		// and MVP methods below all branch on this check.
		return (GetMyPennantClassFromID(pntID) == 1);
	}

	public static int GetSeasonNumFromID(int pntID)
	{
		List<PennantBaseData> pennantData = GetPennantBaseDataListFromCache();
		PennantBaseData data = pennantData.Find(delegate(PennantBaseData i) { return i.PennantID == pntID; });

		return data.SeasonNum;
	}

	public static int GetPennantClassFromID(int pntID)
	{
		List<PennantBaseData> pennantData = GetPennantBaseDataListFromCache();
		PennantBaseData data = pennantData.Find(delegate(PennantBaseData i) { return i.PennantID == pntID; });

		return data.PennantClass;
	}

	public static int GetPennantClassFromSeason(int seasonNum)
	{
		List<PennantBaseData> pennantData = GetPennantBaseDataListFromCache();
		// Searches by season number instead of ID: the current season is PennantNum and the
		// previous one is PennantNum - 1.
		PennantBaseData data = pennantData.Find(delegate(PennantBaseData i) { return i.SeasonNum == seasonNum; });

		return data.PennantClass;
	}

	public static bool IsEntryPennant()
	{
		// PennantClassが0であるし、入部希望者でない人は、エントリー0人トーナメントに進行不能
		var playerInfo = YTSApp.SharedInstance.MyUser.Info;
		// True when the user already has a non-zero class, or when the nocheck flag is 1.
		return (playerInfo.Static.PennantClass != 0
				|| playerInfo.Dynamic.IsPennantNocheck == 1);	// 0=どちらでもない/1=エントリーする/2=エントリーしない
	}
	#endregion

	#region day,GameNum,EventType変換
	/// <summary>
	/// GameNum,EventType等からDay(3-9)を取得
	/// </summary>
	/// <returns>The day from game number.</returns>
	/// <param name="gameNum">Game number.</param>
	public static int GetDayInSeasonFromGameNum(int pntID, int gameNum)
	{
		// Resolves rookie status from the pennant ID, then uses the overload that takes the flag.
		bool isRookie = IsMyPennantClassRookieFromID(pntID);
		return GetDayInSeasonFromGameNum(gameNum, isRookie);
	}

	/// <summary>
	/// GameNum,EventType等からDay(3-9)を取得
	/// </summary>
	/// <returns>The day from game number.</returns>
	/// <param name="gameNum">Game number.</param>
	/// <param name="isRookie">isRookieかどうか</param>
	public static int GetDayInSeasonFromGameNum(int gameNum, bool isRookie)
	{
		int day = 0;
		if (isRookie)
		{
			day = GetDayInSeasonRookieFromGameNum(gameNum);
		}
		else
		{
			day = GetDayInSeasonNormalFromGameNum(gameNum);
		}
		return day;
	}

	public static int GetDayInSeasonNormalFromGameNum(int gameNum)
	{
		GameDay day;

		// Normal-season thresholds: below 26 is Day_1, below 51 Day_2, below 75 Day_3, below 100
		// Day_4, below 125 Day_5, below 145 Day_6, and everything else Day_7. For example, game 74
		// is Day_3, game 75 is Day_4 and game 150 is Day_7. The return value is the integer value
		// of the GameDay member.
		if (gameNum < 26)
		{
			day = GameDay.Day_1;
		}
		else if (gameNum < 51)
		{
			day = GameDay.Day_2;
		}
		else if (gameNum < 75)
		{
			day = GameDay.Day_3;
		}
		else if (gameNum < 100)
		{
			day = GameDay.Day_4;
		}
		else if (gameNum < 125)
		{
			day = GameDay.Day_5;
		}
		else if (gameNum < 145)
		{
			day = GameDay.Day_6;
		}
		else
		{
			day = GameDay.Day_7;
		}
		return (int)day;
	}

	public static int GetDayInSeasonRookieFromGameNum(int gameNum)
	{
		GameDay day;
		// Rookie thresholds match the normal ones up to Day_2 and then shift by one (76, 101,
		// 126), with no Day_7. For example, game 75 is Day_3 here but Day_4 in a normal season,
		// and game 140 is Day_6.
		if (gameNum < 26)
		{
			day = GameDay.Day_1;
		}
		else if (gameNum < 51)
		{
			day = GameDay.Day_2;
		}
		else if (gameNum < 76)
		{
			day = GameDay.Day_3;
		}
		else if (gameNum < 101)
		{
			day = GameDay.Day_4;
		}
		else if (gameNum < 126)
		{
			day = GameDay.Day_5;
		}
		else
		{
			day = GameDay.Day_6;
		}
		return (int)day;
	}

	/// <summary>
	/// EventTypeから日数を計算（3-9)
	/// </summary>
	/// <returns>The day from event type.</returns>
	/// <param name="eventType">Event type.</param>
	public static int GetDayInSeasonFromEventType(int eventType)
	{
		// Event types 1 and 2 give day 1, type 3 gives 2, types 4 and 5 give 3, type 6 gives 4,
		// type 7 gives 5, type 8 gives 6, and types 9 through 16 give 7. Any other value returns
		// -1.
		if (eventType == 1
			|| eventType == 2)
		{
			return 1;
		}
		else if (eventType == 3)
		{
			return 2;
		}
		else if (eventType == 4
				|| eventType == 5
				|| eventType == 5)
		{
			return 3;
		}
		else if (eventType == 6)
		{
			return 4;
		}
		else if (eventType == 7)
		{
			return 5;
		}
		else if (eventType == 8)
		{
			return 6;
		}
		else if (eventType == 8
				|| eventType == 9
				|| eventType == 10
				|| eventType == 11
				|| eventType == 12
				|| eventType == 13
				|| eventType == 14
				|| eventType == 15
				|| eventType == 16)
		{
			return 7;
		}
		else
		{
			return -1;
		}
	}
	#endregion

	public static string[] SplitRecord(string recordStr)
	{
		// Returns the raw comma-separated fields. Callers index into them by position.
		return recordStr.Split(',');
	}

	public static string ShapeRecord(string recordStr)
	{
		// The counts start at zero and are overwritten by GetVODNum before they are passed to the
		// localized formatter.
		int w, l, d;
		w = l = d = 0;
		GetVODNum(recordStr, ref w, ref l, ref d);
		return PennantLocalizeText.GetGameRecordStr(w, l, d);
	}

	public static void GetVODNum(string recordStr, ref int win, ref int lose, ref int draw)
	{
		string[] records = SplitRecord(recordStr);

		// Expects at least three numeric fields: total games, wins and losses. Draws are not
		// stored but derived. For example, "10,6,3" gives win 6, lose 3 and draw 10 - 9 = 1. Fewer
		// fields or non-numeric text make the indexing or int.Parse throw.
		int allGames = int.Parse(records[0]);
		win = int.Parse(records[1]);
		lose = int.Parse(records[2]);
		draw = allGames - (win + lose);
	}

	static public string ConvRealNumResultString(int resultVal)
	{
		// The input is in thousandths and is shown with three decimals, and a zero integer part is
		// dropped. For example, 325 becomes "0.325" and then ".325", while 1000 stays "1.000".
		float res = ((float)resultVal) / 1000;
		string[] dispWord = res.ToString("F3").Split('.');
		//整数部が0 の場合には消す
		if ("0" == dispWord[0])
		{
			dispWord[0] = string.Empty;
		}
		return dispWord[0] + "." + dispWord[1];

	}

	static public string ConvWHIPToDispString(int whip)
	{
		// WHIP is stored in thousandths and shown with two decimals, so 1234 becomes "1.23".
		return (((float)whip) / 1000.0f).ToString("F2");
	}

	static public string ConvERAToDispString(int resultVal)
	{
		// ERA is stored in hundredths, so 345 becomes "3.45".
		return (((float)resultVal) / 100.0f).ToString("F2");
	}

	static public string InnningPitchToDispStr(int inningPitch)
	{
		// The input counts outs, three per inning. Whole innings come from division and the
		// remaining outs from the remainder, so 20 becomes "6 2/3" and 18 becomes "6".
		int inning = inningPitch / 3;
		int pitch = inningPitch % 3;

		StringBuilder sb = new StringBuilder();
		sb.Append(inning);

		if (pitch > 0)
		{
			sb.Append(" ").Append(pitch).Append("/3");
		}
		return sb.ToString();
	}

	static public string InnningPitchToDispStrCardBack(int inningPitch)
	{
		// Same split as the method above, but in card-back style: 20 becomes "6.2" and 18 becomes
		// "6".
		int inning = inningPitch / 3;
		int pitch = inningPitch % 3;

		StringBuilder sb = new StringBuilder();
		sb.Append(inning);

		if (pitch > 0)
		{
			sb.Append(".").Append(pitch);
		}
		return sb.ToString();
	}

	static public string GetTitleStr(int seasonNum, int pennantClass)
	{
		// The localized format string is filled with the season number as argument 0 and the class
		// name as argument 1.
		return String.Format(Localization.instance["SEASON_PENNANT_CLASS_NAME"], seasonNum, PennantLocalizeText.GetPennantClassName(pennantClass));
	}

	#region Cache Getter
	//過去ペナント情報も取得するようになっているが、一旦Roc_pennant_id(ログイン時取得)から取得
	public static List<PennantBaseData> GetPennantBaseDataListFromCache()
	{
		// A new two-entry list is built on every call. Entry 0 is the current pennant with season
		// PennantNum, and entry 1 is the previous pennant with season PennantNum - 1.
		RocPennantId rocPennantId = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocPennantId] as RocPennantId;
		List<PennantBaseData> pennantData = new List<PennantBaseData>();
		pennantData.Add(new PennantBaseData(rocPennantId.PennantIdNow, rocPennantId.PennantNum, rocPennantId.PennantClassNow));
		pennantData.Add(new PennantBaseData(rocPennantId.PennantIdBefore, rocPennantId.PennantNum - 1, rocPennantId.PennantClassBefore));

		return pennantData;

	}

	public static int GetBeforePennantIDFromCache()
	{
		RocPennantId rocPennantId = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocPennantId] as RocPennantId;
		return rocPennantId.PennantIdBefore;
	}

	public static int GetCurrentSeasonNumFromCache()
	{
		RocPennantId rocPennantId = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocPennantId] as RocPennantId;
		return rocPennantId.PennantNum;
	}

	public static int GetSeasonNumFromCache(int pntID)
	{
		RocPennantId rocPennantId = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocPennantId] as RocPennantId;
		// Only the current and previous pennant IDs resolve to a season. Any other ID returns -1.
		if (pntID == rocPennantId.PennantIdNow)
		{
			return rocPennantId.PennantNum;
		}
		else if (pntID == rocPennantId.PennantIdBefore)
		{
			return rocPennantId.PennantNum - 1;
		}
		return -1;
	}

	/// <summary>
	/// ローカルに持ってるデータでGameListからゲーム情報を取り出し、何位優勝ゲーム直前なのかを返す
	/// </summary>
	public static int GetTeamRankFromLocal(int pntID, int playerID, int npcFlag, int gameNum)
	{
		PennantGameData pennantGame;

		// Prefers the locally stored game list chosen for this game number. When that list is
		// missing or empty, it falls back to the nocheck game list for the same pennant.
		RocPennantGame[] gameList = GetSuitableGameListFromLocal(pntID, playerID, npcFlag, gameNum);
		if (gameList == null || gameList.Length <= 0)
		{
			RocPennantNocheckGame[] nocheckGame = GetNocheckGameListFromID(pntID);
			RocPennantNocheckGame topGame = Array.Find(nocheckGame, delegate(RocPennantNocheckGame i) { return i.GameNum == gameNum; });
			if (topGame == null) return -1;

			pennantGame = new PennantGameData(topGame);
		}
		else
		{
			RocPennantGame topGame = Array.Find(gameList, delegate(RocPennantGame i) { return i.GameNum == gameNum; });
			if (topGame == null) return -1;

			pennantGame = new PennantGameData(topGame);
		}

		// The index is 1 when the player matches the Fast side and 0 when the player matches the
		// Last side. Because only a positive index selects FastRankingBefore, a player who matches
		// neither side also gets LastRankingBefore.
		int index = -1;
		if (playerID == pennantGame.FastPlayerId && npcFlag == pennantGame.FastNpcFlag)
		{
			index = 1;
		}
		else if (playerID == pennantGame.LastPlayerId && npcFlag == pennantGame.LastNpcFlag)
		{
			index = 0;
		}

		if (index > 0) return pennantGame.FastRankingBefore;

		return pennantGame.LastRankingBefore;
	}

	static public RocPennantGame[] GetSuitableGameListFromLocal(int pntID,int playerID,int npcFlag,int gameNum)
	{
		// Local data is keyed by the local user's ID and the season number, not by the playerID
		// argument. playerID and npcFlag are used only to pick the league for playoff games.
		int seasonNum = GetSeasonNumFromID(pntID);
		LocalPennantRoc local = new LocalPennantRoc();
		int myPlayerID = GetMyPlayerID();
		RocPennantGameList gameListAll = local.GetLocal<RocPennantGameList>(myPlayerID, seasonNum);

		if (gameListAll == null)
		{
			return null;
		}

		// Rookie seasons use the single GameList for every game number.
		if (IsMyPennantClassRookieFromID(pntID))
		{
			return gameListAll.GameList;
		}

		// In normal seasons, games below 145 use GameList and games from 154 use CsGamelist. Games
		// 145 to 147 use a first-stage list and games 148 to 153 a final list, each chosen by
		// league. For example, game 150 for a league-1 team returns CtGamelistFinalB.
		if (gameNum < 145)
		{
			return gameListAll.GameList;
		}
            
		if (gameNum >= 154)
		{
			return gameListAll.CsGamelist;
		}

		int league = GetLeagueFromCache(pntID, playerID, npcFlag);
		// League 0 selects the A lists. Any other value, including -1 when no team list is stored,
		// takes the B branch.
		if (league == 0)
		{
			if (gameNum < 148)
			{
				return gameListAll.CtGamelist1stA;
			}
			else if (gameNum < 154)
			{
				return gameListAll.CtGamelistFinalA;
			}
		}
		else
		{
			if (gameNum < 148)
			{
				return gameListAll.CtGamelist1stB;
			}
			else if (gameNum < 154)
			{
				return gameListAll.CtGamelistFinalB;
			}
		}
		return null;
	}

	public static RocPennantTeamInfo GetTeamInfoFromCache(int pntID, int idx)
	{
		int seasonNum = GetSeasonNumFromID(pntID);
		LocalPennantRoc local = new LocalPennantRoc();
		int myPlayerID = GetMyPlayerID();
		RocPennantTeamList teamList = local.GetLocal<RocPennantTeamList>(myPlayerID, seasonNum);
		if (teamList == null)
		{
			return null;
		}

		// idx is used directly as an array index, so a value outside the list throws.
		return teamList.PennantTeamList[idx];
	}

	static public RocPennantTeamInfo GetTeamInfoFromCache(int pntID, int playerID,int npcFlag)
	{
		int seasonNum = GetSeasonNumFromID(pntID);
		LocalPennantRoc local = new LocalPennantRoc();
		int myPlayerID = GetMyPlayerID();
		RocPennantTeamList teamList = local.GetLocal<RocPennantTeamList>(myPlayerID, seasonNum);
		if (teamList == null)
		{
			return null;
		}

		// The entry must match on both PlayerId and NpcFlag. The result is null when none matches.
		RocPennantTeamInfo info = Array.Find(teamList.PennantTeamList, delegate(RocPennantTeamInfo i) { return i.PlayerId == playerID && i.NpcFlag == npcFlag; });
		return info;
	}

	public static int GetMyTeamIndexFromCache(int pntID)
	{
		int seasonNum = GetSeasonNumFromID(pntID);
		LocalPennantRoc local = new LocalPennantRoc();
		int myPlayerID = GetMyPlayerID();
		RocPennantTeamList teamList = local.GetLocal<RocPennantTeamList>(myPlayerID, seasonNum);
		if (teamList == null)
		{
			return -1;
		}

		int index = -1;

		// Returns the position of the first entry that is the local PC user, or -1 if none is.
		for (int i = 0; i < teamList.PennantTeamList.Length; i++)
		{
			if (IsMyself(teamList.PennantTeamList[i].PlayerId, teamList.PennantTeamList[i].NpcFlag))
			{
				index = i;
				break;
			}
		}

		return index;
	}

	static public int GetMyTeamLeagueFromCache(int pntID)
	{
		// Looks up the local user as a PC team.
		return GetLeagueFromCache(pntID,GetMyPlayerID(),(int)UserType.PC);
	}

	static public int GetLeagueFromCache( int pntID,int playerID,int npcFlag)
	{
		int seasonNum = GetSeasonNumFromID(pntID);
		LocalPennantRoc local = new LocalPennantRoc();
		int myPlayerID = GetMyPlayerID();
		RocPennantTeamList teamList = local.GetLocal<RocPennantTeamList>(myPlayerID, seasonNum);		

		if (teamList == null)
		{
			return -1;
		}
		int league = -1;
		int no = 0;
		// League comes from the team's position in the stored list: the first six entries are
		// league 0 and the rest are league 1. For example, a team at index 7 is league 1. If no
		// entry matches, the position equals the list length, so the result then depends only on
		// how many teams are stored.
		foreach (RocPennantTeamInfo i in teamList.PennantTeamList)
		{
			if (playerID == i.PlayerId && npcFlag == i.NpcFlag)
			{
				break;
			}
			no++;
		}
		league = no < 6 ? 0 : 1;
		return league;
	}

	static public string GetTeamNameFromCache(int pntID,int playerID,int npcFlag)
	{
		int seasonNum = GetSeasonNumFromID(pntID);
		LocalPennantRoc local = new LocalPennantRoc();
		int myPlayerID = GetMyPlayerID();
		RocPennantTeamList teamList = local.GetLocal<RocPennantTeamList>(myPlayerID, seasonNum);

		if (teamList == null)
		{
			return string.Empty;

		}
		// Outside dummy-response mode, a stored list that belongs to a different pennant yields an
		// empty name instead of a stale one.
		if (!YTSNetManager.SharedInstance.IsServerDummyResponse)
		{
			if (teamList.PennantId != pntID)
			{
				return string.Empty;
			}
		}
		foreach (RocPennantTeamInfo i in teamList.PennantTeamList)
		{
			if (i.PlayerId == playerID && i.NpcFlag == npcFlag)
			{
				return i.TeamName;
			}
		}
		return string.Empty;
	}

	static public ulong GetCaptainIDFromCache(int pntID, int playerID, int npcFlag)
	{
		int seasonNum = GetSeasonNumFromID(pntID);
		LocalPennantRoc local = new LocalPennantRoc();
		int myPlayerID = GetMyPlayerID();
		RocPennantTeamList teamList = local.GetLocal<RocPennantTeamList>(myPlayerID, seasonNum);

		if (teamList == null)
		{
			return 0;

		}
		// The same pennant-ID guard as in GetTeamNameFromCache applies here, with 0 returned when
		// it fails.
		if (!YTSNetManager.SharedInstance.IsServerDummyResponse)
		{
			if (teamList.PennantId != pntID)
			{
				return 0;
			}
		}
		foreach (RocPennantTeamInfo i in teamList.PennantTeamList)
		{
			if (i.PlayerId == playerID && i.NpcFlag == npcFlag)
			{
				return i.LeaderCardId;
			}
		}
		return 0;
	}

	public static RocPennantNocheckGame[] GetNocheckGameListFromID(int pntID)
	{
		int seasonNum = GetSeasonNumFromID(pntID);
		LocalPennantRoc local = new LocalPennantRoc();
		int myPlayerID = GetMyPlayerID();
		RocPennantNocheckList gameListAll = local.GetLocal<RocPennantNocheckList>(myPlayerID, seasonNum);
		if (gameListAll == null)
		{
			// A missing local list gives an empty array rather than null. GetTeamRankFromLocal's
			// Array.Find then finds no match and returns -1.
			return new RocPennantNocheckGame[0];
		}

		return gameListAll.NocheckGame;
	}
	#endregion

	public static OfficialGame GetOfficialGame(int pntID, int gameNum)
	{
		OfficialGame off = OfficialGame.None;
		// Rookie pennants are always Pennant, whatever the game number.
		if (IsMyPennantClassRookieFromID(pntID))
		{
			off = GetOfficialGameRookie();
		}
		else
		{
			off = GetOfficialGameNormal(gameNum);
		}
		return off;
	}

	public static OfficialGame GetOfficialGameNormal(int gameNum)
	{
		OfficialGame off = OfficialGame.None;
		// Normal-season categories: below 51 is Pennant, 51 to 74 Interleague, 75 to 144 Pennant
		// again, 145 to 147 ClimaxFirst, 148 to 153 ClimaxFinal, and 154 and above ChampionSeries.
		if (gameNum < 51)
		{
			off = OfficialGame.Pennant;
		}
		else if (gameNum < 75)
		{
			off = OfficialGame.Interleague;
		}
		else if (gameNum < 145)
		{
			off = OfficialGame.Pennant;
		}
		else if (gameNum < 148)
		{
			off = OfficialGame.ClimaxFirst;
		}
		else if (gameNum < 154)
		{
			off = OfficialGame.ClimaxFinal;
		}
		else
		{
			off = OfficialGame.ChampionSeries;
		}

		return off;
	}
	
	public static OfficialGame GetOfficialGameRookie()
	{
		return OfficialGame.Pennant;
	}


	/// <summary>
	/// Event types 1, 2, 3, 6, 7, 8 and 15 map to Pennant before any class lookup. Types 4 and 5
	/// map to Interleague, or to Pennant in a rookie pennant. Types 9 and 10 map to ClimaxFirst, 11
	/// and 12 to ClimaxFinal, 13 and 14 to ChampionSeries, and anything else to None.
	/// </summary>
	public static OfficialGame ConvEventTypeToOffcialGame(int pntID,int eventType)
	{
		// デイリーMVPは所属がない人でも取れるので先に調べる。
        if (eventType == 1 || 
			eventType == 15 ||
			eventType == 8 ||
			eventType == 2 ||
			eventType == 3 ||
			eventType == 6 ||
			eventType == 7)
		{
			return OfficialGame.Pennant;
		}
		else
		{
			if ((eventType == 5 || 
					eventType == 4))
			{
				// This is the only branch that reads the pennant class, so only event types 4 and
				// 5 depend on pntID.
				if (IsMyPennantClassRookieFromID(pntID))
				{
					return OfficialGame.Pennant;
				}
				return OfficialGame.Interleague;
			}
			else if (eventType == 5)
			{
				return OfficialGame.Interleague;
			}
			else if (eventType == 9 || eventType == 10)
			{
				return OfficialGame.ClimaxFirst;
			}
			else if (eventType == 11 || eventType == 12)
			{
				return OfficialGame.ClimaxFinal;
			}
			else if (eventType == 13 || eventType == 14)
			{
				return OfficialGame.ChampionSeries;
			}
			else
			{
				return OfficialGame.None;
            }
        }
	}

	/// <summary>
	/// Same mapping as ConvEventTypeToOffcialGame but without the class lookup, so types 4 and 5
	/// always map to Interleague.
	/// </summary>
	public static OfficialGame ConvEventTypeToOffcialGameNormal(int eventType)
	{
		// デイリーMVPは所属がない人でも取れるので先に調べる。
		if (eventType == 1 ||
			eventType == 15 ||
			eventType == 8 ||
			eventType == 2 ||
			eventType == 3 ||
			eventType == 6 ||
			eventType == 7)
		{
			return OfficialGame.Pennant;
		}
		else
		{
			if ((eventType == 5 ||
					  eventType == 4))
			{
				return OfficialGame.Interleague;
			}
			else if (eventType == 5)
			{
				return OfficialGame.Interleague;
			}
			else if (eventType == 9 || eventType == 10)
			{
				return OfficialGame.ClimaxFirst;
			}
			else if (eventType == 11 || eventType == 12)
			{
				return OfficialGame.ClimaxFinal;
			}
			else if (eventType == 13 || eventType == 14)
			{
				return OfficialGame.ChampionSeries;
			}
			else
			{
				return OfficialGame.None;
			}
		}
	}

	public static string GetOfficialGameName(int pntID, int eventType)
	{
		OfficialGame official = ConvEventTypeToOffcialGame(pntID, eventType);
		// The localized name is chosen by the enum's integer value.
		return PennantLocalizeText.GetOfficialGameName((int)official);
    }


	static public int GetBeginGameNumFromOfficialGame(OfficialGame official)
	{
		// Returns the first game number of each category in a normal season, matching the
		// thresholds in GetOfficialGameNormal. None and any other value give -1.
		if (official == OfficialGame.Pennant)
		{
			return 1;
		}
		else if (official == OfficialGame.Interleague)
		{
			return 51;
		}
		else if (official == OfficialGame.ClimaxFirst)
		{
			return 145;
		}
		else if (official == OfficialGame.ClimaxFinal)
		{
			return 148;
		}
		else if (official == OfficialGame.ChampionSeries)
		{
			return 154;
		}

		return -1;
	}

	public static int GetSectionNum(int pntID, int gameNum)
	{
		bool isRookie = IsMyPennantClassRookieFromID(pntID);
		return GetSectionNum(gameNum, isRookie);

	}
	public static int GetSectionNum(int gameNum, bool isRookie)
	{
		// The day is computed first. Master-data paragraphs count sections across the whole
		// season, and subtracting (day - 1) * MaxSectionNumInDay turns one into a section within
		// the day.
		int day = PennantHelper.GetDayInSeasonFromGameNum(gameNum, isRookie);

		if (isRookie)
		{
			Tm_team_combination_rookie_list combInfo = YTSParams.GetTeamCombinationRookie(gameNum);
			if (combInfo == null)
			{
				// A rookie game with no master-data row is reported as section 1.
				return 1;
			}
			else
			{
				return combInfo.paragraph - (day - 1) * PennantDefine.MaxSectionNumInDay;
			}
		}

		// For normal seasons, days 1 to 6 start below 145 and read sections from master data. Day
		// 7 starts at 145 and uses fixed sections instead: 2 below game 148, 3 below 154, and 4
		// after that.
		int startGameNum = GetStartGameNumOffset(day);


		if (startGameNum < 145)
		{
			Tm_team_combination_list combInfo = YTSParams.GetTeamCombination(gameNum);
			return combInfo.paragraph - (day - 1) * PennantDefine.MaxSectionNumInDay;
		}


		int section = 0;
		if (gameNum < 148)
		{
			section = 2;
		}
		else if (gameNum < 154)
		{
			section = 3;
		}
		else
		{
			section = 4;
		}
		return section;

	}


	/// <summary>
	/// First game number of each normal-season day, matching GetDayInSeasonNormalFromGameNum. Day 0
	/// gives 0, day 7 gives 145, and any other day gives 160.
	/// </summary>
	static public int GetStartGameNumOffset(int day)
	{
		int startGame;
		if (day == 0)
		{
			startGame = 0;
		}
		else if (day == 1)
		{
			startGame = 1;
		}
		else if (day == 2)
		{
			startGame = 26;
		}
		else if (day == 3)
		{
			startGame = 51;
		}
		else if (day == 4)
		{
			startGame = 75;
		}
		else if (day == 5)
		{
			startGame = 100;
		}
		else if (day == 6)
		{
			startGame = 125;
		}
		else if (day == 7)
		{
			startGame = 145;
		}
		else
		{
			startGame = 160;
		}

		return startGame;
	}

	/// <summary>
	/// Rookie start games shift by one from day 4 on (76, 101, 126), matching the rookie day
	/// thresholds. Any day outside 0 to 6 gives 145.
	/// </summary>
	static public int GetStartGameNumOffsetRookie(int day)
	{
		int startGame;
		if (day == 0)
		{
			startGame = 0;
		}
		else if (day == 1)
		{
			startGame = 1;
		}
		else if (day == 2)
		{
			startGame = 26;
		}
		else if (day == 3)
		{
			startGame = 51;
		}
		else if (day == 4)
		{
			startGame = 76;
		}
		else if (day == 5)
		{
			startGame = 101;
		}
		else if (day == 6)
		{
			startGame = 126;
		}
		else
		{
			startGame = 145;
		}
		return startGame;
	}

	/// <summary>
	/// Counts the master-data rows that share this game's paragraph, which is the number of games
	/// in its section.
	/// </summary>
	public static int GetGameNumInSection(int gameNum, bool bRookie)
	{
		if (bRookie)
		{
			Tm_team_combination_rookie_list rookieCombInfo = YTSParams.GetTeamCombinationRookie(gameNum);
			Tm_team_combination_rookie_list[] rookieArray = YTSApp.SharedInstance.ParamManager.GetParam<Tm_team_combination_rookie>().items;
			Tm_team_combination_rookie_list[] selectedArray;
			selectedArray = Array.FindAll(rookieArray, delegate(Tm_team_combination_rookie_list i) { return i.paragraph == rookieCombInfo.paragraph; });
			return selectedArray.Length;

		}

		Tm_team_combination_list combInfo = YTSParams.GetTeamCombination(gameNum);
		if (combInfo != null)
		{
			Tm_team_combination_list[] combArray = YTSApp.SharedInstance.ParamManager.GetParam<Tm_team_combination>().items;
			Tm_team_combination_list[] selectedArray;
			selectedArray = Array.FindAll(combArray, delegate(Tm_team_combination_list i) { return i.paragraph == combInfo.paragraph; });

			return selectedArray.Length;
		}

		// Normal games with no master-data row get fixed counts: 3 below game 148 and 6 from there
		// on.
		int section = 0;
		if (gameNum < 148)
		{
			section = 3;
		}
		else if (gameNum < 154)
		{
			section = 6;
			
		}
		else
		{
			section = 6;

        }
		return section;
    }

	
	
	public static int GetGameNumInSection(bool bRookie, int day, int sectionNum)
	{
		// Rebuilds the season-wide paragraph from a day and a section within it, the inverse of
		// GetSectionNum. For example, day 2 with section 3 gives 3 + MaxSectionNumInDay.
		int paragraph = sectionNum + (day - 1) * PennantDefine.MaxSectionNumInDay;
		if (bRookie)
		{
			Tm_team_combination_rookie_list[] rookieArray = YTSApp.SharedInstance.ParamManager.GetParam<Tm_team_combination_rookie>().items;
			Tm_team_combination_rookie_list[] selectedArray;
			selectedArray = Array.FindAll(rookieArray, delegate(Tm_team_combination_rookie_list i) { return i.paragraph == paragraph; });
			return selectedArray.Length;
		}

		// Normal days 1 to 6 count rows in master data. From day 7 on, section 2 has 3 games,
		// sections 3 and 4 have 6, and any other section gives -1.
		if (day < 7)
		{
			Tm_team_combination_list[] combArray = YTSApp.SharedInstance.ParamManager.GetParam<Tm_team_combination>().items;
			Tm_team_combination_list[] selectedArray;
			selectedArray = Array.FindAll(combArray, delegate(Tm_team_combination_list i) { return i.paragraph == paragraph; });

			return selectedArray.Length;
		}
		int section = 0;
		if (sectionNum == 2)
		{
			section = 3;
		}
		else if (sectionNum == 3)
		{
			section = 6;
			
		}
		else if (sectionNum == 4)
		{
			section = 6;

		}
		else
		{
			section = - 1;
        }
		return section;
	}


	public static int GetMaxSectionNumInDay(bool bRookie, int day)
	{
		if (bRookie)
		{
			Tm_team_combination_rookie_list[] rookieArray = YTSApp.SharedInstance.ParamManager.GetParam<Tm_team_combination_rookie>().items;
			Tm_team_combination_rookie_list[] selectedArray;
			selectedArray = Array.FindAll(rookieArray, delegate(Tm_team_combination_rookie_list i) { return i.days == day; });
	
			// Finds the highest paragraph among the day's rows and folds it back to a within-day
			// section number with ((max - 1) % MaxSectionNumInDay) + 1. That folded value is the
			// day's section count.
			int maxLongGame = -1;
			foreach (Tm_team_combination_rookie_list item in selectedArray)
			{
				if (maxLongGame < item.paragraph)
				{
					maxLongGame = item.paragraph;
				}
			}

			return ((maxLongGame - 1) % PennantDefine.MaxSectionNumInDay) + 1;

		}

		if (day < 7)
		{
			Tm_team_combination_list[] combArray = YTSApp.SharedInstance.ParamManager.GetParam<Tm_team_combination>().items;
			Tm_team_combination_list[] selectedArray;
			selectedArray = Array.FindAll(combArray, delegate(Tm_team_combination_list i) { return i.days == day; });
			
			int maxLongGame = -1;
			foreach(Tm_team_combination_list item in selectedArray)
			{
				if (maxLongGame < item.paragraph)
				{
					maxLongGame = item.paragraph;
				}
			}

			return ((maxLongGame - 1) % PennantDefine.MaxSectionNumInDay) + 1;

        }
		// Normal days from 7 on report a fixed 4 sections, the highest of the fixed section
		// numbers 2 to 4 used for those days.
		return 4;
	}

	public static bool IsDailyMVP(int pntID, int mvpType)
	{
		bool isRookie = IsMyPennantClassRookieFromID(pntID);
		return IsDailyMVP(mvpType,isRookie);
	}

	public static bool IsDailyMVP(int mvpType, bool bRookie)
	{
		// MVP types 0, 1, 3 and 4 are daily in every class. Type 2 is daily only in a rookie
		// pennant.
		if (mvpType == 0
			|| mvpType == 1
			|| mvpType == 3
			|| mvpType == 4)
		{
			return true;
		}
		else if (mvpType == 2 && bRookie)
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// 目標勝利数トップ勝利数との差を計算
	/// </summary>
	/// <returns>The games behind.</returns>
	/// <param name="topWins">Top wins.</param>
	/// <param name="targetWins">Target wins.</param>
	/// <param name="topLosses">Top losses.</param>
	/// <param name="targetLosses">Target losses.</param>
	public static float CalcGamesBehind(int topWins, int targetWins, int topLosses, int targetLosses)
	{
		// Games behind is half the sum of the win gap and the loss gap. For example, a top team at
		// 50-30 and a target at 45-33 give (5 + 3) / 2 = 4.0. The result is negative when the
		// target is ahead.
		return ((float)(topWins - targetWins + (targetLosses - topLosses))) / 2.0f;
	}

	static public int ToOfficialGameNum(int pntID,int gameNum)
	{
		// Rookie game numbers already run from 1 across the whole season, so they are returned
		// unchanged.
		if (IsMyPennantClassRookieFromID(pntID))
		{
			return gameNum;
		}

		OfficialGame off = GetOfficialGameNormal(gameNum);
		int result = -1;
		// Each category is renumbered to start at 1: game 51 becomes Interleague 1, game 145
		// ClimaxFirst 1, game 148 ClimaxFinal 1 and game 154 ChampionSeries 1. The second Pennant
		// block keeps its raw numbers, so game 75 stays 75.
		switch (off)
		{
			case OfficialGame.Pennant:
				result = gameNum;
				break;
			case OfficialGame.Interleague:
                result = gameNum - 50;
                break;
			case OfficialGame.ClimaxFirst:
				result = gameNum - 144;
				break;
			case OfficialGame.ClimaxFinal:
				result = gameNum - 147;
				break;
			case OfficialGame.ChampionSeries:
				result = gameNum - 153;
				break;
			default:
				result = -1;
				break;
		}
		return result;
		
	}

	public static void DispDigest(int pntID, RocPennantGameDigest ro, UnityEngine.GameObject parent, Action didEndDigest)
	{
		// The digest's FastFunTeamId and LastFunTeamId are used as indexes into the stored team
		// list. When no list is stored, the side keeps ID 0 and an empty name.
		RocPennantTeamInfo teamF = GetTeamInfoFromCache(pntID, ro.FastFunTeamId);
		int fastFunTeamId = 0;
		string fastTeamName = string.Empty;
		if (teamF != null)
		{
			fastFunTeamId = teamF.FunTeamId;
			fastTeamName = teamF.TeamName;
		}
		RocPennantTeamInfo teamL = GetTeamInfoFromCache(pntID, ro.LastFunTeamId);
		int lastFunTeamId = 0;
		string lastTeamName = string.Empty;
		if (teamL != null)
		{
			lastFunTeamId = teamL.FunTeamId;
			lastTeamName = teamL.TeamName;
		}

		// The team IDs and names are written back into the response before the screen opens, so
		// the digest screen reads the resolved values. didEndDigest is passed through unchanged.
		ro.UpdateTeamNameAndFunId(fastFunTeamId, fastTeamName, lastFunTeamId, lastTeamName);

		Screen_Digest.Open(parent, ro, didEndDigest);
	}
}
