/*
 * Ranking bonus list panel. Init picks a help message by mode and event flag. For OwnerVS, Raid
 * and Burst, it fills a UIList with a banner whose image downloads asynchronously, an optional
 * residual major bonus item, and an info window. It then adds a header per rank range, followed by
 * that range's bonus lines and a footer, and finally a note. The range holding the player's rank
 * gets an arrow. Closing runs the optional callback and destroys the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;
using PELDETRO.EscapeWeb;
using PELDETRO.RankBonus;


[AddComponentMenu("YTS/YangBoard/Screen_BonusList")]
public class Screen_BonusList : YTSView
{
	public UIList List;

	RankingBonusData m_data;
	Action m_didClose;

	protected override void OnDestroy()
	{
		this.List.ClearItems(true);
		
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="didClose">close callback</param>
	public void Init(Action didClose, RankingBonusData data)
	{
		this.InitInternalLabel();

		this.m_data = data;
		this.m_didClose = didClose;

		switch(this.m_data.NowMode) {
		case Mode.OwnerVS:
			Labels["PGM_HelpMessage"].text = this.m_data.IsEventMode ? Localization.instance["BONUS_LIST_FAN_HELP_MESSAGE"] : Localization.instance["BONUS_LIST_WIN_HELP_MESSAGE"];
			break;
		case Mode.Raid:
			Labels["PGM_HelpMessage"].text = this.m_data.IsEventMode ? Localization.instance["BONUS_LIST_EP_HELP_MESSAGE"] : Localization.instance["BONUS_LIST_CONTRIBUTION_HELP_MESSAGE"];
			break;
		case Mode.Burst:
			Labels["PGM_HelpMessage"].text = Localization.instance["BONUS_LIST_BURST_HELP_MESSAGE"];
			break;
		// Any other mode returns before StartDisp, so the list stays empty.
		default:
			return;
		}

		this.StartDisp();
	}

	void StartDisp()
	{
		GameObject obj = Resources.Load("_InfoList/ListItem_InfoData_Banner") as GameObject;
		var banner = EscapeWebBehaivour.CreateItemWithSimpleView(this.List, obj);
		banner.Buttons["banner"].target = gameObject;
		banner.Buttons["banner"].functionName = "DidTapBanner";

		var texture = banner.gameObject.GetComponentInChildren<UITexture>();
		// The download can finish after the panel is destroyed, so the callback returns early
		// instead of touching the texture.
		EscapeWebBehaivour.DownloadURL(this.m_data.BonusURLImg, (con) =>
		{
			if(this.IsDestroyed) {
				return;
			}
			texture.mainTexture = con.WWW.texture;
		});

		// 残りタイトル特別ボーナス
		if(this.m_data.IsOwnerVS && !this.m_data.IsEventMode) {
			obj = Resources.Load("_BonusList/ListItem_InfoMajorBonus") as GameObject;
			var view = EscapeWebBehaivour.CreateItemWithSimpleView(this.List, obj);
			view.Labels["PGM_Title"].text = Localization.instance["BONUS_LIST_RESIDUAL_MAJOR_TITLE"];
			view.Labels["PGM_Data1"].text = Localization.instance["BONUS_LIST_RESIDUAL_MAJOR"];
			view.Labels["PGM_Data2"].text = Localization.instance["BONUS_LIST_RESIDUAL_MAJOR_NOTES"];
		}

		// メッセージ
		obj = Resources.Load("_BonusList/ListItem_InfoWindow_Text") as GameObject;
		var window = this.List.CreateItem(obj).GetComponent<View_ListItem_InfoWindow>();
		window.Init(this.m_data, ScreenMode.BonusList);

		var allRank = this.m_data.AllRank;
		// Without rank ranges, the list stops after the info window and Reposition below is not
		// reached.
		if(allRank == null) {
			return;
		}

		// Finds the first range whose Key and Value bounds include the rank; e.g. ranges (1,10)
		// and (11,50) with rank 11 give index 1, and -1 means no arrow.
		int myGroup = allRank.FindIndex((i) => i.Key <= this.m_data.Rank && i.Value >= this.m_data.Rank);
		for(int i = 0; i < allRank.Count; i++) {
			obj = Resources.Load("_BonusList/ListItem_InfoDataIndex_Green") as GameObject;
			var green = this.List.CreateItem(obj).GetComponent<View_ListItem_InfoDataIndex_Green>();
			green.Init(string.Format(Localization.instance["BONUS_LIST_RANK_RANGE"], allRank[i].Key, allRank[i].Value));

			// 矢印チェック
			if(i == myGroup) {
				// The coroutine runs on this panel and adds the arrow after the header's short
				// delay.
				StartCoroutine(green.SetArrowIcon(Resources.Load("_BonusList/View_InfoIcon_Allow") as GameObject));
			} 

			obj = Resources.Load("_InfoList/ListItem_InfoDataMain") as GameObject;
			// AllBonus is read at the same index as AllRank, so it must have at least as many
			// entries.
			var data = this.m_data.AllBonus[i].Value;
			foreach(var d in data) {
				var simpleView = this.List.CreateItem(obj).GetComponent<MCSimpleView>();
				simpleView.InitLabel();
				simpleView.Labels["PGM_Data"].text = d;
			}

			obj = Resources.Load("_InfoList/ListItem_InfoDataFooter") as GameObject;
			this.List.CreateItem(obj);
		}

		obj = Resources.Load("_InfoList/ListItem_InfoNote") as GameObject;
		var note = this.List.CreateItem(obj).GetComponent<View_ListItem_InfoNote>();
		note.Init(this.m_data.NowMode, this.m_data.IsEventMode, ScreenMode.BonusList);

		// Repositioning runs once, after all items exist, so the list lays them out together.
		this.List.Reposition();
	}

	void DidTapClose() 
	{
		if(this.m_didClose != null) {
			this.m_didClose();
		}
		Destroy(this.gameObject);
	}

	void DidTapBanner()
	{
		// A URL of "0" marks a banner with no link, so tapping it does nothing.
		if(this.m_data.BonusURL == "0") {
			return;
		}

		Screen_WebView.Open(this.m_data.BonusURL, "お知らせ");
	}
}
