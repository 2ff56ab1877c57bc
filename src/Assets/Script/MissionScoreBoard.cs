/*
 * Draws a two-row, nine-inning scoreboard, with row 0 for the home team and row 1 for the visitor.
 * Awake collects the labels and sprites by name and then blanks the board. Callers either fill
 * several innings at once with DisplayAlreadyScore, or add one inning per call with the
 * DisplayNext* coroutines, which share the m_inning cursor. Running totals are computed by reading
 * back the text already in the inning labels, so every total depends on labels written earlier. In
 * the ninth inning, a trailing "x" (or an "x" alone) marks a home row that won without finishing
 * its half.
 */
using System;
using System.Collections;
using UnityEngine;
using PELDETRO;

public class MissionScoreBoard : YTSView {
	
	/// <summary>
	/// Row indices into m_scoreBoard. The methods below use the literals 0 and 1 directly.
	/// </summary>
	private const int HOME = 0;
	private const int VISITOR = 1;
	
	public GameObject ScoreAnimePrefab;
	public float CountAnimDuration = 0.2f;
	
	/// <summary>
	/// Count of innings already written, which is also the index of the next label to fill. Clear
	/// resets it to 0, and the DisplayNext* coroutines advance it by one. It must be below 9 when
	/// one of those coroutines starts, or the label index runs past the array.
	/// </summary>
	private int m_inning;
	
	private View_MissionScoreBoardScore m_scoreAnime;
	
	/// <summary>
	/// The widgets for one team's row: nine inning labels, a total label, a logo sprite and a
	/// short-name label. Only one of the logo and the short name is meant to be visible at a time.
	/// </summary>
	private class MissionTeamScoreBoard {
		public UILabel[] ScoreLabels = new UILabel[9];
		public UILabel ScoreTotal;
		public UISprite TeamLogo;
		public UISysFontLabel TeamShortName;
	}
	
	private MissionScoreBoard.MissionTeamScoreBoard[] m_scoreBoard = new MissionScoreBoard.MissionTeamScoreBoard[2];
	
	/// <summary>
	/// The InitInternal* calls fill the base Labels, Sprites and SFLabels dictionaries, so they
	/// must run before the name lookups below. Inning labels are named with a 1-based suffix, for
	/// example "PGM_Home1" to "PGM_Home9".
	/// </summary>
	private void Awake() {
		base.InitInternalLabel();
		base.InitInternalSprite();
		base.InitInternalSFLabel();
		for (int i = 0; i < 2; i++) {
			this.m_scoreBoard[i] = new MissionScoreBoard.MissionTeamScoreBoard();
		}
		this.m_scoreBoard[0].TeamLogo = base.Sprites["MarkHome"];
		this.m_scoreBoard[1].TeamLogo = base.Sprites["MarkVisitor"];
		for (int j = 0; j < 9; j++) {
			this.m_scoreBoard[0].ScoreLabels[j] = base.Labels["PGM_Home" + (j + 1)];
			this.m_scoreBoard[1].ScoreLabels[j] = base.Labels["PGM_Visitor" + (j + 1)];
		}
		this.m_scoreBoard[0].ScoreTotal = base.Labels["PGM_HomeTotal"];
		this.m_scoreBoard[1].ScoreTotal = base.Labels["PGM_VisitorTotal"];
		this.m_scoreBoard[0].TeamShortName = base.SFLabels["PGM_HomeShortName"];
		this.m_scoreBoard[1].TeamShortName = base.SFLabels["PGM_VisitorShortName"];
		Clear();
	}
	
	/// <summary>
	/// Hides both logos, blanks all inning and total text, and rewinds the inning cursor. The
	/// short-name labels are left as they are.
	/// </summary>
	public void Clear() {
		this.m_scoreBoard[0].TeamLogo.enabled = false;
		this.m_scoreBoard[1].TeamLogo.enabled = false;
		for (int i = 0; i < 9; i++) {
			this.m_scoreBoard[0].ScoreLabels[i].text = string.Empty;
			this.m_scoreBoard[1].ScoreLabels[i].text = string.Empty;
		}
		this.m_scoreBoard[0].ScoreTotal.text = string.Empty;
		this.m_scoreBoard[1].ScoreTotal.text = string.Empty;
		this.m_inning = 0;
	}
	
