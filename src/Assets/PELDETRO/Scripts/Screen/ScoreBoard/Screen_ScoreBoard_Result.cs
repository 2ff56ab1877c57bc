/*
 * Animates a baseball-style line score for a finished game, then shows the result UI that follows
 * it. Callers run Init first, then InitScoreBoardView, which parses the comma-separated score
 * strings into m_scoreBoard and starts the animation; InitGameInfoView, InitOwnerClass and one
 * InitBottomButtons variant fill in the rest. The board fills half-inning by half-inning and pages
 * between regular and extra innings, and a full-screen skip collider can jump straight to the
 * final board. Afterwards the player's win/lose icon bounces in, then a raid result view plays or
 * the result panel slides in, and the stored animation callback fires.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Raid;
using PELDETRO.OwnerVersus;
using PELDETRO.OwnerVersus.Result;

public class Screen_ScoreBoard_Result : YTSView
{
	public GameObject HomeCaptainIconAnchor;
	public GameObject VisitorCaptainIconAnchor;
	public GameObject HomeClassIconAnchor;
	public GameObject VisitorClassIconAnchor;
	public UISprite[] WinLoseIcons;
	public GameObject MovePoint;
	public GameObject ResultContentAnchor;

	public GameObject BottomButton;
	public GameObject BottomButtonOwnerVersus;
	public GameObject OwnerVersusWinsObjs;

	ScoreBoardType		m_sbType;
	/// <summary>
	/// Indexed by (int)AttackSide, with Top at 0 and Bottom at 1; each array holds one entry per
	/// played inning followed by ROW_OTHER_NUM padding rows whose values are -1.
	/// </summary>
	readonly ScoreBoardScore[][]	m_scoreBoard = new ScoreBoardScore[ScoreBoard.AttackSideLength][];
	GameScore			m_gameScore;
	RaidAttackInfo		m_attackInfo;
	/// <summary>
	/// True while the board shows the extra-inning page (columns start at inning INNING_NORMAL_NUM
	/// + 1); shared by the animation, the tap toggle and the skip path.
	/// </summary>
	bool				m_bNowExtra;
	Action				m_didTapRigthDelegate;
	Action				m_didTapLeftDelegate;
	Action				m_didTapCenterDelegate;
	Action				m_didScoreAnimation;
	View_RaidScore		m_raidResultView;
	/// <summary>
	/// Full-screen collider object that exists only while the score animation runs.
	/// </summary>
	GameObject			skipBtn;

	/// <summary>
	/// Pause after each half-inning that scored no runs; scoring half-innings already take the
	/// length of their count-up.
	/// </summary>
	public float PauseTimeScoreBoardAnim = 0.05f;

	protected override void OnDestroy()
	{
		m_didTapRigthDelegate = null;
		m_didTapCenterDelegate = null;
		m_didTapLeftDelegate = null;
		m_didScoreAnimation = null;
		if (m_raidResultView) {
			Destroy(m_raidResultView.gameObject);
			m_raidResultView = null;
		}
		base.OnDestroy();
	}

	public void Init(ScoreBoardType sbType, Action didAnimationDelegate)
	{
		InitInternalButton();
		InitInternalLabel();
		InitInternalSFLabel();
		InitInternalSprite ();
		m_sbType = sbType;
		m_didScoreAnimation = didAnimationDelegate;
	}

	/// <summary>
	/// Must follow Init, because PlayScoreBoardAnim reads m_sbType and the delegate stored there.
	/// </summary>
	public void InitScoreBoardView(GameScore _gameScore, RaidAttackInfo _attackInfo)
	{
		m_gameScore = _gameScore;
		m_attackInfo = _attackInfo;

		InitScoreBoard();
		foreach (var icon in WinLoseIcons) {
			// Icons start tiny and hidden so BounceInVODIcon can scale them up from this size.
			icon.transform.localScale = new Vector3(0.1f, 0.1f, 1.0f);
			icon.enabled = false;
		}
		StartCoroutine(PlayScoreBoardAnim());
	}

	public void InitOwnerClass(OwnerVersusClassData myOwnerClass,
	                           OwnerVersusClassData opponentOwnerClass)
	{
		if ((myOwnerClass == null) || (opponentOwnerClass == null)) { return; }

		MCUIManager.AddChild(
			VisitorClassIconAnchor,
			myOwnerClass.CreateClassIcon().gameObject);
		MCUIManager.AddChild(
			HomeClassIconAnchor,
			opponentOwnerClass.CreateClassIcon().gameObject);
	}

	/// <summary>
	/// Home is the Last team, which bats in the bottom, and visitor is the Fast team, which bats in
	/// the top; the player's own short team name is drawn in red.
	/// </summary>
	public void InitGameInfoView(GameScore gs)
	{
		// The side is only meaningful when isMyTeamInclude is true, because GetMyTeamAttackSide
		// falls back to Bottom when neither team is the player's.
		var visitorAttackSide = GetMyTeamAttackSide(gs.FastPlayerId, gs.FastNpcFlag);
		var isMyTeamInclude = IsMyTeamAffect(gs.FastPlayerId, gs.FastNpcFlag,
		                                     gs.LastPlayerId, gs.LastNpcFlag);

		// 大会ゲーム名
		Labels["PGM_Title"].text = GetTitle(gs.PennantId, gs.GamesPlayed);

		// ホーム
		Labels["PGM_TeamInfoHome"].text = GetTeamInfoStr(gs, true);
		SFLabels["PGM_TeamNameHome"].Text = gs.LastTeamName;
		SFLabels["PGM_ShortTeamNameHome"].Text = gs.LastAbbreviatedTeamName;
		if (isMyTeamInclude && (visitorAttackSide == ScoreBoard.AttackSide.Bottom)) {
			SFLabels["PGM_ShortTeamNameHome"].color = Color.red;
		}

		// ビジター
		Labels["PGM_TeamInfoVisitor"].text = GetTeamInfoStr(gs, false);
		SFLabels["PGM_TeamNameVisitor"].Text = gs.FastTeamName;
		SFLabels["PGM_ShortTeamNameVisitor"].Text = gs.FastAbbreviatedTeamName;
		if (isMyTeamInclude && (visitorAttackSide == ScoreBoard.AttackSide.Top)) {
			SFLabels["PGM_ShortTeamNameVisitor"].color = Color.red;
		}

		// キャプテン
		CreateCaptainIcon(gs.LastLeaderCardId, gs.IsBurstLastLeader, HomeCaptainIconAnchor);
		CreateCaptainIcon(gs.FastLeaderCardId, gs.IsBurstFastLeader, VisitorCaptainIconAnchor);

		if (m_sbType == ScoreBoardType.OwnerVersus) {
			OwnerVersusWinsObjs.SetActive(true);
			OwnerVersusWinsObjs.GetComponent<View_Scoreboard_OwnerVsWins>().Init(gs);
		}
	}
	/// <summary>
	/// Mission and Raid use fixed titles and OwnerVersus shows a 1-based game number (gameNum 0
	/// shows 1); every other type builds "season officialGame gameNumber" from pennant data.
	/// </summary>
	string GetTitle(int pntID, int gameNum)
	{
		if (m_sbType == ScoreBoardType.Mission) {
			return PennantLocalizeText.GetOpenGameStr();

		} else if (m_sbType == ScoreBoardType.Raid) {
			return string.Empty;

		} else if (m_sbType == ScoreBoardType.OwnerVersus) {
			return string.Format(Localization.instance["SCOREBOARD_OWNER_VS_TITLE"],
			                     gameNum + 1);
		}
		var season = PennantHelper.GetSeasonNumFromCache(pntID);
		var game = (int)PennantHelper.GetOfficialGame(pntID, gameNum);
		var str = new StringBuilder();
		str.Append(PennantLocalizeText.GetSeasonNumString(season));
		str.Append(" ");
		str.Append(PennantLocalizeText.GetShortOfficialGameName(game));
		str.Append(" ");
		str.Append(PennantLocalizeText.GetGameNumString(PennantHelper.ToOfficialGameNum(pntID, gameNum)));
		return str.ToString();
	}
	/// <summary>
	/// Only pennant boards show a league and rank line; every other type leaves the label empty.
	/// </summary>
	string GetTeamInfoStr(GameScore gs, bool isHome)
	{
		if (m_sbType != ScoreBoardType.Pennant) { return string.Empty; }
		var pntID = gs.PennantId;
		var gameNum = gs.GamesPlayed;
		int owner, crewFlag;
		if (isHome) {
			owner = gs.LastPlayerId;
			crewFlag = gs.LastNpcFlag;
		} else {
			owner = gs.FastPlayerId;
			crewFlag = gs.FastNpcFlag;
		}
		var league = PennantHelper.GetLeagueFromCache(pntID, owner, crewFlag);
		var teamRank = PennantHelper.GetTeamRankFromLocal(pntID, owner, crewFlag, gameNum);
		return PennantLocalizeText.GetLeagueName(league) + PennantLocalizeText.GetRankString(teamRank);
	}
	/// <summary>
	/// Replaces any CardSmall already under the anchor with a new card for the given id.
	/// </summary>
	void CreateCaptainIcon(ulong id, bool bBurst, GameObject anchor)
	{
		if (!anchor) { return; }
		// The id is unsigned, so this returns only for 0, treated as no captain.
		if (id <= 0) { return; }
		var captain = anchor.GetComponentInChildren<CardSmall>();
		if (captain != null) {
			Destroy(captain.gameObject);
		}
		// The card arrives through a callback, so the view may already be destroyed by then; in
		// that case the card is discarded rather than parented.
		CardSmall.CreateForSprite(new PlayerCard(id), bBurst, (card) => {
			if (IsDestroyed) {
				Destroy(card.gameObject);
				return;
			}
			// Matches the anchor's active state so the card does not show under a hidden anchor.
			card.gameObject.SetActive(anchor.activeSelf);
			MCUIManager.AddChild(anchor, card.gameObject);
		});
	}

	void InitScoreBoard()
	{
		m_scoreBoard[(int)ScoreBoard.AttackSide.Top] = CreateScoreBoardScore(ScoreBoard.AttackSide.Top).ToArray();
		m_scoreBoard[(int)ScoreBoard.AttackSide.Bottom] = CreateScoreBoardScore(ScoreBoard.AttackSide.Bottom).ToArray();
	}

	/// <summary>
	/// Builds one side's rows from parallel comma lists. For example, a score of "0,2,0,1" gives
	/// four inning rows plus ROW_OTHER_NUM rows filled with -1. The hit and error lists need at
	/// least as many entries as the score list, and every entry must parse as an int, or this
	/// throws.
	/// </summary>
	List<ScoreBoardScore> CreateScoreBoardScore(ScoreBoard.AttackSide attackSide)
	{
		var list = new List<ScoreBoardScore>();
		var strScore = (attackSide == ScoreBoard.AttackSide.Top) ? m_gameScore.FastScore : m_gameScore.LastScore;
		var arrScore = strScore.Split(',');
		var strHit = (attackSide == ScoreBoard.AttackSide.Top) ? m_gameScore.FastHit : m_gameScore.LastHit;
		var arrHit = strHit.Split(',');
		var strError = (attackSide == ScoreBoard.AttackSide.Top) ? m_gameScore.FastError : m_gameScore.LastError;
		var arrError = strError.Split(',');

		var row = arrScore.Length + ScoreBoard.ROW_OTHER_NUM;
		for (int i = 0; i < row; ++i)
		{
			var score = new ScoreBoardScore();
			// Row is the inning index itself, so Row % INNING_NORMAL_NUM later gives the board
			// column.
			score.Row = (ScoreBoard.Row)i;
			score.AttackSide = attackSide;
			if (i < arrScore.Length)
			{
				score.Score = int.Parse(arrScore[i]);
				score.HitNum = int.Parse(arrHit[i]);
				score.ErrorNum = int.Parse(arrError[i]);
			}
			else
			{
				// A value of -1 marks a row with no inning; SetScoreBoardScore shows it as blank.
				score.Score = -1;
				score.HitNum = -1;
				score.ErrorNum = -1;
			}
			list.Add(score);
		}
		return list;
	}

	/// <summary>
	/// Outside missions the dock is shown but its buttons stay locked until PlayDidScoreAnim
	/// finishes.
	/// </summary>
	IEnumerator PlayScoreBoardAnim()
	{
		if (m_sbType != ScoreBoardType.Mission) {
			var dock = Dock.SharedInstance;
			dock.IsVisible = true;
			dock.IsEnableButton = false;
		}
		AddSkipBtn();
		// Started by name so DidTapSkipScoreAnim can stop it with StopCoroutine("PlayScoreAnim");
		// the skip path then removes the skip button and starts PlayDidScoreAnim itself.
		yield return StartCoroutine("PlayScoreAnim");
		RemoveSkipBtn();
		StartCoroutine(PlayDidScoreAnim());
	}

	/// <summary>
	/// Runs after the score animation, whether it finished or was skipped.
	/// </summary>
	IEnumerator PlayDidScoreAnim()
	{
		PlayWinLoseIcon ();
		if (m_sbType == ScoreBoardType.Raid) {
			m_raidResultView = CreateRaidResult ();
			// The raid view gets its own completion callback, which resets the anchor, fires
			// m_didScoreAnimation and re-enables the dock; the same steps also run after its
			// animation coroutine returns.
			m_raidResultView.Init(m_attackInfo, () => {
				ResetResultAnchorPosition ();
				if (m_didScoreAnimation != null) { 
					m_didScoreAnimation();
				}
				if (m_sbType != ScoreBoardType.Mission) {
					Dock.SharedInstance.IsEnableButton = true;
				}
			});
			yield return StartCoroutine(m_raidResultView.PlayResultAnimation());
			ResetResultAnchorPosition ();
		} else {
			// Outside raids, the owner-versus win count appears before the result panel slides in.
			if (m_sbType == ScoreBoardType.OwnerVersus) {
				OwnerVersusWinsObjs.GetComponent<View_Scoreboard_OwnerVsWins>().DispWins(m_gameScore);
			}
			yield return StartCoroutine (SlideInResultAndButton ());
		}
		if (m_didScoreAnimation != null) { 
			m_didScoreAnimation();
		}
		if (m_sbType != ScoreBoardType.Mission) {
			Dock.SharedInstance.IsEnableButton = true;
		}
	}

	/// <summary>
	/// Steps through half-innings in play order. Bit 0 of i picks the side and i &gt;&gt; 1 picks
	/// the inning, so i = 5 is the bottom of inning index 2.
	/// </summary>
	IEnumerator PlayScoreAnim()
	{
		var length = m_scoreBoard[0].Length - ScoreBoard.ROW_OTHER_NUM;
		var myAttackSide = (int)GetMyTeamAttackSide (m_gameScore.FastPlayerId, m_gameScore.FastNpcFlag);
		var bMyTeamInclude = IsMyTeamAffect (m_gameScore.FastPlayerId, m_gameScore.FastNpcFlag,
			m_gameScore.LastPlayerId, m_gameScore.LastNpcFlag);
		for (var i = 0; i < length * 2; i++)
		{
			// Top (0) always comes before bottom (1) within an inning.
			var attackSide = i & 1;
			var scoreStartInning = ((int)(m_scoreBoard[attackSide][i >> 1].Row) % ScoreBoard.INNING_NORMAL_NUM);
			// At the top of the first inning of each page, the page is redrawn with hidden labels,
			// so inning index INNING_NORMAL_NUM switches to the extra-inning page.
			if ((scoreStartInning == 0) && (attackSide == 0)) {
				m_bNowExtra = ((i >> 1) >= ScoreBoard.INNING_NORMAL_NUM);
				SetScoreBoardScore(m_bNowExtra);
			}

			var nameAttackSide = attackSide > 0 ? "PGM_Bottom" : "PGM_Top";
			// Column labels are 1-based and wrap per page, so inning index INNING_NORMAL_NUM uses
			// column 1 again.
			var nameInning = ((int)(m_scoreBoard [attackSide] [i >> 1].Row) % ScoreBoard.INNING_NORMAL_NUM) + 1;
			var label = Labels[nameAttackSide + nameInning];
			// Keeps the final text set by SetScoreBoardScore (a number, "x"-suffixed number, "X"
			// or blank) so it can be restored after the count-up shows plain digits.
			var scoreLabel = label.text;
			var curInningScore = m_scoreBoard [attackSide] [i >> 1].Score;
			var bCountUp = (curInningScore > 0);
			if (bMyTeamInclude && (myAttackSide == attackSide) && (curInningScore > 0)) {
				label.color = Color.red;
			}

			label.text = "0";
			var countUp = label.gameObject.GetComponent<View_Pennant_CountUp>();
			countUp.Play(curInningScore);

			var totalScoreLabel = Labels[nameAttackSide + "Total"];
			var totalScore = GetTotalScore(attackSide, i);
			// The count-up starts from the label's text, so an empty total is seeded with "0".
			if (totalScoreLabel.text == string.Empty) {
				totalScoreLabel.text = "0";
			}
			// Restarted every half-inning with the running total from GetTotalScore, which counts
			// up from the last value shown.
			var totalScoreCountUp = totalScoreLabel.gameObject.GetComponent<View_Pennant_CountUp>();
			totalScoreCountUp.Stop();
			totalScoreCountUp.Play(totalScore);

			// Waits for the inning count-up only; the total's count-up may still be running when
			// the next half-inning starts.
			while (countUp.IsPlay)
			{
				yield return null;
			}

			label.text = scoreLabel;

			var hit = m_scoreBoard[attackSide][i >> 1].HitNum;
			var totalHitLabel = Labels[nameAttackSide + "Hit"];
			int totalHit;
			// Hit and error totals are kept in the labels themselves: the current text is parsed
			// (blank counts as 0) and this half-inning's value is added.
			if (!int.TryParse(totalHitLabel.text, out totalHit)) {
				totalHit = 0;
			}
			totalHitLabel.text = (totalHit + hit).ToString();

			var error = m_scoreBoard[attackSide][i >> 1].ErrorNum;
			var totalErrorLabel = Labels[nameAttackSide + "Lost"];
			int totalError;
			if (!int.TryParse(totalErrorLabel.text, out totalError)) {
				totalError = 0;
			}
			totalErrorLabel.text = (totalError + error).ToString();

			// Scoring half-innings skip the pause, because waiting for the count-up already took
			// time.
			if (bCountUp) { continue; }

			yield return new WaitForSeconds(PauseTimeScoreBoardAnim);
		}
	}

	/// <summary>
	/// The inning argument is a half-inning step as in PlayScoreAnim, not an inning number. With
	/// side 1 and inning 5, the loop visits steps 1, 3 and 5, which are rows 0, 1 and 2.
	/// GetTotalHit and GetTotalError below work the same way.
	/// </summary>
	int GetTotalScore(int side, int inning)
	{
		var totalScore = 0;
		var start = (side == 0) ? 0 : 1;
		for (int i = start; i <= inning; i += 2)
		{
			totalScore += m_scoreBoard[side][i >> 1].Score;
		}
		return totalScore;
	}

	int GetTotalHit(int side, int inning)
	{
		var totalHit = 0;
		int start = (side == 0) ? 0 : 1;
		for (var i = start; i <= inning; i += 2)
		{
			totalHit += m_scoreBoard[side][i >> 1].HitNum;
		}
		return totalHit;
	}

	int GetTotalError(int side, int inning)
	{
		var totalError = 0;
		var start = (side == 0) ? 0 : 1;
		for (var i = start; i <= inning; i += 2)
		{
			totalError += m_scoreBoard[side][i >> 1].ErrorNum;
		}
		return totalError;
	}

	/// <summary>
	/// Fills one page of the board. Regular page column i maps to row i-1 and the extra page maps
	/// to row i+INNING_NORMAL_NUM-1; the loop stops at the first row past the last played inning.
	/// Score labels are left disabled so the animation or EnabledScoreLabel can reveal them.
	/// </summary>
	void SetScoreBoardScore(bool bExtra)
	{
		// Clearing first matters because a short extra page stops early and would otherwise leave
		// the previous page's numbers in the later columns.
		ClearInningAndScore();
		var bMyTeamInclude = IsMyTeamAffect(m_gameScore.FastPlayerId, m_gameScore.FastNpcFlag, 
			m_gameScore.LastPlayerId, m_gameScore.LastNpcFlag);
		var myAttackSide = GetMyTeamAttackSide(m_gameScore.FastPlayerId, m_gameScore.FastNpcFlag);
		var length = m_scoreBoard[0].Length - ScoreBoard.ROW_OTHER_NUM;
		for (int i = 1; i <= ScoreBoard.INNING_NORMAL_NUM; i++)
		{
			var m = !bExtra ? i - 1 : i + ScoreBoard.INNING_NORMAL_NUM - 1;
			if (m >= length)
			{
				break;
			}

			var key = "PGM_Inning" + i;
			var inning = (int)m_scoreBoard[0][m].Row;
			Labels[key].text = (inning >= 0) ? (inning+1).ToString() : string.Empty;

			key = "PGM_Top" + i;
			var topScore = m_scoreBoard[0][m].Score;
			if (bMyTeamInclude
				&& (myAttackSide == ScoreBoard.AttackSide.Top)
				&& (topScore > 0)) {
					Labels[key].color = Color.red;
			}
			Labels[key].enabled = false;
			Labels[key].text = (topScore >= 0) ? topScore.ToString() : string.Empty;

			key = "PGM_Bottom" + i;
			var bottomScore = m_scoreBoard[1][m].Score;
			if (bMyTeamInclude
				&& (myAttackSide == ScoreBoard.AttackSide.Bottom)
				&& (bottomScore > 0)) {
					Labels[key].color = Color.red;
			}
			Labels[key].enabled = false;
			// In the final inning, when the Last (bottom) team has more points, a scoring bottom
			// half shows the score with an "x" suffix and a scoreless one shows "X".
			if (inning + 1 == length)
			{
				if (bottomScore > 0 && m_gameScore.FastPoint < m_gameScore.LastPoint)
				{
					Labels[key].text = bottomScore.ToString() + "x";
				}
				else if (m_scoreBoard[1][m].Score == 0 && m_gameScore.FastPoint < m_gameScore.LastPoint)
				{
					Labels[key].text = "X";
				}
				else
				{
					Labels[key].text = bottomScore.ToString();
				}
			}
			else
			{
				Labels[key].text = bottomScore >= 0 ? bottomScore.ToString() : string.Empty;
			}
		}
	}

	/// <summary>
	/// Blanks every inning header and score column on the current page.
	/// </summary>
	void ClearInningAndScore()
	{
		for (var i = 1; i <= ScoreBoard.INNING_NORMAL_NUM; i++)
		{
			var key = "PGM_Inning" + i;
			Labels[key].text = string.Empty;
			key = "PGM_Top" + i;
			Labels[key].text = string.Empty;
			key = "PGM_Bottom" + i;
			Labels[key].text = string.Empty;
		}
	}
	
	/// <summary>
	/// Reveals the score labels that SetScoreBoardScore disabled; used where no count-up animation
	/// runs.
	/// </summary>
	void EnabledScoreLabel()
	{
		for (var i = 1; i <= ScoreBoard.INNING_NORMAL_NUM; i++)
		{
			var key = "PGM_Top" + i;
			Labels[key].enabled = true;
			key = "PGM_Bottom" + i;
			Labels[key].enabled = true;
		}
	}

	/// <summary>
	/// Shown only when one of the teams is the player's, on the icon slot for the player's side; a
	/// draw plays the same sound as a loss.
	/// </summary>
	void PlayWinLoseIcon()
	{
		if (IsMyTeamAffect (m_gameScore.FastPlayerId, m_gameScore.FastNpcFlag, 
			m_gameScore.LastPlayerId, m_gameScore.LastNpcFlag)) {
			var attackSide = GetMyTeamAttackSide (m_gameScore.FastPlayerId, m_gameScore.FastNpcFlag);
			var icon = WinLoseIcons [(int)attackSide];
			var vod = GetMyTeamVOD(m_gameScore.FastPoint, m_gameScore.LastPoint);
			if (VOD.Win == vod)
			{
				YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_LevelUp, false);
			}
			else
			{
				YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_LevelDown, false);
			}
			BounceInVODIcon(icon, vod);
		}
	}

	void BounceInVODIcon(UISprite icon, VOD vod)
	{
		icon.spriteName = (VOD.Win == vod) ? "Pennant_WinIcon" : "Pennant_LoseIcon";
		if (vod == VOD.Draw)
		{
			icon.spriteName = "Pennant_DrawIcon";
		}
		icon.enabled = true;
		// Scales from the 0.1 set in InitScoreBoardView up to the final size over 0.2 seconds.
		TweenScale.Begin(icon.gameObject, 0.2f, new Vector3(200.0f, 120.0f, 1.0f));
	}

	bool IsMyTeamAffect(int topPlayerID, int topNpcFlag, int bottomPlayerID, int bottomNpcFlag)
	{
		return PennantHelper.IsMyself(topPlayerID, topNpcFlag) || PennantHelper.IsMyself(bottomPlayerID, bottomNpcFlag);
	}

	/// <summary>
	/// Returns Bottom whenever the top team is not the player's, including when neither team is;
	/// callers check IsMyTeamAffect first.
	/// </summary>
	ScoreBoard.AttackSide GetMyTeamAttackSide(int topPlayerID, int topNpcFlag)
	{
		if (PennantHelper.IsMyself(topPlayerID, topNpcFlag))
		{
			return ScoreBoard.AttackSide.Top;
		} else
		{
			return ScoreBoard.AttackSide.Bottom;
		}
	}

	VOD GetMyTeamVOD(int topScore, int bottomScore)
	{
		var attackSide = GetMyTeamAttackSide(m_gameScore.FastPlayerId, m_gameScore.FastNpcFlag);
		var vod = GetVOD(topScore, bottomScore, attackSide);
		return vod;
	}

	/// <summary>
	/// Compares from the given side's point of view; equal scores stay Draw.
	/// </summary>
	VOD GetVOD(int topScore, int bottomScore, ScoreBoard.AttackSide attackSide)
	{
		var vod = VOD.Draw;
		if (attackSide == ScoreBoard.AttackSide.Top)
		{
			if (topScore > bottomScore)
			{
				vod = VOD.Win;
			}
			else if (topScore < bottomScore)
			{
				vod = VOD.Lose;
			}
		}
		else
		{
			if (bottomScore > topScore)
			{
				vod = VOD.Win;
			}
			else if (bottomScore < topScore)
			{
				vod = VOD.Lose;
			}
		}
		return vod;
	}

	/// <summary>
	/// Moves the result panel to its local origin, keeping z, and yields for the same duration as
	/// the tween.
	/// </summary>
	IEnumerator SlideInResultAndButton()
	{
		var duration = 0.3f;
		TweenPosition.Begin(MovePoint, duration, 
			new Vector3(0.0f, 0.0f, MovePoint.transform.localPosition.z));
		yield return new WaitForSeconds(duration);
	}

	/// <summary>
	/// Snaps to the same position SlideInResultAndButton tweens to.
	/// </summary>
	void ResetResultAnchorPosition()
	{
		MovePoint.transform.localPosition = 
			new Vector3(0.0f, 0.0f, MovePoint.transform.localPosition.z);
	}

	View_RaidScore CreateRaidResult()
	{
		var obj = MCUIManager.CreateChild(gameObject,
		                                  Resources.Load("_Raid/_Result/View_RaidScore") as GameObject);
		return obj.GetComponent<View_RaidScore>();
	}

	/// <summary>
	/// True when more innings were played than one page holds, so an extra-inning page exists.
	/// </summary>
	bool IsOccurExtendGame()
	{
		var length = m_scoreBoard [0].Length - ScoreBoard.ROW_OTHER_NUM;

		return (length - ScoreBoard.INNING_NORMAL_NUM) > 0;
	}

	public void InitBottomButtons(Action rightBtnDelegate, Action leftBtnDelegate)
	{
		m_didTapRigthDelegate = rightBtnDelegate;
		m_didTapLeftDelegate = leftBtnDelegate;
		SetDispNameBottomButtons();
	}

	public void InitBottomButtonsRaid(Action rightBtnDelegate, Action leftBtnDelegate)
	{
		m_didTapRigthDelegate = rightBtnDelegate;
		m_didTapLeftDelegate = leftBtnDelegate;
		SetDispNameBottomButtonsRaid((object)leftBtnDelegate == null); // 引数にnull入れるとList< T >型と勘違いされるので必ずobject型にキャストして下さい
	}

	/// <summary>
	/// Swaps in the owner-versus button bar. On the last game (gameCount &gt;= MaxGameNum - 1) the
	/// center button turns orange and the right button is disabled with no delegate stored. With
	/// gameCount 0 the left button is disabled.
	/// </summary>
	public void InitBottomButtonsOwnerVersus(Action rightBtnDelegate, Action centerBtnDelegate, Action leftBtnDelegate, int gameCount)
	{
		BottomButton.SetActive(false);
		BottomButtonOwnerVersus.SetActive(true);

		var centerBtnPath = "cmn_Btn_2_normal";
		if (gameCount >= OwnerVersusResultData.MaxGameNum - 1) {
			centerBtnPath = "cmn_Btn_2_orange";
		}
		Sprites["BottomBtn_OwnerVs_Center_Bg"].spriteName = centerBtnPath;

		if (gameCount >= OwnerVersusResultData.MaxGameNum - 1) {
			UIButtonExtension.SetEnable(Buttons["BottomBtn_OwnerVs_Right"], false);
		} else {
			m_didTapRigthDelegate = rightBtnDelegate;
		}

		m_didTapCenterDelegate = centerBtnDelegate;

		if (gameCount <= 0) {
			UIButtonExtension.SetEnable(Buttons["BottomBtn_OwnerVs_Left"], false);
		} else {
			m_didTapLeftDelegate = leftBtnDelegate;
		}
	}

	void SetDispNameBottomButtons()
	{
		Labels["PGM_RightBtnTitle"].text = Localization.instance["SCOREBOARD_BTN_NAME_0"];
		Labels["PGM_LeftBtnTitle"].text = Localization.instance["SCOREBOARD_BTN_NAME_1"];
	}

	void SetDispNameBottomButtonsRaid(bool isEndRaidGame)
	{
		if (isEndRaidGame) {
			Labels["PGM_RightBtnTitle"].text = Localization.instance["SCOREBOARD_BTN_NAME_2"];
			Labels["PGM_LeftBtnTitle"].text = Localization.instance["SCOREBOARD_BTN_NAME_5"];
		} else {
			Labels["PGM_RightBtnTitle"].text = Localization.instance["SCOREBOARD_BTN_NAME_3"];
			Labels["PGM_LeftBtnTitle"].text = Localization.instance["SCOREBOARD_BTN_NAME_5"];
		}
		Buttons["BottomButton_01"].gameObject.GetComponent<YTSButtonSound>().SoundClip = YTSSoundClip.SE_OK;
		Buttons["BottomButton_02"].gameObject.GetComponent<YTSButtonSound>().SoundClip = YTSSoundClip.SE_OK;
	}

	public void HideRightButton()
	{
		Buttons["BottomButton_01"].gameObject.SetActive(false);
		CenteringBottomButtons();
	}

	public void HideLeftButton()
	{
		Buttons["BottomButton_02"].gameObject.SetActive(false);
		CenteringBottomButtons();
	}

	/// <summary>
	/// Both buttons move to the center, so after one is hidden the remaining one sits in the
	/// middle.
	/// </summary>
	void CenteringBottomButtons()
	{
		Buttons["BottomButton_02"].gameObject.transform.localPosition = new Vector3(0, 0, -1);
		Buttons["BottomButton_01"].gameObject.transform.localPosition = new Vector3(0, 0, -1);
	}

	public void DisableRightButton()
	{
		UIButtonExtension.SetEnable(Buttons["BottomButton_01"].GetComponent<UIButton>(), false);
	}

	public void DisableLeftButton()
	{
		UIButtonExtension.SetEnable(Buttons["BottomButton_02"].GetComponent<UIButton>(), false);
	}

	/// <summary>
	/// The tap handlers do nothing when no delegate was stored, as with a disabled owner-versus
	/// button.
	/// </summary>
	void DidTapLeft()
	{
		if (m_didTapLeftDelegate != null) { m_didTapLeftDelegate(); }
	}

	void DidTapRight()
	{
		if (m_didTapRigthDelegate != null) { m_didTapRigthDelegate(); }
	}

	void DidTapCenter()
	{
		if (m_didTapCenterDelegate != null) { m_didTapCenterDelegate(); }
	}

	/// <summary>
	/// Flips between the regular and extra-inning pages; games within one page ignore the tap.
	/// </summary>
	void DidTapScoreBoard()
	{
		if (!IsOccurExtendGame()) { return; }
		m_bNowExtra = !m_bNowExtra;
		SetScoreBoardScore(m_bNowExtra);
		EnabledScoreLabel();
	}

	/// <summary>
	/// Any previous skip object is removed first, so only one exists at a time.
	/// </summary>
	void AddSkipBtn()
	{
		RemoveSkipBtn();
		skipBtn = new GameObject(gameObject.name + "_SkipBtn");
		skipBtn.transform.localPosition = new Vector3(0, -0, -100);
		MCUIManager.AddChild(gameObject, skipBtn);
		var collider = skipBtn.AddComponent<BoxCollider>();
		// The collider is sized to cover the screen, so a release anywhere over the view sends
		// DidTapSkipScoreAnim to this object.
		collider.size = new Vector3(640.0f, 960.0f, 0.0f);
		var btnMsg = skipBtn.AddComponent<UIButtonMessage>();
		btnMsg.target = gameObject;
		btnMsg.functionName = "DidTapSkipScoreAnim";
		btnMsg.trigger = UIButtonMessage.Trigger.OnRelease;
	}

	void RemoveSkipBtn()
	{
		if (skipBtn != null) {
			Destroy(skipBtn);
			skipBtn = null;
		}
	}

	/// <summary>
	/// Puts the board straight into its final state: stops the score coroutine and every count-up
	/// under this object, then shows the last page with labels enabled.
	/// </summary>
	void DidTapSkipScoreAnim()
	{
		StopCoroutine("PlayScoreAnim");
		var views = gameObject.GetComponentsInChildren<View_Pennant_CountUp>(true);
		foreach (var view in views)
		{
			view.Stop();
		}

		// The final page is the extra-inning page whenever extra innings were played.
		m_bNowExtra = IsOccurExtendGame();
		SetScoreBoardScore(m_bNowExtra);
		EnabledScoreLabel();
		// The last half-inning step, so the totals below cover every played inning of both sides.
		var inning = (m_scoreBoard[0].Length - ScoreBoard.ROW_OTHER_NUM) * 2 - 1;
		Labels["PGM_TopTotal"].text = GetTotalScore(0, inning).ToString();
		Labels["PGM_BottomTotal"].text = GetTotalScore(1, inning).ToString();
		Labels["PGM_TopHit"].text = GetTotalHit(0, inning).ToString();
		Labels["PGM_BottomHit"].text = GetTotalHit(1, inning).ToString();
		Labels["PGM_TopLost"].text = GetTotalError(0, inning).ToString();
		Labels["PGM_BottomLost"].text = GetTotalError(1, inning).ToString();
		RemoveSkipBtn();
		StartCoroutine(PlayDidScoreAnim());
	}
}
