/*
 * Builds the own-rank screen as one scrolling list from a RankingBonusData. Init sets a
 * mode-specific help text and calls StartDisp, which appends rows in a fixed order: a banner, the
 * aggregation time, an info window, the current rank and score, the current bonus rows, next-rank
 * figures and bonus rows, a bonus-list button, one gacha lineup button per entry, and a note.
 * ViewBonusList lays out each bonus block. The InitDisp coroutine hides the list briefly and
 * repositions it. Closing runs the caller's callback and destroys this object.
 */
using System;
using System.Collections;
using UnityEngine;
using PELDETRO;
using PELDETRO.EscapeWeb;
using PELDETRO.RankBonus;

public class Screen_MyRank : YTSView
{
	/// <summary>
	/// Every row built in StartDisp is added here; its items are cleared on destroy.
	/// </summary>
	public UIList List;

	RankingBonusData m_data;

	Action m_didClose;
	string m_rankBtnSpriteName;

	protected override void  OnDestroy()
	{
		List.ClearItems(true);
		base.OnDestroy();
	}

	public void Init(Action didClose, RankingBonusData data)
	{
		InitInternalLabel();
		m_data = data;
		m_didClose = didClose;


		// Only Raid, OwnerVS and Burst get a help text; any other mode returns here and no rows
		// are built.
		switch (m_data.NowMode)
		{
			case Mode.Raid:
				Labels["PGM_HelpMessage"].text = Localization.instance["MY_RANK_RAID_HELP_MESSAGE"];
				break;
			case Mode.OwnerVS:
				Labels["PGM_HelpMessage"].text = Localization.instance["MY_RANK_OWNERVS_HELP_MESSAGE"];
				break;
			case Mode.Burst:
				Labels["PGM_HelpMessage"].text = Localization.instance["MY_RANK_BURST_HELP_MESSAGE"];
				break;
			default:
				return;
		}

		StartDisp();

	}

	private IEnumerator InitDisp()
	{
		// The list is parked far off-screen for 0.1 seconds, then put back at the origin and
		// repositioned once more.
		List.transform.localPosition = new Vector3(0, -3000, 0);
		yield return new WaitForSeconds(0.1f);

		List.transform.localPosition = Vector3.zero;
		List.Reposition();
	}

	private void StartDisp()
	{
		// The coroutine runs up to its first yield right away, so the rows below are all built
		// while the list is off-screen.
		StartCoroutine("InitDisp");

		GameObject objectItemBanner = Resources.Load("_InfoList/ListItem_InfoData_Banner") as GameObject;
		MCSimpleView simpleView;

		// The banner button is bound to DidTapBanner by name.
		simpleView = EscapeWebBehaivour.CreateItemWithSimpleView(List, objectItemBanner);
		simpleView.Buttons["banner"].target = gameObject;
		simpleView.Buttons["banner"].functionName = "DidTapBanner";

		// URL画像 DL
		var texture = simpleView.gameObject.GetComponentInChildren<UITexture>();
		// The banner image loads asynchronously; a result that arrives after this view is
		// destroyed is ignored.
		EscapeWebBehaivour.DownloadURL(m_data.URLImg, (con) =>
			{
				if (IsDestroyed)
				{
					return;
				}
				texture.mainTexture = con.WWW.texture;
				return;
			});


		// 集計中
		simpleView = EscapeWebBehaivour.CreateItemWithSimpleView(List, Resources.Load("_MyRank/ListItem_InfoIndex_Green") as GameObject);
		// The aggregation time shown is the current server time, formatted through UnixTimeHelper.
		simpleView.Labels["PGM_Data"].text = string.Format(Localization.instance["MY_RANK_AGGREGATE_TIME"], UnixTimeHelper.UnixTimeToDateTimeString(YTSNetManager.SharedInstance.ServerTime));

		// windowつき文言部分
		GameObject objectItemWindow = Resources.Load("_InfoList/ListItem_InfoWindow") as GameObject;
		View_ListItem_InfoWindow itemWindow = List.CreateItem(objectItemWindow).GetComponent<View_ListItem_InfoWindow>();
		itemWindow.Init(m_data, ScreenMode.MyRank);

		// 現在のデータタイトル
		simpleView = EscapeWebBehaivour.CreateItemWithSimpleView(List, Resources.Load("_InfoList/ListItem_InfoDataTitleNow1") as GameObject);
		// Non-participants see an out-of-ranking text instead of a rank number.
		simpleView.Labels["PGM_Data1"].text = m_data.IsJoin ? String.Format(Localization.instance["MY_RANK_RANK"], m_data.Rank.ToString()) : Localization.instance["MY_RANK_RANK_OUTSIDE"];
		simpleView.Labels["PGM_Data2"].text = String.Format(m_data.Score.ToString() + " {0}", m_data.ScoreSuffixStr);

		// 内容
		if (m_data.IsJoin && m_data.Rank != 1)
		{
			objectItemBanner = Resources.Load("_InfoList/ListItem_InfoDataNow1") as GameObject;
			List.CreateItem(objectItemBanner);
		}
		// msgTop is empty for this block, so a rank-1 player with null bonus names gets a text row
		// with no text.
		ViewBonusList(m_data.Rank == 1, m_data.NowMoreBonusName, string.Empty, Localization.instance["MY_RANK_NOT_JOIN"]);

		// 次順位データ
		List.CreateItem(Resources.Load("_InfoList/ListItem_InfoDataTitleNow2") as GameObject);

		// With NextRank 0 this numeric row is skipped and bTop becomes true below, so MY_RANK_TOP
		// appears when NextMoreBonusName is null.
		if (m_data.IsJoin && m_data.NextRank != 0)
		{
			simpleView = EscapeWebBehaivour.CreateItemWithSimpleView(List, Resources.Load("_InfoList/ListItem_InfoDataNow2") as GameObject);
			simpleView.Labels["PGM_Data1"].text = m_data.NextRank.ToString();
			simpleView.Labels["PGM_Data2"].text = m_data.NextRankScore.ToString();
			// The suffix is appended straight to TargetScore, while PGM_Data4 puts it into a
			// localized format.
			simpleView.Labels["PGM_Data3"].text = m_data.TargetScore.ToString() + m_data.ScoreSuffixStr;
			simpleView.Labels["PGM_Data4"].text = String.Format(Localization.instance["ESC_WEB_SUFFIX_TEXT"], m_data.ScoreSuffixStr);
		}

		ViewBonusList(m_data.NextRank == 0, m_data.NextMoreBonusName, Localization.instance["MY_RANK_TOP"], Localization.instance["MY_RANK_NOT_JOIN_2"]);


		// ---- 次順位もしくはランキング圏外時の対応
		// 上位ボーナスはWorkoutで入手っていうところをタッチすると
		// ランクボーナス報酬画面へ
		View_ListItem_InfoButton_Bonus itemBonus = List.CreateItem(Resources.Load("_MyRank/ListItem_InfoButton_Bonus") as GameObject).GetComponent<View_ListItem_InfoButton_Bonus>();
		itemBonus.Init(m_data.NowMode);

		objectItemBanner = Resources.Load("_MyRank/ListItem_InfoButton_Chiket") as GameObject;
		// One lineup button per entry; Key is passed as the gacha ID and Value as the sprite name.
		for (int i = 0; i < m_data.MoreGachaSpriteName.Count; i++)
		{
			View_ListItem_InfoButton_Chiket itemChiket = List.CreateItem(objectItemBanner).GetComponent<View_ListItem_InfoButton_Chiket>();
			itemChiket.Init(m_data.MoreGachaSpriteName[i].Key, m_data.MoreGachaSpriteName[i].Value);
		}

		objectItemBanner = Resources.Load("_InfoList/ListItem_InfoNote") as GameObject;
		View_ListItem_InfoNote itemNote = List.CreateItem(objectItemBanner).GetComponent<View_ListItem_InfoNote>();
		itemNote.Init(m_data.NowMode, m_data.IsEventMode, ScreenMode.MyRank);

		// Reposition after all rows are added; InitDisp repositions again after its wait.
		List.Reposition();
	}