	/// <summary>
	/// The overloads differ in what the home row shows. This one shows a logo for both teams. The
	/// string overload shows the home team's short name instead. DisplayTeamName shows short names
	/// for both rows.
	/// </summary>
	public void DisplayTeamLogo(int homeTeamid, int visitorTeamId) {
		this.m_scoreBoard[0].TeamLogo.enabled = true;
		this.m_scoreBoard[0].TeamLogo.spriteName = ((TeamID)homeTeamid).ToSpriteNameOfLogoS();
		this.m_scoreBoard[0].TeamShortName.enabled = false;
		this.m_scoreBoard[1].TeamLogo.enabled = true;
		this.m_scoreBoard[1].TeamLogo.spriteName = ((TeamID)visitorTeamId).ToSpriteNameOfLogoS();
		this.m_scoreBoard[1].TeamShortName.enabled = false;
	}
	
	public void DisplayTeamLogo(string shortName, int visitorTeamId) {
		this.m_scoreBoard[0].TeamLogo.enabled = false;
		this.m_scoreBoard[0].TeamShortName.enabled = true;
		this.m_scoreBoard[0].TeamShortName.Text = shortName;
		this.m_scoreBoard[1].TeamLogo.enabled = true;
		this.m_scoreBoard[1].TeamLogo.spriteName = ((TeamID)visitorTeamId).ToSpriteNameOfLogoS();
		this.m_scoreBoard[1].TeamShortName.enabled = false;
	}
	
	public void DisplayTeamName(string homeShortName, string visitorShortName) {
		this.m_scoreBoard[0].TeamLogo.enabled = false;
		this.m_scoreBoard[0].TeamShortName.enabled = true;
		this.m_scoreBoard[0].TeamShortName.Text = homeShortName;
		this.m_scoreBoard[1].TeamLogo.enabled = false;
		this.m_scoreBoard[1].TeamShortName.enabled = true;
		this.m_scoreBoard[1].TeamShortName.Text = visitorShortName;
	}
	
	public void DisplayTeamNameForTutorial(string homeShortName) {
		this.m_scoreBoard[0].TeamLogo.enabled = false;
		this.m_scoreBoard[0].TeamShortName.enabled = true;
		this.m_scoreBoard[0].TeamShortName.Text = homeShortName;
		this.m_scoreBoard[1].TeamLogo.enabled = true;
		this.m_scoreBoard[1].TeamLogo.spriteName = "Logo_19";
		this.m_scoreBoard[1].TeamShortName.enabled = false;
	}
	
	/// <summary>
	/// Writes the first inning entries of both arrays at once. A negative score is shown as blank.
	/// The totals are then recalculated from the label text.
	/// </summary>
	public void DisplayAlreadyScore(int inning, int[] homeScore, int[] visitorScore) {
		this.m_inning = inning;
		for (int i = 0; i < inning; i++) {
			this.m_scoreBoard[1].ScoreLabels[i].text = ((visitorScore[i] >= 0) ? visitorScore[i].ToString() : string.Empty);
			this.m_scoreBoard[0].ScoreLabels[i].text = ((homeScore[i] >= 0) ? homeScore[i].ToString() : string.Empty);
		}
		// The home row's ninth cell is checked against label-derived totals. If visitor 9 = 3 and
		// home after 8 = 4, the cell becomes "x". If home after 8 = 2 and home scores 2 in the
		// ninth, the home total of 4 is greater than 3 and 3 >= 2, so the cell becomes "2x".
		if (this.m_inning == 9) {
			int total = this.GetTotal(this.m_scoreBoard[1], 9);
			int total2 = this.GetTotal(this.m_scoreBoard[0], 8);
			int total3 = this.GetTotal(this.m_scoreBoard[0], 9);
			if (total2 > total) {
				this.m_scoreBoard[0].ScoreLabels[8].text = "x";
			}
			else if (total3 > total && total >= total2) {
				this.m_scoreBoard[0].ScoreLabels[8].text = homeScore[8].ToString() + "x";
			}
		}
		this.m_scoreBoard[1].ScoreTotal.text = this.GetTotal(this.m_scoreBoard[1], this.m_inning).ToString();
		this.m_scoreBoard[0].ScoreTotal.text = this.GetTotal(this.m_scoreBoard[0], this.m_inning).ToString();
	}
	
	/// <summary>
	/// Plays all nine innings from the first. Each inning waits for DisplayNextScore to finish,
	/// pauses for 0.2 s, and then reports the 0-based inning to didCount.
	/// </summary>
	public IEnumerator DisplayAllScore(int[] homeScore, int[] visitorScore, Action<int> didCount) {
		this.m_inning = 0;
		for (int i = 0; i < 9; i++) {
			yield return base.StartCoroutine(this.DisplayNextScore(homeScore[i], visitorScore[i], null));
			yield return new WaitForSeconds(0.2f);
			if (didCount != null) {
				didCount(i);
			}
		}
		yield break;
	}
	
