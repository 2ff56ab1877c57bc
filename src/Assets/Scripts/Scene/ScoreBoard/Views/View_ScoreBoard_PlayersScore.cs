/*
 * Shows per-player batting or pitching results for one side of a game. A fixed header list and a
 * horizontally scrolling score list are kept aligned each frame. InitCommon must run first: it
 * stores the game score, picks the starting side, sets the switch and subscribes to its change
 * event. Either InitDisp overload then stores the top and bottom records, sets fielder or pitcher
 * mode, builds the header and fills the score rows for the current side. Toggling the switch flips
 * the side and rebuilds only the score rows, and a coroutine then decides whether vertical
 * dragging is allowed.
 */
using PELDETRO;
using System.Collections;
using System.Collections.Generic;
using PELDETRO.Net;

public class View_ScoreBoard_PlayersScore : YTSView
{
	public UnityEngine.GameObject	itemList;
	public UnityEngine.GameObject	scoreList;
	public UnityEngine.GameObject	listitemFielderIndex;
	public UnityEngine.GameObject	listitemFielderScore;
	public UnityEngine.GameObject	listitemPitcherIndex;
	public UnityEngine.GameObject	listitemPitcherScore;
	public UISwitch					attackSideSwitch;

	float							m_curOffsX;
	float							m_tmpOffsX;

	bool							isMyTeamAffect;
	bool							isTop;
	bool							isFielder;
	GameScore						gameScore;

	List<FielderRecord>				topFielderRecordList;
	List<PitcherRecord>				topPitcherRecordList;
	List<FielderRecord>				bottomFielderRecordList;
	List<PitcherRecord>				bottomPitcherRecordList;





	void Start()
	{
	}

	protected override void OnDestroy()
	{
		// Unsubscribing stops the switch from calling into a destroyed view. The record lists are
		// released before the base cleanup.
		attackSideSwitch.DidChangeEvent -= DidChangeAttackSide;

		this.topFielderRecordList		= null;
		this.bottomFielderRecordList	= null;
		this.topPitcherRecordList		= null;
		this.bottomPitcherRecordList	= null;
		base.OnDestroy();
	}

	void Update()
	{
		// スクロール連動
		m_curOffsX = scoreList.transform.localPosition.x;

		// The header list is moved only when the score list has moved since the last frame. It
		// copies the score list's x so both lists scroll together.
		if (m_curOffsX == m_tmpOffsX)
		{
			return;
		}

		m_tmpOffsX = m_curOffsX;

		var pos			= itemList.transform.localPosition;
		pos.x			= m_curOffsX;
		itemList.transform.localPosition = pos;
	}

	public void InitCommon(GameScore gs)
	{
		gameScore = gs;
		InitInternalLabel();
		InitInternalSFLabel();

		isMyTeamAffect	= IsMyTeamAffect();
		// When the local player owns one of the two teams, the view starts on that team's side.
		// Otherwise it defaults to the top (first-batting) team.
		isTop = isMyTeamAffect ? IsMyTeamTop() : true;
		InitSwitch();
	}

	public void InitDisp(List<FielderRecord> _topFielderRecord, List<FielderRecord> _bottomFielderRecord)
	{
		topFielderRecordList	= _topFielderRecord;
		bottomFielderRecordList	= _bottomFielderRecord;


		isFielder	= true;
		InitTitle(isFielder);
		InitFielderIndexList();
		// The record lists must be stored before this call, because GetSuitableFielderRecordList
		// picks one of them by isTop.
		InitFielderScoreList(GetSuitableFielderRecordList());
	}

	void InitFielderIndexList()
	{
		var list		= itemList.GetComponentInChildren<UIList>();
		list.ClearItems(true);

		list.CreateItem(listitemFielderIndex);

		list.Reposition(true);
	}

	void InitFielderScoreList(List<FielderRecord> recordList)
	{
		var list		= scoreList.GetComponentInChildren<UIList>();
		list.ClearItems(true);

		foreach (var d in recordList)
		{
			list.CreateItem(listitemFielderScore).gameObject.GetComponent<View_ListItem_ScoreBoard_FielderScore>().InitDispScore(d);
		}

		list.Reposition(true);
		StartCoroutine(SetEnableDragging());
	}




