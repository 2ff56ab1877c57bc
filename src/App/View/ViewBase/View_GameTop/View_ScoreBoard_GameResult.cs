/*
 * Builds the scoreboard's game-result list from a GameScore. InitView first decides whether the
 * viewing player took part in the game (m_bMyTeamAffect) and on which side (m_myTeamAttackSide).
 * It then appends rows in a fixed order: outcome, win/save/loss pitchers, home runs and relief
 * pitchers for each side, points gained, special effects and team colors. Each row goes through
 * AddListItem or AddListItemTC, which create a prefab in the grid and call its Init; the bMyTeam
 * flag picks the highlighted background. Most row text is parsed from comma-separated GameScore
 * strings. After layout, DisableScroll stops dragging when every row fits in the clip area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using PELDETRO;
using PELDETRO.Raid;
using PELDETRO.Net;

/// <summary>
/// スコアボード画面「試合結果」
/// </summary>
public class View_ScoreBoard_GameResult : MCView
{
	/// <summary>
	/// リスト
	/// </summary>
	public UIList grid;
	/// <summary>
	/// リスト項目
	/// </summary>
	public GameObject listItem;

	/// <summary>
	/// リスト項目
	/// </summary>
	public GameObject listItemTC;

	/// <summary>
	/// アドバイスボタン
	/// </summary>
	public GameObject AdviceButton;

	/// <summary>
	/// GetMyTeamAttackSide returns Bottom whenever the top team is not the player's, including
	/// games the player did not play in. For that reason IsMyTeam and IsMyTeamVictory check
	/// m_bMyTeamAffect first.
	/// </summary>
	private ScoreBoard.AttackSide m_myTeamAttackSide;


	/// <summary>
	/// 自チームに関係アリか。
	/// </summary>
	private bool m_bMyTeamAffect = true;


	/// <summary>
	/// リストに表示するTCの上限数。この数量以上だと「他〇色」と表示される。
	/// </summary>
	private int MAX_DISP_TC_NUM = 10;


	#region MonoBehaviour
	/// <summary>
	/// 解放時処理
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	#endregion

	#region Custom Method
	/// <summary>
	/// 初期表示
	/// </summary>
	/// <param name="gs">試合結果</param>
	/// <param name="sbType">スコアボード種別</param>
	/// <param name="attackInfo">相手情報</param>
	public void InitView(GameScore gs, ScoreBoardType sbType, PELDETRO.Raid.RaidAttackInfo attackInfo)
	{
		//自チームの結果を表示するか
		m_bMyTeamAffect = IsMyTeamAffect(gs.FastPlayerId, gs.FastNpcFlag, gs.LastPlayerId, gs.LastNpcFlag);
		// Both fields are set before any row is built, because the string helpers and the
		// highlight checks read them.
		m_myTeamAttackSide = GetMyTeamAttackSide(gs.FastPlayerId, gs.FastNpcFlag);

		//リスト項目初期化
		grid.ClearItems(true);

		//試合結果
		string itemName = String.Empty;
		string result = String.Empty;

		//勝敗
		itemName = Localization.instance["SCOREBOARD_RESULT_TITLE_0"];
		result = this.GetMatchInfoStr(gs, sbType);
		this.AddListItem(itemName, result, this.IsMyTeam(m_myTeamAttackSide));

		//勝投手
		itemName = Localization.instance["SCOREBOARD_RESULT_TITLE_1"];
		result = this.GetPitcherInfoStr(gs.WinPlayersTemplateId, sbType);
		// The win and save rows are highlighted only when the player's side scored strictly more.
		this.AddListItem(itemName, result, this.IsMyTeamVictory(gs.FastPoint, gs.LastPoint) && m_bMyTeamAffect);

		//セーブ
		itemName = Localization.instance["SCOREBOARD_RESULT_TITLE_2"];
		result = this.GetPitcherInfoStr(gs.SavesPlayersTemplateId, sbType);
		this.AddListItem(itemName, result, this.IsMyTeamVictory(gs.FastPoint, gs.LastPoint) && m_bMyTeamAffect);

		//敗投手
		itemName = Localization.instance["SCOREBOARD_RESULT_TITLE_3"];
		result = this.GetPitcherInfoStr(gs.LossesPlayersTemplateId, sbType);
		// The loss row is highlighted whenever the player took part and did not win, so a draw
		// highlights it too.
		this.AddListItem(itemName, result, !this.IsMyTeamVictory(gs.FastPoint, gs.LastPoint) && m_bMyTeamAffect);

		//先攻本塁打
		itemName = Localization.instance["SCOREBOARD_RESULT_TITLE_4"];
		result = this.GetHomerInfoStr(gs.FastHomeRuns, sbType);
		this.AddListItem(itemName, result, IsMyTeam(ScoreBoard.AttackSide.Top));

		//後攻本塁打
		itemName = String.Empty;
		// The second row of each pair has an empty heading, so the bottom side reads as a
		// continuation of the top side's heading.
		result = this.GetHomerInfoStr(gs.LastHomeRuns, sbType);
		this.AddListItem(itemName, result, IsMyTeam(ScoreBoard.AttackSide.Bottom));

		//先攻救援投手
		itemName = Localization.instance["SCOREBOARD_RESULT_TITLE_5"];
		result = this.GetRelayPitcherStr(gs.FastPitcher);
		this.AddListItem(itemName, result, IsMyTeam(ScoreBoard.AttackSide.Top));

		//後攻救援投手
		itemName = String.Empty;
		result = this.GetRelayPitcherStr(gs.LastPitcher);
		this.AddListItem(itemName, result, IsMyTeam(ScoreBoard.AttackSide.Bottom));

		// 獲得ポイント
		itemName = Localization.instance["SCOREBOARD_RESULT_TITLE_6"];
		result = this.GetGainPointStr(gs, sbType, attackInfo);
		this.AddListItem(itemName, result, IsMyTeam(this.m_myTeamAttackSide));

		//特殊効果
		AddSpecialEffect(gs);

		//TC
		AddTeamColor(gs.FastTeamColor, ScoreBoard.AttackSide.Top);
		AddTeamColor(gs.LastTeamColor, ScoreBoard.AttackSide.Bottom);

		grid.Reposition(true);
		// Started as a coroutine so that the height check runs a frame after Reposition.
		StartCoroutine(DisableScroll());
	}

	/// <summary>
	/// スクロール無効化制御。
	/// </summary>
	/// <returns>待ち</returns>
	private IEnumerator DisableScroll()
	{
		yield return null;

		// NGUI's clipRange.w is the panel's clip height, and LocalCellHeight is summed over every
		// row.
		float scrollHeight = this.gameObject.GetComponentInChildren<UIPanel>().clipRange.w;
		float totalHeight = 0.0f;
		foreach( UIListItem item in this.grid.Items ) {
			totalHeight += item.LocalCellHeight;
		}
		// A zero drag scale stops dragging on both axes. For example, 5 rows of 60 total 300,
		// which is below a clip height of 400, so the list is frozen.
		if( totalHeight < scrollHeight ) {
			//列の幅がスクロール幅以下であれば、スクロールをしないようにする
			this.gameObject.GetComponentInChildren<UIDraggablePanel>().scale = Vector3.zero;
		}
	}

	/// <summary>
	/// 勝敗メッセージを取得
	/// </summary>
	/// <param name="gs">ゲーム結果</param>
	/// <param name="sbType">スコアボード種別</param>
	/// <returns>勝敗メッセージ</returns>
	private string GetMatchInfoStr(GameScore gs, ScoreBoardType sbType)
	{
		// The outcome row is blank when the player did not take part, and for Mission and Raid
		// boards.
		if (!m_bMyTeamAffect || sbType == ScoreBoardType.Mission || sbType == ScoreBoardType.Raid)
		{
			return string.Empty;
		}
		
		string retStr = string.Empty;
		// OwnerVersus always reads FastRecord and passes its first three fields, as integers, to
		// GetGameRecordStr. Other types pass the player's side's record to ShapeRecord.
		if (sbType == ScoreBoardType.OwnerVersus)
		{
			//オーナーバーサス。このとき先攻で固定
			string[] record = PennantHelper.SplitRecord(gs.FastRecord);
			retStr = PennantLocalizeText.GetGameRecordStr(int.Parse(record[0]), int.Parse(record[1]), int.Parse(record[2]));
		}
		else if(m_myTeamAttackSide == ScoreBoard.AttackSide.Top)
		{
			//先攻
			retStr = PennantHelper.ShapeRecord(gs.FastRecord);
		}
		else
		{
			//後攻
			retStr = PennantHelper.ShapeRecord(gs.LastRecord);
		}

		return retStr;
	}

	/// <summary>
	/// 投手結果メッセージを取得
	/// </summary>
	/// <param name="pitcherInfoStr">投手情報文字列</param>
	/// <param name="sbType">スコアボード種別</param>
	/// <returns>投手結果メッセージ情報</returns>
	private string GetPitcherInfoStr(string pitcherInfoStr, ScoreBoardType sbType)
	{
		if (pitcherInfoStr == String.Empty)
		{
			return String.Empty;
		}

		// Field 0 is the pitcher ID, and ID 0 means no pitcher, which gives an empty row text.
		string[] pitcherInfo = pitcherInfoStr.Split(',');
		ulong pitcherId = ulong.Parse(pitcherInfo[0]);
		if (pitcherId == 0)
		{
			return String.Empty;
		}

		StringBuilder sb = new StringBuilder();

		sb.Append(PennantHelper.GetPlayerFullName(pitcherId));
		// Fields 1 to 3 are appended as the pitcher's record only for Normal games the player took
		// part in.
		if (sbType == ScoreBoardType.Normal && m_bMyTeamAffect)
		{
			string record = string.Format(Localization.instance["SCOREBOARD_PITCHER_RECORD"], pitcherInfo[1], pitcherInfo[2], pitcherInfo[3]);
			sb.Append(record);
		}

		return sb.ToString();
	}

	/// <summary>
	/// 本塁打結果メッセージを取得
	/// </summary>
	/// <param name="homersStr">本塁打結果情報文字列</param>
	/// <param name="sbType">スコアボード種別</param>
	/// <returns>本塁打結果メッセージ</returns>
	private string GetHomerInfoStr(string homersStr, ScoreBoardType sbType)
	{
		if (homersStr == String.Empty)
		{
			return String.Empty;
		}
		// The home-run list comes in groups of four fields: ID, number, inning and score. Eight
		// fields therefore give two entries joined by ", ".
		string[] homerInfo = homersStr.Split(',');

		StringBuilder sb = new StringBuilder();
		sb.Append(GetHomerInfoStr(homerInfo[0], homerInfo[1], homerInfo[2], homerInfo[3], sbType));
		for (int i = 4; i < homerInfo.Length; i += 4)
		{
			sb.Append(", ");
			sb.Append(GetHomerInfoStr(homerInfo[i], homerInfo[i + 1], homerInfo[i + 2], homerInfo[i + 3], sbType));
		}
		
		return sb.ToString();
	}

	/// <summary>
	/// 本塁打結果メッセージを取得
	/// </summary>
	/// <param name="id">選手ID</param>
	/// <param name="num">何号</param>
	/// <param name="inning">回</param>
	/// <param name="score">得点</param>
	/// <param name="sbType">スコアボード種別</param>
	/// <returns></returns>
	private string GetHomerInfoStr(string id, string num, string inning, string score, ScoreBoardType sbType)
	{
		ulong playerId = ulong.Parse(id);
		if (playerId == 0)
		{
			return String.Empty;
		}

		StringBuilder sb = new StringBuilder();

		sb.Append(PennantHelper.GetPlayerFullName(playerId));
		// The home-run number is added only for Normal games involving the player; the inning and
		// home-run kind are always added in parentheses.
		if (sbType == ScoreBoardType.Normal && m_bMyTeamAffect)
		{
			sb.Append(PennantLocalizeText.GetHomerunNumStr(int.Parse(num)));
		}
		sb.Append("(");
		sb.Append(PennantLocalizeText.GetInningNumStr(int.Parse(inning)));
		sb.Append(PennantLocalizeText.GetHomerunNameStr(int.Parse(score)));
		sb.Append(")");
		
		return sb.ToString();
	}

	/// <summary>
	/// リリーフ選手名を取得
	/// </summary>
	/// <param name="idStr">選手ID</param>
	/// <returns>リリーフ選手名</returns>
	private string GetRelayPitcherStr(string idStr)
	{
		if (idStr == String.Empty)
		{
			return String.Empty;
		}
		// Relief pitchers are chained with "→" using GetPlayerMyouji. If the first ID is 0 the
		// whole text is empty; later zero IDs are skipped, so "11,0,12" gives two names.
		string[] id = idStr.Split(',');
		
		ulong playerId = ulong.Parse(id[0]);
		if (playerId == 0)
		{
			return String.Empty;
		}

		StringBuilder sb = new StringBuilder();
		
		sb.Append(PennantHelper.GetPlayerMyouji(playerId));

		for (int i = 1; i < id.Length; ++i)
		{
			playerId = ulong.Parse(id[i]);
			if (playerId == 0)
			{
				continue;
			}
			sb.Append("→");
			sb.Append(PennantHelper.GetPlayerMyouji(playerId));
		}

		return sb.ToString();
	}

	/// <summary>
	/// 獲得ポイント文字列取得。
	/// </summary>
	/// <param name="gs">試合結果</param>
	/// <param name="sbType">スコアボード種別</param>
	/// <returns>獲得ポイント文字列</returns>
	private string GetGainPointStr(GameScore gs, ScoreBoardType sbType, PELDETRO.Raid.RaidAttackInfo attackInfo)
	{
		// Mission and OwnerVersus show nothing. Normal shows the player's side's points only when
		// the player took part. Any other type is treated as a raid attack using LastGainYp: event
		// raids print the raw value followed by "EP", and other raids use the GAIN_SP_VAL format.
		if (sbType == ScoreBoardType.Mission || sbType == ScoreBoardType.OwnerVersus)
		{
			return string.Empty;
		}
		else if (sbType == ScoreBoardType.Normal)
		{
			if (this.m_bMyTeamAffect)
			{
				return GainRewardPointStr(gs);
			}
			else
			{
				return string.Empty;
			}
		}
		else
		{
			// レイド攻撃
			string gainPoint = gs.LastGainYp;
			return attackInfo.IsEvent ? string.Format("{0}EP", gainPoint) : GainRaidPointStr(gainPoint);
		}
	}

	/// <summary>
	/// 獲得報酬ポイント文字列取得。
	/// </summary>
	/// <param name="gs">試合結果</param>
	/// <returns>獲得報酬ポイント文字列</returns>
	private string GainRewardPointStr(GameScore gs)
	{
		string gainPoint;
		// The player's side chooses between FastGainYp and LastGainYp.
		if( this.m_myTeamAttackSide == ScoreBoard.AttackSide.Top ) {
			gainPoint = gs.FastGainYp;
		}
		else {
			gainPoint = gs.LastGainYp;
		}
		return string.Format( Localization.instance["GAIN_YP_VAL"], gainPoint );
	}

	/// <summary>
	/// 獲得レイドポイント文字列取得。
	/// </summary>
	/// <param name="gainPoint">獲得レイドポイント</param>
	/// <returns>獲得レイドポイント文字列</returns>
	private string GainRaidPointStr(string gainPoint)
	{
		return string.Format(Localization.instance["GAIN_SP_VAL"], gainPoint);
	}

	/// <summary>
	/// TC情報をグリッドに加える。
	/// </summary>
	/// <param name="teamColorStr">使用TC情報文字列</param>
	/// <param name="attackSide">攻守</param>
	private void AddTeamColor(string teamColorStr, ScoreBoard.AttackSide attackSide)
	{
		// Every ID is parsed and looked up first, so the summary row can report how many colors
		// were left out.
		if (teamColorStr == string.Empty) {
			return;
		}

		string[] teamColorIdStr = teamColorStr.Split(',');
		List<Tm_team_color_list> teamColorList = new List<Tm_team_color_list>();
		foreach(string strId in teamColorIdStr) {
			teamColorList.Add( YTSParams.GetTeamColorData( int.Parse( strId ) ) );
		}

		//自チームか
		bool isMyTeam = IsMyTeam(attackSide);

		//見出し
		string item = Localization.instance["SCOREBOARD_RESULT_TITLE_7"];
		int dispCount = 0;
		foreach(Tm_team_color_list teamColor in teamColorList ) {
			// After MAX_DISP_TC_NUM rows, one summary row shows the remaining count and the loop
			// ends. For example, 13 colors give 10 team-color rows plus a summary with 3.
			if( dispCount >= MAX_DISP_TC_NUM ) {
				string result = string.Format( Localization.instance["SCOREBOARD_TEAM_COLOR"], teamColorList.Count - MAX_DISP_TC_NUM );
				this.AddListItem( string.Empty, result, isMyTeam );
				break;
			}
			//TCを表示
			string tcName = GetTeamColorName(teamColor.team_color_id);
			AddListItemTC(item, tcName, teamColor.rank, isMyTeam);
			// Only the first team-color row carries the heading; later rows get an empty one.
			item = string.Empty;
			dispCount++;
		}
	}

	/// <summary>
	/// 特殊効果の追加。
	/// </summary>
	/// <param name="gs">試合結果</param>
	private void AddSpecialEffect( GameScore gs )
	{
		int count = 0;
		// Every enum value is visited in declaration order, and only effects the GameScore marks
		// for display add a row. The first added row gets the heading, and every such row is
		// highlighted.
		foreach( GameScore.SpecialEffectType type in Enum.GetValues(typeof(GameScore.SpecialEffectType) ) ) {
			if( ! gs.IsDispSpecialEffect(type) ) {
				continue;
			}
			string item = ( count > 0 ) ? string.Empty : Localization.instance["SCOREBOARD_SPECIAL_EFFECT"];
			string result = gs.SpecialEffectDispStr(type);
			AddListItem( item, result, true );
			count++;
		}
	}

	/// <summary>
	/// 自分に関連する試合かを取得。
	/// </summary>
	/// <param name="topPlayerID">先攻チーム選手ID</param>
	/// <param name="topNpcFlag">先攻がNPCか</param>
	/// <param name="bottomPlayerID">後攻チーム選手ID</param>
	/// <param name="bottomNpcFlag">後攻がNPCか</param>
	/// <returns>自分に関連する試合か</returns>
	private bool IsMyTeamAffect( int topPlayerID, int topNpcFlag, int bottomPlayerID, int bottomNpcFlag )
	{
		return PennantHelper.IsMyself( topPlayerID, topNpcFlag ) || PennantHelper.IsMyself( bottomPlayerID, bottomNpcFlag );
	}

	/// <summary>
	/// 分析チーム何側かを取得。
	/// </summary>
	/// <param name="topPlayerID">先攻チーム選手ID</param>
	/// <param name="topNpcFlag">先攻チームNPCフラグ</param>
	/// <returns>分析チーム攻撃サイド</returns>
	private ScoreBoard.AttackSide GetMyTeamAttackSide( int topPlayerID, int topNpcFlag )
	{
		return ( PennantHelper.IsMyself( topPlayerID, topNpcFlag ) ) ? ScoreBoard.AttackSide.Top : ScoreBoard.AttackSide.Bottom;
	}

	/// <summary>
	/// 指定サイドが自チームか。
	/// </summary>
	/// <param name="attackSide">確認したいサイド</param>
	/// <returns>自分チームである場合は真</returns>
	private bool IsMyTeam(ScoreBoard.AttackSide attackSide)
	{
		// A game without the player highlights neither side.
		if( !this.m_bMyTeamAffect ) {
			return false;
		}
		return ( this.m_myTeamAttackSide == attackSide );
	}

	/// <summary>
	/// 自チームが勝利を取っているか。
	/// </summary>
	/// <param name="topScore">先攻スコア</param>
	/// <param name="bottomScore">後攻スコア</param>
	/// <returns>自チームが勝利指定の場合は真</returns>
	private bool IsMyTeamVictory( int topScore, int bottomScore )
	{
		if( !this.m_bMyTeamAffect ) {
			return false;
		}
		// The comparison is strict, so a draw counts as not winning.
		if( this.m_myTeamAttackSide == ScoreBoard.AttackSide.Top ) {
			return ( topScore > bottomScore );
		}
		return ( bottomScore > topScore );
	}

	/// <summary>
	/// リスト項目追加。
	/// </summary>
	/// <param name="item">見出し</param>
	/// <param name="result">本文</param>
	/// <param name="bMyTeam">自チームの項目か</param>
	private void AddListItem(string item, string result, bool bMyTeam)
	{
		// Each call creates a new prefab item in the grid and passes the text and highlight flag
		// to its Init.
		View_ListItem_ScoreBoard_GameResult itemView = grid.CreateItem(this.listItem).gameObject.GetComponent<View_ListItem_ScoreBoard_GameResult>();
		itemView.Init(item, result, bMyTeam);
	}

	/// <summary>
	/// リスト項目追加。
	/// </summary>
	/// <param name="item">見出し</param>
	/// <param name="result">本文</param>
	/// <param name="bMyTeam">自チームの項目か</param>
	private void AddListItemTC(string item, string result, int tcRank, bool bMyTeam)
	{
		View_ListItem_ScoreBoard_GameResult_TC itemView = grid.CreateItem(this.listItemTC).gameObject.GetComponent<View_ListItem_ScoreBoard_GameResult_TC>();
		itemView.Init(item, result, tcRank, bMyTeam);
	}

	/// <summary>
	/// TC名称取得。
	/// </summary>
	/// <param name="id">TCＩＤ</param>
	/// <returns>TC名称</returns>
	private string GetTeamColorName(int id)
	{
		Tm_team_color_name_list teamColorName = YTSParams.GetTeamColorText(id);
		// An unknown team-color ID gives an empty name, but the row is still added.
		return ( teamColorName == null ) ? string.Empty : teamColorName.team_color_name;
	}
	#endregion
}