	/// <summary>
	/// Shows the visitor half first, then the home half 0.1 s later. When m_inning is 8 (the ninth
	/// inning), it applies the same "x" rule as DisplayAlreadyScore. The visitor total is read from
	/// the label just written, and the home total for the first eight innings is read before the
	/// ninth label is set.
	/// </summary>
	public IEnumerator DisplayNextScore(int homeScore, int visitorScore, Action didEnd = null) {
		this.m_scoreBoard[1].ScoreLabels[this.m_inning].text = visitorScore.ToString();
		this.m_scoreBoard[1].ScoreTotal.text = this.GetTotal(this.m_scoreBoard[1], this.m_inning + 1).ToString();
		yield return new WaitForSeconds(0.1f);
		string scoreText = homeScore.ToString();
		if (this.m_inning == 8) {
			int visitor9Score = this.GetTotal(this.m_scoreBoard[1], this.m_inning + 1);
			int home8Score = this.GetTotal(this.m_scoreBoard[0], this.m_inning);
			int home9Score = home8Score + homeScore;
			if (home8Score > visitor9Score) {
				scoreText = "x";
			}
			else if (home9Score > visitor9Score && visitor9Score >= home8Score) {
				scoreText = homeScore.ToString() + "x";
			}
		}
		this.m_scoreBoard[0].ScoreLabels[this.m_inning].text = scoreText;
		this.m_scoreBoard[0].ScoreTotal.text = this.GetTotal(this.m_scoreBoard[0], this.m_inning + 1).ToString();
		this.m_inning++;
		if (didEnd != null) {
			didEnd();
		}
		yield break;
	}
	
	/// <summary>
	/// Does the same as DisplayNextScore, but flies each score to its label's position before
	/// writing it. The animation view is created from ScoreAnimePrefab on first use and reused
	/// after that.
	/// </summary>
	public IEnumerator DisplayNextScoreWithEffect(int homeScore, int visitorScore, Action didEnd) {
		if (this.m_scoreAnime == null) {
			GameObject scoreAnime = MCUIManager.CreateChild(base.gameObject, this.ScoreAnimePrefab);
			this.m_scoreAnime = scoreAnime.GetComponent<View_MissionScoreBoardScore>();
		}
		string scoreText = string.Empty;
		Vector3 to = this.m_scoreBoard[1].ScoreLabels[this.m_inning].transform.localPosition;
		scoreText = visitorScore.ToString();
		yield return base.StartCoroutine(this.m_scoreAnime.Play(scoreText, to));
		this.m_scoreBoard[1].ScoreLabels[this.m_inning].text = scoreText;
		this.m_scoreBoard[1].ScoreTotal.text = this.GetTotal(this.m_scoreBoard[1], this.m_inning + 1).ToString();
		to = this.m_scoreBoard[0].ScoreLabels[this.m_inning].transform.localPosition;
		scoreText = homeScore.ToString();
		if (this.m_inning == 8) {
			int visitor9Score = this.GetTotal(this.m_scoreBoard[1], this.m_inning + 1);
			int home8Score = this.GetTotal(this.m_scoreBoard[0], this.m_inning);
			int home9Score = home8Score + homeScore;
			if (home8Score > visitor9Score) {
				scoreText = "x";
			}
			else if (home9Score > visitor9Score && visitor9Score >= home8Score) {
				scoreText = homeScore.ToString() + "x";
			}
		}
		yield return base.StartCoroutine(this.m_scoreAnime.Play(scoreText, to));
		this.m_scoreBoard[0].ScoreLabels[this.m_inning].text = scoreText;
		this.m_scoreBoard[0].ScoreTotal.text = this.GetTotal(this.m_scoreBoard[0], this.m_inning + 1).ToString();
		this.m_inning++;
		if (didEnd != null) {
			didEnd();
		}
		yield break;
	}
	
	/// <summary>
	/// Sums the first inning labels of one row. "x" is removed first, so "2x" counts as 2. Text
	/// that does not parse, such as blank or a lone "x", adds nothing.
	/// </summary>
	private int GetTotal(MissionScoreBoard.MissionTeamScoreBoard score, int inning) {
		int num;
		int result = 0;
		string text = string.Empty;
		for (int i = 0; i < inning; i++) {
			text = score.ScoreLabels[i].text.Replace("x", string.Empty);
			if (int.TryParse(text, out num)) {
				result += num;
			}
		}
		return result;
	}
}