	public void InitDisp(List<PitcherRecord> _topPitcherRecord, List<PitcherRecord> _bottomPitcherRecord)
	{
		topPitcherRecordList	= _topPitcherRecord;
		bottomPitcherRecordList	= _bottomPitcherRecord;

		isFielder	= false;
		InitTitle(isFielder);
		InitPitcherIndexList();
		InitPitcherScoreList(GetSuitablePitcherRecordList());
	}

	void InitPitcherIndexList()
	{
		var list		= itemList.GetComponentInChildren<UIList>();
		list.ClearItems(true);

		list.CreateItem(listitemPitcherIndex);

		list.Reposition(true);
	}

	void InitPitcherScoreList(List<PitcherRecord> recordList)
	{
		var list		= scoreList.GetComponentInChildren<UIList>();
		list.ClearItems(true);

		foreach (var d in recordList)
		{
			// Pitcher rows also receive the game score and the current side, so InitCommon must
			// have run first.
			list.CreateItem(listitemPitcherScore).gameObject.GetComponent<View_ListItem_ScoreBoard_PitcherScore>().InitDispScore(d, gameScore, isTop);
		}

		list.Reposition(true);
		StartCoroutine(SetEnableDragging());
	}



	List<FielderRecord> GetSuitableFielderRecordList()
	{
		return isTop ? topFielderRecordList : bottomFielderRecordList;
	}


	List<PitcherRecord> GetSuitablePitcherRecordList()
	{
		return isTop ? topPitcherRecordList : bottomPitcherRecordList;
	}




	void InitTitle(bool isFielder)
	{
		Labels["PGM_Title"].text	= isFielder ? Localization.instance["SCOREBOARD_FIELDER_RESULT"] : Localization.instance["SCOREBOARD_PITCHER_RESULT"];
	}


	void InitSwitch()
	{
		if (isTop)
		{
			// When isTop is set, the switch is moved at once to the first UISwitchObject found
			// under it. Otherwise it keeps its default state.
			attackSideSwitch.SwitchImmediately(attackSideSwitch.GetComponentInChildren<UISwitchObject>().gameObject);
		}
		UpdateTeamName();

		attackSideSwitch.DidChangeEvent += DidChangeAttackSide;
	}


	void UpdateTeamName()
	{
		SFLabels["PGM_TeamName"].Text	= isTop ? gameScore.FastTeamName : gameScore.LastTeamName;
	}


	bool IsMyTeamAffect()
	{
		return PennantHelper.IsMyself(gameScore.FastPlayerId, gameScore.FastNpcFlag) ||
			   PennantHelper.IsMyself(gameScore.LastPlayerId, gameScore.LastNpcFlag);
	}


	bool IsMyTeamTop()
	{
		return PennantHelper.IsMyself(gameScore.FastPlayerId, gameScore.FastNpcFlag);
	}



	void DidChangeAttackSide(UISwitch sender)
	{
		// Each change event simply inverts isTop without reading the sender. The header list is
		// left as it is, and only the score rows are rebuilt for the new side.
		isTop = !isTop;
		UpdateTeamName();

		if (isFielder)
		{
			InitFielderScoreList(GetSuitableFielderRecordList());
		}
		else
		{
			InitPitcherScoreList(GetSuitablePitcherRecordList());
		}
	}

	IEnumerator SetEnableDragging()
	{
		// 1フレーム待たないとクリップ領域取得できない
		yield return null;
		// 高さ取得
		var list			= scoreList.GetComponentInChildren<UIList>();
		var scrollHeight	= scoreList.GetComponentInChildren<UIPanel>().clipRange.w;
		var totalHeight		= 0.0f;

		foreach (var item in list.Items)
		{
			totalHeight += item.LocalCellHeight;
		}

		// If the summed row heights fit within the panel's clip height, a vertical drag scale of 0
		// locks the list. Taller content gets 1 so it can scroll.
		if (totalHeight <= scrollHeight)
		{
			scoreList.GetComponentInChildren<UIDraggablePanel>().scale = new UnityEngine.Vector3(1, 0, 0);
		}
		else
		{
			scoreList.GetComponentInChildren<UIDraggablePanel>().scale = new UnityEngine.Vector3(1, 1, 0);
		}
	}
}
