/*
 * Builds the bonus achievement list: a banner and an info window first, then score, next-bonus,
 * target and achieved sections for either the personal or the all-players view. Init picks the
 * starting view and calls StartDisp, which appends the mode-dependent items and repositions the
 * list. The toggle buttons, shown only when both views exist, remove every item after the first
 * two and rebuild in the other mode, once the event is confirmed to be running.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using PELDETRO;
using PELDETRO.EscapeWeb;
using PELDETRO.RankBonus;
using PELDETRO.OwnerVersus;

public class Screen_BonusAchievement : YTSView 
{
	public UIList List;
	/// <summary>
	/// Items before this index are the banner and info window added by Init and survive a mode
	/// switch, so StartDisp must not add anything ahead of them.
	/// </summary>
	private const int DESTROY_START_INDEX = 2;

	private const string SIMPLE_LIST_ITEM_INFO_DATA_BANNER_PATH = "_InfoList/ListItem_InfoData_Banner";
	private const string LIST_ITEM_INFO_WINDOW_PATH = "_InfoList/ListItem_InfoWindow";
	private const string LIST_ITEM_INFO_DATA_TITLE_NEXT1_PATH = "_InfoList/ListItem_InfoDataTitleNext1";
	private const string LIST_ITEM_INFO_DATA_TITLE_NEXT2_PATH = "_InfoList/ListItem_InfoDataTitleNext2";
	private const string SIMPLE_LIST_ITEM_INFO_DATA_NEXT1_PATH = "_InfoList/ListItem_InfoDataNext1";
	private const string SIMPLE_LIST_ITEM_INFO_DATA_NEXT2_PATH = "_InfoList/ListItem_InfoDataNext2";
	private const string SIMPLE_LIST_ITEM_BUTTON_BONUS_SELECT = "_BonusAchievement/ListItem_InfoButton_BonusSelect";
	private const string SIMPLE_LIST_ITEM_INFO_INDEX_BLUE = "_BonusAchievement/ListItem_InfoIndex_Blue";
	private const string LIST_ITEM_INFO_DATA_INDEX_ORANGE = "_BonusAchievement/ListItem_InfoDataIndex_Orange";
	private const string VIEW_INFO_ICON_SUCCESS = "_BonusAchievement/View_InfoIcon_Success";
	private const string LIST_ITEM_INFO_DATA_MAIN = "_InfoList/ListItem_InfoDataMain";
	private const string LIST_ITEM_INFO_DATA_FOOTER = "_InfoList/ListItem_InfoDataFooter";
	private const string LIST_ITEM_INFO_DATA_OTHER = "_InfoList/ListItem_InfoDataOther";
	private const string LIST_ITEM_INFO_NOTE_PATH = "_InfoList/ListItem_InfoNote";
	private const string BUTTON_PRIVATE = "ButtonPrivate";
	private const string BUTTON_ALL = "ButtonAll";
	private const string PGM_DATA = "PGM_Data";
	private const string PGM_DATA2 = "PGM_Data2";
	private const string PGM_TEXT = "PGM_Text";

	private DispMode m_mode;
	private BonusAchievementData m_data;
	private Action m_didClose;

	protected override void OnDestroy()
	{
		List.ClearItems(true);

		base.OnDestroy();
	}

	public void Init(Action didClose, BonusAchievementData data)
	{
		m_data = data;
		m_didClose = didClose;

		// Opens on the personal view when it exists, otherwise on the all-players view.
		if(!m_data.IsPersonalAchievement)
		{
			m_mode = DispMode.All;
		}
		else
		{
			m_mode = DispMode.Personal;
		}

		var prefab = Resources.Load(SIMPLE_LIST_ITEM_INFO_DATA_BANNER_PATH) as GameObject;

		var button = EscapeWebBehaivour.CreateItemWithSimpleView(List, prefab);
		button.Buttons["banner"].target = gameObject;
		// The tap is delivered to this object by method name, so DidTapBanner must keep that name.
		button.Buttons["banner"].functionName = "DidTapBanner";

		var img = button.gameObject.GetComponentInChildren<UITexture>();
		EscapeWebBehaivour.DownloadURL(m_data.BonusAchievementURLImg, delegate(MCNetConnection con) 
		{
			// The download completes later; if the screen was destroyed meanwhile the texture is
			// not applied.
			if(IsDestroyed) {return;}

			img.mainTexture = con.WWW.texture;
		});

		var prefab2 = Resources.Load(LIST_ITEM_INFO_WINDOW_PATH) as GameObject;
		var win = List.CreateItem(prefab2).GetComponent<View_ListItem_InfoWindow>();
		win.Init(m_data, PELDETRO.RankBonus.ScreenMode.BonusAchievement);

		StartDisp();
	}

	private void StartDisp()
	{
		// Each section shows its current score and, for joined players with a next bonus, the
		// target score; ViewBonusList then adds the next bonus names or a message.
		if(m_data.IsPersonalAchievement)
		{
			var next1 = List.CreateItem(Resources.Load(LIST_ITEM_INFO_DATA_TITLE_NEXT1_PATH) as GameObject)
				.GetComponent<View_ListItem_InfoDataTitleNext>();
			next1.Init(m_data.AchievementScore.ToString(), true);

			if(m_data.IsJoin && m_data.NextMoreAchievementBonusName != null)
			{
				var simple_next = EscapeWebBehaivour.CreateItemWithSimpleView(List
				                                                           , Resources.Load(SIMPLE_LIST_ITEM_INFO_DATA_NEXT1_PATH) as GameObject);
				simple_next.Labels[PGM_DATA2].text = m_data.TargetAchievementScore.ToString();
			}
			ViewBonusList(m_data.NextMoreAchievementBonusName);
		}

		if(m_data.IsAllAchievement)
		{
			var next2 = List.CreateItem(Resources.Load(LIST_ITEM_INFO_DATA_TITLE_NEXT2_PATH) as GameObject)
				.GetComponent<View_ListItem_InfoDataTitleNext>();
			next2.Init(m_data.AchievementScoreForAll.ToString(), false);

			if(m_data.IsJoin && m_data.NextMoreAchievementBonusNameForAll != null)
			{
				var simple_next = EscapeWebBehaivour.CreateItemWithSimpleView(List
				                                                           , Resources.Load(SIMPLE_LIST_ITEM_INFO_DATA_NEXT2_PATH) as GameObject);
				simple_next.Labels[PGM_DATA2].text = m_data.TargetAchievementScoreForAll.ToString();
			}
			ViewBonusList(m_data.NextMoreAchievementBonusNameForAll);
		}

		// The switch appears only when both views exist; the button for the current mode is
		// disabled so only the other one can be tapped.
		if(m_data.IsPersonalAchievement && m_data.IsAllAchievement)
		{
			var select = EscapeWebBehaivour.CreateItemWithSimpleView(List
			                                                      , Resources.Load(SIMPLE_LIST_ITEM_BUTTON_BONUS_SELECT) as GameObject);

			var p = select.Buttons[BUTTON_PRIVATE];
			p.SetEnable(!(m_mode == DispMode.Personal));
			p.target = gameObject;
			p.functionName = "DidTapPersonal";

			var a = select.Buttons[BUTTON_ALL];
			a.SetEnable(!(m_mode == DispMode.All));
			a.target = gameObject;
			a.functionName = "DidTapAll";
		}

		// Targets and achieved bonuses follow the current mode, while the score sections above
		// show every view that exists regardless of mode.
		var tAchieved = m_mode == DispMode.Personal ? m_data.TargetAchievementBonus : m_data.TargetAchievementBonusForAll;
		if(tAchieved != null)
		{
			var index = EscapeWebBehaivour.CreateItemWithSimpleView(List, Resources.Load(SIMPLE_LIST_ITEM_INFO_INDEX_BLUE) as GameObject);
			index.Labels[PGM_DATA].text = m_mode == DispMode.Personal ? Localization.instance["BONUS_ACHIEVEMENT_YOUR_TARGET"] : Localization.instance["BONUS_ACHIEVEMENT_OUR_TARGET"];

			// Each entry becomes an orange heading from its key, one row per string in its value,
			// then a footer; e.g. a key of 100 with two names adds four items.
			foreach(var bonus in tAchieved)
			{
				// スコアタイトル部分
				var view = List.CreateItem(Resources.Load(LIST_ITEM_INFO_DATA_INDEX_ORANGE)
             						 as GameObject)
									.GetComponent<View_ListItem_InfoDataIndex_Orange>();
				view.Init(string.Format(Localization.instance["BONUS_ACHIEVEMENT_VALUE"], bonus.Key.ToString()));

				// スコア部分
				var prefab = Resources.Load(LIST_ITEM_INFO_DATA_MAIN) as GameObject;
				foreach(var s in bonus.Value)
				{	
					var itemData = List.CreateItem(prefab).GetComponent<MCSimpleView>();
					itemData.InitLabel();
					itemData.Labels[PGM_DATA].text = s;
				}

				// 最終部分
				prefab = Resources.Load(LIST_ITEM_INFO_DATA_FOOTER) as GameObject;
				List.CreateItem(prefab);
			}
		}

		var aAchieved = m_mode == DispMode.Personal ? m_data.AchievementBonus : m_data.AchievementBonusForAll;
		if(aAchieved != null)
		{
			// 到達済みデータ部分
			var yourachive = EscapeWebBehaivour.CreateItemWithSimpleView(List, Resources.Load(SIMPLE_LIST_ITEM_INFO_INDEX_BLUE) as GameObject);
			yourachive.Labels[PGM_DATA].text= Localization.instance["BONUS_ACHIEVEMENT_ALREADY_TARGET"];

			var complete = Resources.Load(VIEW_INFO_ICON_SUCCESS) as GameObject;

			foreach(var bonus in aAchieved)
			{
				// スコアタイトル部分
				var view = List.CreateItem(Resources.Load(LIST_ITEM_INFO_DATA_INDEX_ORANGE)
             						 as GameObject)
									.GetComponent<View_ListItem_InfoDataIndex_Orange>();
				// Achieved entries use the same layout plus the success icon on the heading.
				view.Init(string.Format(Localization.instance["BONUS_ACHIEVEMENT_VALUE"], bonus.Key.ToString()), complete);

				// スコア部分
				var prefab = Resources.Load(LIST_ITEM_INFO_DATA_MAIN) as GameObject;
				foreach(var s in bonus.Value)
				{	
					var itemData = List.CreateItem(prefab).GetComponent<MCSimpleView>();
					itemData.InitLabel();
					itemData.Labels[PGM_DATA].text = s;
				}

				// 最終部分
				prefab = Resources.Load(LIST_ITEM_INFO_DATA_FOOTER) as GameObject;
				List.CreateItem(prefab);
			}			
		}

		var note = List.CreateItem(Resources.Load(LIST_ITEM_INFO_NOTE_PATH) as GameObject)
             						.GetComponent<View_ListItem_InfoNote>();
		note.Init(Mode.OwnerVS, true, PELDETRO.RankBonus.ScreenMode.BonusAchievement);

		// Runs after the closing note so every item added above is laid out.
		List.Reposition(true);
	}

	private void ViewBonusList(string[] nextBonusNameList)
	{
		// Three outcomes: not joined shows a notice, joined with a null list shows the top-rank
		// message, otherwise one row per name and a footer.
		if(!m_data.IsJoin)
		{
			// 参加してない旨を通達
			var prefab = Resources.Load(LIST_ITEM_INFO_DATA_OTHER) as GameObject;
			var data = List.CreateItem(prefab).GetComponent<MCSimpleView>();
			data.InitLabel();
			data.Labels[PGM_TEXT].text = Localization.instance["MY_RANK_NOT_JOIN_2"];
		}
		else if(nextBonusNameList == null)
		{
			// 次が無い旨を通達
			var prefab = Resources.Load(LIST_ITEM_INFO_DATA_OTHER) as GameObject;
			var data = List.CreateItem(prefab).GetComponent<MCSimpleView>();
			data.InitLabel();
			data.Labels[PGM_TEXT].text = Localization.instance["MY_RANK_TOP_2"];
		}
		else
		{
			// 次の表彰名称部分
			var prefab = Resources.Load(LIST_ITEM_INFO_DATA_MAIN) as GameObject;
			foreach(var s in nextBonusNameList)
			{	
				var data = List.CreateItem(prefab).GetComponent<MCSimpleView>();
				data.InitLabel();
				data.Labels[PGM_DATA].text = s;
			}
						
			// 最終部分
			prefab = Resources.Load(LIST_ITEM_INFO_DATA_FOOTER) as GameObject;
			List.CreateItem(prefab);
		}
	}

	void Update()
	{
		//横入力禁止
		var panelPos = List.transform.parent.localPosition;
		panelPos.x = 0;
		List.transform.parent.localPosition = panelPos;
	}

	private void DidTapClose()
	{
		// The callback is optional here; the object is destroyed either way.
		if(m_didClose != null)
		{
			m_didClose();
		}
		Destroy(gameObject);
	}

	private void DidTapPersonal()
	{
		// Items are removed before the event check, so when the event has ended only the banner
		// and info window remain behind the error dialog.
		List.RemoveRange(DESTROY_START_INDEX, List.Items.Count - DESTROY_START_INDEX, true);
		Resources.UnloadUnusedAssets();

		if(OwnerVersusScreen.IsEventTerm == false)
		{
			CommonDialogFactory.CreateSystemErrorWithClose().Init(Localization.instance["BONUS_ACHIVEMENT_ERROR"], delegate
			{
				YTSScreenNavigator.SharedInstance.GoToSceneMypage(delegate(bool obj) {});
			});
			return;
		}

		m_mode = DispMode.Personal;

		StartDisp();
	}
	private void DidTapAll()
	{
		// Same steps as DidTapPersonal, rebuilding in the all-players mode.
		List.RemoveRange(DESTROY_START_INDEX, List.Items.Count - DESTROY_START_INDEX, true);
		Resources.UnloadUnusedAssets();

		if(OwnerVersusScreen.IsEventTerm == false)
		{
			CommonDialogFactory.CreateSystemErrorWithClose().Init(Localization.instance["BONUS_ACHIVEMENT_ERROR"], delegate
			{
				YTSScreenNavigator.SharedInstance.GoToSceneMypage(delegate(bool obj) {});
			});
			return;
		}

		m_mode = DispMode.All;

		StartDisp();
	}

	private void DidTapBanner()
	{
		// A URL of "0" opens nothing.
		if(m_data.BonusAchievementURL == "0")
		{
			return;
		}

		Screen_WebView.Open(m_data.BonusAchievementURL, "お知らせ", null);
	}

	private enum DispMode
	{
		None,
		// ユーザー個人
		Personal,
		// 全体
		All,
	}
}
