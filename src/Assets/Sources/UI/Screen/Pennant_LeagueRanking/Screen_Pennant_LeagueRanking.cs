/*
 * Builds and switches the pennant league ranking screen. Init slices the server standings into
 * league A, league B and interleague record lists, and builds rank-transition graph data for the
 * two leagues. The current mode and tab then pick which child view prefab CreateView instantiates.
 * Tab taps, the mode dialog and sort-button taps change nowMode, nowTab, curSortType or
 * curArrangement and rebuild or refresh that single view. The record lists are sorted in place and
 * handed to the views, so the screen and its current view share the same list objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.SecretaryWish;
using PELDETRO.Pennant;

using PELDETRO.PennantResult;

public class Screen_Pennant_LeagueRanking : MCView
{
	/// <summary>
	/// Tab container; hidden when there is no pennant data or during the interleague term.
	/// </summary>
	public GameObject Tabs;

	private PennantResultScreenData screenData;

	/// <summary>
	/// Together these select the prefab and the record list in CreateView, and the component
	/// UpdateListContents looks up.
	/// </summary>
	private LeagueRankingDispMode nowMode;
	private LeagueRankingTabType nowTab;

	/// <summary>
	/// The only child view this screen owns; it is replaced on every InitView and destroyed in
	/// OnDestroy.
	/// </summary>
	private GameObject curView;

	/// <summary>
	/// Built once in Init and then reordered in place by DefaultSort and DidTapSort, so the order
	/// persists between view rebuilds.
	/// </summary>
	private List<TeamRecordData> recordListLeagueA;
	private List<TeamRecordData> recordListLeagueB;
	private List<TeamRecordData> recordListInterleague;

	/// <summary>
	/// Built from the rank-sorted lists at Init time, so graph entries follow rank order.
	/// </summary>
	private List<TeamRankGraphData> rankingTransitionLeagueA;
	private List<TeamRankGraphData> rankingTransitionLeagueB;

	/// <summary>
	/// Current sort key; it is kept across tab switches and reset to Low/Rank by
	/// ReinitRankingScreen on a mode change.
	/// </summary>
	private SortArrangement curArrangement;
	private SortTypeTeamRecord curSortType;

	/// <summary>
	/// Modes offered in the selection dialog; a dialog index maps directly to an entry here.
	/// </summary>
	private List<LeagueRankingDispMode> modeList = new List<LeagueRankingDispMode>();

	protected override void OnDestroy()
	{
		// The child view is destroyed before the base teardown runs.
		DestroyCurrentView();

		base.OnDestroy();
	}

	/// <summary>
	/// リーグランキングを初期化します
	/// </summary>
	/// <param name="screenData"></param>
	/// <param name="roPennant"></param>
	public void Init(PennantResultScreenData screenData, List<RocPennantInfo> roPennant)
	{
		InitInternalLabel();
		InitInternalButton();

		this.screenData = screenData;

		// With no pennant data the record lists stay null and no view is built, so the tabs and
		// the mode button are hidden to keep those paths unreachable.
		if(roPennant == null)
		{
			Tabs.SetActive(false);
			Buttons["ListChangeButton"].gameObject.SetActive(false);
			return;
		}

		// roPennant[0] holds both leagues, A in slots 0-5 and B in slots 6-11; roPennant[1] holds
		// the 12-team interleague table.
		recordListLeagueA = CreateTeamRecordList(roPennant[0], false, PennantLeague.A);
		recordListLeagueB = CreateTeamRecordList(roPennant[0], false, PennantLeague.B);
		recordListInterleague = CreateTeamRecordList(roPennant[1], true, PennantLeague.A);

		rankingTransitionLeagueA = CreateRankingTransition(recordListLeagueA);
		rankingTransitionLeagueB = CreateRankingTransition(recordListLeagueB);

		nowMode = LeagueRankingDispMode.Ranking;

		PennantLeague league = this.screenData.CurrentTeamList.MyTeamInfo.League;
		// Any league other than A opens on the B tab.
		nowTab = (league != PennantLeague.A? LeagueRankingTabType.LeagueB : LeagueRankingTabType.LeagueA);
		// InitDisp runs before the tab visibility is set and before modeList is filled; modeList
		// is only read when the mode button is tapped.
		InitDisp();

		if(this.screenData.CurrentTerm == TermType.Interleague)
		{
			Tabs.SetActive(false);
		}
		else
		{
			Tabs.SetActive(true);

			//今シーズンが新人シーズンの場合は自チームのリーグのみ選択可
			if(this.screenData.IsCurrentSeasonRookie)
			{
				// A value of 0 disables the tab named LeagueB; any other value disables LeagueA.
				DisableOthersLeagueTab((int)league);
			}
		}

		InitModeList();
	}

	/// <summary>
	/// リーグランキングを生成します
	/// </summary>
	private List<TeamRecordData> CreateTeamRecordList(RocPennantInfo ro, bool isInterleague, PennantLeague league)
	{
		// Example: league B gives length 6 and offset 6, so TeamRecord[6..11] and
		// CurrentTeamList[6..11] are used.
		int length = (isInterleague? 12 : 6);
		int offset = (isInterleague? 0 : (league == PennantLeague.A? 0 : 6));

		// Whether the season has started is judged from TeamRecord[0] only; if it has not, every
		// row becomes a -1 placeholder.
		if(ro == null || ro.TeamRecord[0].GamesPlayed <= 0) return CreateNoneRecordList(length, offset);

		List<TeamRecordData> recordList = new List<TeamRecordData>();

		// The slice is used only to find the rank-1 team; the stats themselves are read from
		// ro.TeamRecord by absolute index.
		RocTeamRecord[] tmpRecordList = new RocTeamRecord[length];
		Array.Copy(ro.TeamRecord, offset, tmpRecordList, 0, length);
		
		// Interleague rows use a fixed total of 24 games.
		int totalGames = (isInterleague? 24 : screenData.CurrentSeasonTotalGameNum);
		int currentDay = screenData.CurrentDayOffset;
		int gameOffset = 0;
		// In a rookie season the start offset for the next day, minus 1, is passed on so that
		// RestGames also subtracts the games skipped before the team joined.
		if(screenData.IsCurrentSeasonRookie) gameOffset = PennantHelper.GetStartGameNumOffsetRookie(currentDay + 1) - 1;

		// Games behind are measured against the team ranked 1 within this slice.
		RocTeamRecord topRecord = Array.Find(tmpRecordList, i => i.Rank == 1);

		for(int i = 0; i < length; ++i)
		{
			int currentOffset = i + offset;
			// CurrentTeamList and TeamRecord must line up index by index, since both are read at
			// currentOffset.
			TeamBaseInfo teamInfo = screenData.CurrentTeamList[currentOffset];

			float gamesBehind = PennantHelper.CalcGamesBehind(topRecord.Wins, ro.TeamRecord[currentOffset].Wins, topRecord.Losses, ro.TeamRecord[currentOffset].Losses);
			recordList.Add(new TeamRecordData(teamInfo, ro.TeamRecord[currentOffset], gamesBehind, totalGames, gameOffset));
		}

		// Lists start in rank order; CreateView re-sorts them later with the current key.
		DefaultSort(recordList, SortArrangement.Low, SortTypeTeamRecord.Rank);

		return recordList;
	}

	/// <summary>
	/// Placeholder rows have GamesPlayed -1, which DefaultSort and DidTapSort use to skip stat
	/// sorting.
	/// </summary>
	private List<TeamRecordData> CreateNoneRecordList(int length, int offset)
	{
		List<TeamRecordData> recordList = new List<TeamRecordData>();

		for(int i = 0; i < length; ++i)
		{
			int currentOffset = i + offset;
			TeamBaseInfo teamInfo = screenData.CurrentTeamList[currentOffset];
			// Recordの値を-1にしてTeamRecordDataを作る
			recordList.Add(new TeamRecordData(teamInfo));
		}

		return recordList;
	}


	/// <summary>
	/// ランキング表示モードリストを生成します
	/// </summary>
	private void InitModeList()
	{
		modeList = new List<LeagueRankingDispMode>();

		// Modes are listed in enum declaration order, and that order is the order shown in the
		// dialog.
		foreach(LeagueRankingDispMode currentMode in Enum.GetValues(typeof(LeagueRankingDispMode)))
		{
			//交流戦の場合はランキング変動が無いためその項目を除外しています
			if(screenData.CurrentTerm == TermType.Interleague && currentMode == LeagueRankingDispMode.RankingTransition) continue;

			modeList.Add(currentMode);
		}
	}

	/// <summary>
	/// チーム別のランキング推移のリストを作ります
	/// </summary>
	private List<TeamRankGraphData> CreateRankingTransition(List<TeamRecordData> roList)
	{
		List<TeamRankGraphData> graphData = new List<TeamRankGraphData>();

		if(roList == null) return graphData;

		// The graph list follows the record list's order and is empty for a null input.
		for(int i = 0; i < roList.Count; ++i)
		{
			graphData.Add(new TeamRankGraphData(roList[i]));
		}

		return graphData;
	}

	/// <summary>
	/// 表示を初期化します
	/// </summary>
	private void InitDisp()
	{
		// In the interleague term the interleague view is built directly; otherwise only the tab
		// button matching nowTab is marked selected here.
		if(screenData.CurrentTerm == TermType.Interleague)
		{
			DidTapChangeToInterLeague();
		}
		else
		{
			InitSelectTab();
		}
	}

	/// <summary>
	/// タブ選択を初期化します
	/// </summary>
	private void InitSelectTab()
	{
		string objName = "LeagueA";

		if(nowTab == LeagueRankingTabType.LeagueB)
		{
			objName = "LeagueB"; 
		}

		// The search covers every selectable under the screen, not only Tabs, and stops at the
		// first name containing the league string.
		UIButtonSelectable[] btns = GetComponentsInChildren<UIButtonSelectable>();
		foreach(var item in btns)
		{
			if(item.gameObject.name.Contains(objName))
			{
				item.IsSelected = true;
				break;
			}
		}
	}
	
	/// <summary>
	/// ビューを初期化します
	/// </summary>
	private void InitView()
	{
		// The old view goes first so that the sort-button searches below see only the new view's
		// buttons.
		DestroyCurrentView();
		curView = this.CreateView();

		// Highlight the sort button matching the current key, then refresh the mode label.
		InitSelectSortBtn();
		UpdateRankingModeDisp();
	}
	
	/// <summary>
	/// ビューを生成します
	/// </summary>
	/// <returns></returns>
	private GameObject CreateView()
	{
		GameObject retObj = null;
		
		// Ranking mode: the interleague tab uses the C-style table with the 12-team list, and the
		// league tabs use the A/B table.
		if(nowMode == 0)	// MODE == Ranking
		{
			if(nowTab == LeagueRankingTabType.InterLeague)
			{
				DefaultSort(recordListInterleague, curArrangement, curSortType);

				retObj = MCUIManager.CreateChild(this.gameObject, Resources.Load("_Pennant/View_Pennant_LeagueCRanking") as GameObject);

				View_Pennant_LeagueCRanking data = retObj.GetComponent<View_Pennant_LeagueCRanking>();
				data.Init(this.screenData, DidTapSortInterleague, recordListInterleague, nowMode);
			}
			else
			{
				retObj = MCUIManager.CreateChild(this.gameObject, Resources.Load("_Pennant/View_Pennant_LeagueABRanking") as GameObject);
				
				View_Pennant_LeagueABRanking data = retObj.GetComponent<View_Pennant_LeagueABRanking>();

				// A zero tab value shows league A; any other value shows league B.
				if(nowTab == 0)	// nowTab == LeagueA
				{
					DefaultSort(recordListLeagueA, curArrangement, curSortType);

					data.Init(screenData, DidTapSortLeagueA, recordListLeagueA);
				}
				else
				{
					DefaultSort(recordListLeagueB, curArrangement, curSortType);

					data.Init(screenData, DidTapSortLeagueB, recordListLeagueB);
				}
			}
		}
		else if(nowMode == LeagueRankingDispMode.RankingTransition)
		{
			// The graph view receives only league A or league B transition data.
			retObj = MCUIManager.CreateChild(this.gameObject, Resources.Load("_Pennant/View_Pennant_LeagueABGraph") as GameObject);
			
			View_Pennant_LeagueABGraph data = retObj.GetComponent<View_Pennant_LeagueABGraph>();

			if(nowTab == 0)	// nowTab == LeagueA
			{
				data.Init(rankingTransitionLeagueA);
			}
			else
			{
				data.Init(rankingTransitionLeagueB);
			}
		}
		else if(nowMode == LeagueRankingDispMode.Fielder)
		{
			// Fielder mode uses the C-style table for whichever tab is selected, passing nowMode
			// so the view can pick its columns.
			retObj = MCUIManager.CreateChild(this.gameObject, Resources.Load("_Pennant/View_Pennant_LeagueCRanking") as GameObject);
			View_Pennant_LeagueCRanking data = retObj.GetComponent<View_Pennant_LeagueCRanking>();

			if(nowTab == 0)	// nowTab == LeagueA
			{
				DefaultSort(recordListLeagueA, curArrangement, curSortType);
				data.Init(screenData, DidTapSortLeagueA, recordListLeagueA, nowMode);
			}
			else if(nowTab == LeagueRankingTabType.LeagueB)
			{
				DefaultSort(recordListLeagueB, curArrangement, curSortType);
				data.Init(screenData, DidTapSortLeagueB, recordListLeagueB, nowMode);
			}
			else
			{
				DefaultSort(recordListInterleague, curArrangement, curSortType);
				data.Init(screenData, DidTapSortInterleague, recordListInterleague, nowMode);
			}
		}
		else	// pitcher
		{
			// Any mode not handled above gets the same table and routing as Fielder mode.
			retObj = MCUIManager.CreateChild(this.gameObject, Resources.Load("_Pennant/View_Pennant_LeagueCRanking") as GameObject);
			View_Pennant_LeagueCRanking data = retObj.GetComponent<View_Pennant_LeagueCRanking>();

			if(nowTab == 0)	// nowTab == LeagueA
			{
				DefaultSort(recordListLeagueA, curArrangement, curSortType);
				data.Init(screenData, DidTapSortLeagueA, recordListLeagueA, nowMode);
			}
			else if(nowTab == LeagueRankingTabType.LeagueB)
			{
				DefaultSort(recordListLeagueB, curArrangement, curSortType);
				data.Init(screenData, DidTapSortLeagueB, recordListLeagueB, nowMode);
			}
			else
			{
				DefaultSort(recordListInterleague, curArrangement, curSortType);
				data.Init(screenData, DidTapSortInterleague, recordListInterleague, nowMode);
			}
		}
		
		return retObj;
	}

	/// <summary>
	/// ランキング変動を表示するかを返します
	/// </summary>
	/// <returns></returns>
	private bool IsDispRankingTransition()
	{
		//ランキングモードでリーグの場合はランキング変動表示を行うため、trueを返します
		if(nowMode == 0 && nowTab != LeagueRankingTabType.InterLeague)	// MODE == Ranking
		{
			// True exactly when CreateView built the A/B ranking table; UpdateListContents relies
			// on this to fetch the matching component.
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// 表示されている画面を破棄します
	/// </summary>
	private void DestroyCurrentView()
	{
		// DestroyImmediate removes the object at once, whereas Destroy waits for the end of the
		// frame, during which GetComponentsInChildren would still find the old view's buttons.
		if(curView != null) DestroyImmediate(curView);
		curView = null;
	}
	
	/// <summary>
	/// ソートボタンの選択を初期化します
	/// </summary>
	private void InitSelectSortBtn()
	{
		// Only the first button with a matching SortType receives the arrangement and the
		// highlight.
		TeamRecordSortButton[] sortBtnList = this.gameObject.GetComponentsInChildren<TeamRecordSortButton>();

		foreach(var item in sortBtnList)
		{
			if(item.SortType == this.curSortType)
			{
				item.CurrentArrangement = this.curArrangement;
				item.SelectedState();
				break;
			}
		}
	}

	
	/// <summary>
	/// リーグ選択ボタンを押した際のリアクションです
	/// </summary>
	private void DidTapChangeToALeague()
	{
		// A tab switch keeps curSortType and curArrangement, so the new view is sorted by the same
		// key.
		nowTab = LeagueRankingTabType.LeagueA;
		InitView();
	}
	
	/// <summary>
	/// リーグ選択ボタンを押した際のリアクションです
	/// </summary>
	private void DidTapChangeToBLeague()
	{
		nowTab = LeagueRankingTabType.LeagueB;
		InitView();
	}
	
	/// <summary>
	/// リーグ選択ボタンを押した際のリアクションです
	/// </summary>
	private void DidTapChangeToInterLeague()
	{
		nowTab = LeagueRankingTabType.InterLeague;
		InitView();
	}


	/// <summary>
	/// ランキングモード選択ボタンを押した際のリアクションです
	/// </summary>
	private void DidTapChangeRankingMode()
	{
		// If nowMode is not in modeList, the dialog preselects the first entry.
		int index = 0;
		List<string> modeStrList = new List<string>();
		for(int i = 0; i < modeList.Count; ++i)
		{
			modeStrList.Add(Localization.instance[string.Format("RANKING_MODE_{0}", (int)modeList[i])]);
			if(modeList[i] == nowMode) index = i;
		}

		string dialogTitle = Localization.instance["CHANGE_RANKING_MODE"];

		View_DialogStringSelector.Open(modeStrList.ToArray(), dialogTitle, DidTapRankingMode, index);
	}

	/// <summary>
	/// 投手・打者のランキングモード選択ボタンを押した際のリアクションです
	/// </summary>
	private void DidTapRankingMode(int modeIndex)
	{
		// A negative index selects nothing and is ignored.
		if(modeIndex < 0) return;

		LeagueRankingDispMode selectedMode = modeList[modeIndex];

		//既に選択済みのモードをタップした場合は処理を行わない
		if(nowMode == selectedMode) return;

		LeagueRankingDispMode lastMode = nowMode;
		// nowMode changes before the condition request completes; a failed request restores
		// lastMode and leaves the current view as it is.
		nowMode = selectedMode;

		//ランキングモードを野手、投手選択した場合はコンディション判定
		if(nowMode == LeagueRankingDispMode.Fielder || nowMode == LeagueRankingDispMode.Pitcher)
		{
			SecretaryWishHelper.RequestUpdateConditionCount(SecretaryWishHelper.ConditionID.PennantPlayerResult, (bool isSuccess) => {
				if(!isSuccess)
				{
					nowMode = lastMode;
					return;
				}

				ReinitRankingScreen();
			});
			
		}
		else
		{
			ReinitRankingScreen();
		}
	}

	/// <summary>
	/// リーグランキング画面を再生成します
	/// </summary>
	private void ReinitRankingScreen()
	{
		// A mode change always returns to the default rank order before rebuilding.
		curArrangement = SortArrangement.Low;
		curSortType = SortTypeTeamRecord.Rank;
		InitView();
	}


	/// <summary>
	/// リーグA列のソートのタップ時の処理です
	/// </summary>
	private void DidTapSortLeagueA(GameObject sender)
	{
		// Each view receives the callback bound to the list it displays, so a sort tap reorders
		// that same list.
		DidTapSort(recordListLeagueA, sender);
	}
	
	/// <summary>
	/// リーグB列のソートのタップ時の処理です
	/// </summary>
	private void DidTapSortLeagueB(GameObject sender)
	{
		DidTapSort(recordListLeagueB, sender);
	}
	
	/// <summary>
	/// 交流戦列のソートのタップ時の処理です
	/// </summary>
	private void DidTapSortInterleague(GameObject sender)
	{
		DidTapSort(recordListInterleague, sender);
	}

	/// <summary>
	/// ソートのタップ時の処理です
	/// </summary>
	private void DidTapSort(List<TeamRecordData> targetList, GameObject sender)
	{
		TeamRecordSortButton data = sender.GetComponent<TeamRecordSortButton>();
		curSortType = data.SortType;
		curArrangement = data.CurrentArrangement;
		// Team level, league level and team power come from team info and are valid in placeholder
		// rows; every other key sorts only when the list holds played games.
		if(curSortType == SortTypeTeamRecord.TeamLevel
		   || curSortType == SortTypeTeamRecord.LeagueLevel
		   || curSortType == SortTypeTeamRecord.TeamPower
		   || targetList[0].GamesPlayed >= 0)
		{
			// The comparer table is indexed by arrangement first, then sort type.
			targetList.Sort(TeamRecordSort.ComparisonTbl[(int)curArrangement][(int)curSortType]);
		}

		// Button highlights are updated whether or not the list was reordered.
		DidSort(sender);

		UpdateListContents(targetList);
	}

	
	/// <summary>
	/// ソートボタン選択処理です
	/// </summary>
	/// <param name="sender">ソートボタン</param>
	private void DidSort(GameObject sender)
	{
		// Every other sort button is reset, and the tapped one is matched by component identity.
		TeamRecordSortButton data = sender.GetComponent<TeamRecordSortButton>();
		TeamRecordSortButton[] sortBtnList = this.gameObject.GetComponentsInChildren<TeamRecordSortButton>();

		foreach(var item in sortBtnList)
		{
			if(data == item) continue;

			item.Reset();
		}

		data.SelectedState();
	}

	/// <summary>
	/// ソートした際のリストの更新処理です
	/// 表示するビューの種類によって呼ぶ処理を分けています
	/// </summary>
	/// <param name="recordList"></param>
	private void UpdateListContents(List<TeamRecordData> recordList)
	{
		// The current view is refreshed in place instead of being rebuilt.
		if(IsDispRankingTransition())
		{
			curView.GetComponent<View_Pennant_LeagueABRanking>().UpdateListWithoutTopItem(recordList);
		}
		else
		{
			curView.GetComponent<View_Pennant_LeagueCRanking>().UpdateListWithoutTopItem(screenData, recordList, nowMode);
		}
	}
	

	/// <summary>
	/// ランキングモード切り替えボタンのテキストを更新します
	/// </summary>
	private void UpdateRankingModeDisp()
	{
		// Uses the same RANKING_MODE_n key as the dialog entries, so the label matches the chosen
		// option.
		Labels["PGM_LabelListChange"].text = Localization.instance[string.Format("RANKING_MODE_{0}", (int)nowMode)];
	}
	
	/// <summary>
	/// 新人シーズン用に選択可能のタブを制限します
	/// </summary>
	private void DisableOthersLeagueTab(int myLeague)
	{
		// Disables the other league's tab, found by name under Tabs only.
		string objName = myLeague == 0 ? "LeagueB" : "LeagueA";
		
		UIButtonSelectable[] btns = Tabs.GetComponentsInChildren<UIButtonSelectable>();
		foreach(var item in btns)
		{
			if(item.gameObject.name.Contains(objName))
			{
				item.SetEnabled(false);
				break;
			}
		}
	}
	/// <summary>
	/// ランキング表の初期ソートを行います
	/// </summary>
	/// <param name="list">対象リスト</param>
	/// <param name="arrangement">初期昇順/降順</param>
	/// <param name="sortType">ソートカテゴリ</param>
	private void DefaultSort(List<TeamRecordData> list, SortArrangement arrangement = 0, SortTypeTeamRecord sortType = 0)
	{
		// まだ開幕していない場合はソートしない
		if(list[0].GamesPlayed < 0){ return; }
		// Only the first row is checked: a list of placeholders (GamesPlayed -1) keeps its order.
		// The sort is in place.
		list.Sort(TeamRecordSort.ComparisonTbl[(int)arrangement][(int)sortType]);
	}
}
