/*
 * Fills the pennant header labels. InitDisp sets everything from the list data, UpdateDisp
 * overwrites the record after each viewed match, and ChangeWhenRemiere redoes only the title. The
 * fields keep the season, class, rank and gap last shown, so a match without a ranking reuses the
 * previous rank and gap.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// 試合一覧上部の成績表示(年度・戦績・順位・ゲーム差・次の公式戦).
/// </summary>
public class View_PennantResultInfo : YTSView
{
	private int seasonNum;
	private int pennantClass;
	/// <summary>
	/// Last rank given to UpdateRecord, reused by UpdateDisp when MyTeamRanking is 0 or less.
	/// </summary>
	private int rank;
	private int gamesBehind;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 表示の初期化
	/// </summary>
	/// <param name="recordStr">戦績("試合数,勝,敗")</param>
	/// <param name="rank">順位</param>
	/// <param name="seasonNum">期数</param>
	/// <param name="pennantClass">ペナントクラス</param>
	/// <param name="gamesBehind">首位とのゲーム差</param>
	/// <param name="nextEventNum">次のイベント番号</param>
	public void InitDisp(string recordStr, int rank, int seasonNum, int pennantClass, int gamesBehind, int nextEventNum)
	{
		InitInternalLabel();
		InitInternalSprite();

		this.seasonNum = seasonNum;
		this.pennantClass = pennantClass;

		UpdateTitle();
		// An empty record string shows a zero record instead of being passed to ShapeRecord.
		UpdateRecord(string.IsNullOrEmpty(recordStr) ? PennantLocalizeText.GetGameRecordStr(0, 0, 0) : PennantHelper.ShapeRecord(recordStr), rank, gamesBehind);

		OfficialGame nextGame = PennantHelper.ConvEventTypeToOffcialGameNormal(nextEventNum);
		Labels["PGM_NextGame"].text = PennantLocalizeText.GetOfficialGameName((int)nextGame);
	}

	/// <summary>
	/// 確認した試合の結果で戦績を更新する
	/// </summary>
	public void UpdateDisp(MatchInfo info)
	{
		if (info == null || info.MyTeamWinNum < 0)
		{
			return;
		}

		// A season of 0 or less keeps the title; e.g. season 5 over a shown 4 switches both the
		// season and the class.
		if (info.SeasonNum > 0 && info.SeasonNum != this.seasonNum)
		{
			this.seasonNum = info.SeasonNum;
			this.pennantClass = PennantHelper.GetPennantClassFromSeason(info.SeasonNum);
			UpdateTitle();
		}

		// イベント・まとめた試合は順位を持たないので前回の順位のまま
		bool hasRank = info.MyTeamRanking > 0;
		UpdateRecord(PennantLocalizeText.GetGameRecordStr(info.MyTeamWinNum, info.MyTeamLoseNum, info.MyTeamDrawNum), hasRank ? info.MyTeamRanking : this.rank, hasRank ? info.MyTeamGamesBehind : this.gamesBehind);
	}

	/// <summary>
	/// クラス変更(プレミア昇格・降格)の本番切替時に、現在のクラスで年度表記を直す
	/// </summary>
	public void ChangeWhenRemiere()
	{
		this.pennantClass = YTSApp.SharedInstance.MyUser.Info.Static.PennantClass;
		UpdateTitle();
	}

	private void UpdateTitle()
	{
		Labels["PGM_SeasonTitle"].text = PennantHelper.GetTitleStr(this.seasonNum, this.pennantClass);
	}

	/// <param name="recordText">表示する戦績("○勝○敗○分")</param>
	private void UpdateRecord(string recordText, int rank, int gamesBehind)
	{
		string none = PennantLocalizeText.GetNoneStr();
		this.rank = rank;
		this.gamesBehind = gamesBehind;

		Labels["PGM_Record"].text = recordText;
		Labels["PGM_Rank"].text = (rank > 0) ? PennantLocalizeText.GetRankString(rank) : none;
		// Rank 1, an unranked team or a gap of 0 shows the none text instead of a number.
		Labels["PGM_GamesBehind"].text = (rank > 1 && gamesBehind > 0) ? gamesBehind.ToString() : none;
	}
}