	private MCSimpleView CreateListItem(GameObject go)
	{
		MCSimpleView view = List.CreateItem(go).GetComponent<MCSimpleView>();
		if (view == null)
		{
			return null;
		}
		view.InitLabel();
		view.InitButton();
		view.InitSprite();
		return view;
	}

	/// <summary>
	/// Adds one bonus block. Non-participants get a single text row with msgNotJoin. With bTop set
	/// and nameList null, a single row shows msgTop. Otherwise each name gets a main row, followed
	/// by one footer row, e.g. two names give three rows.
	/// </summary>
	private void ViewBonusList(bool bTop, string[] nameList, string msgTop, string msgNotJoin)
	{
		GameObject objectItemBanner;
		MCSimpleView simpleView;

		if (!m_data.IsJoin)
		{
			objectItemBanner = Resources.Load("_InfoList/ListItem_InfoDataOther") as GameObject;
			simpleView = List.CreateItem(objectItemBanner).GetComponent<MCSimpleView>();
			simpleView.InitLabel();
			simpleView.Labels["PGM_Text"].text = msgNotJoin;
		}
		else
		{
			if (bTop && nameList == null)
			{
				objectItemBanner = Resources.Load("_InfoList/ListItem_InfoDataOther") as GameObject;
				simpleView = List.CreateItem(objectItemBanner).GetComponent<MCSimpleView>();
				simpleView.InitLabel();
				simpleView.Labels["PGM_Text"].text = msgTop;
			}
			else
			{
				objectItemBanner = Resources.Load("_InfoList/ListItem_InfoDataMain") as GameObject;

				foreach (string onceText in nameList)
				{
					simpleView = List.CreateItem(objectItemBanner).GetComponent<MCSimpleView>();
					simpleView.InitLabel();
					simpleView.Labels["PGM_Data"].text = onceText;
				}

				objectItemBanner = Resources.Load("_InfoList/ListItem_InfoDataFooter") as GameObject;
				List.CreateItem(objectItemBanner);
			}
		}
	}


	private void DidTapClose()
	{
		if (m_didClose != null)
		{
			m_didClose();
		}
		Destroy(this.gameObject);
	}

	private void DidTapBanner()
	{
		// A URL of "0" opens nothing; any other value opens a web view with a fixed title.
		if (m_data.URL == "0") return;
		Screen_WebView.Open(m_data.URL, "お知らせ");
	}
}
