/*
 * Shows a hometown progress screen built from one RocHtInfo snapshot, swapping a single child view
 * between a main summary and a per-area or overall detail list. Init stores the data, loads a
 * background picked from overall completion, and then calls ViewMain. Area and total taps call
 * ViewDetail or ViewDetailTotal, and back returns to the main view or leaves for the my-page
 * scene. Each view switch first destroys the current child through ViewObjectRemove, which also
 * clears isViewDetail. Progress comes from the Tm_hometown_lvup_info table: each area's exp is
 * capped at that area's largest table exp, summed, and scaled to a 0–1000 rate.
 */
using System;

using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class Screen_HomeTown : MCView
{
	/// <summary>
	/// The one child view currently shown; each View method replaces it.
	/// </summary>
	private GameObject	ViewObject;
	/// <summary>
	/// Toggled by DidTapShowBG and reset to false every time ViewMain rebuilds the main view.
	/// </summary>
	private bool		isShowBG;
	/// <summary>
	/// True while a detail list is shown, so DidTapBack returns to the main view instead of leaving
	/// the scene.
	/// </summary>
	private bool		isViewDetail;
	private RocHtInfo	m_htInfo;
	/// <summary>
	/// Set by the first ViewMain call so the slide-in runs only once per screen.
	/// </summary>
	private bool		isFirstEvent;

	/// <summary>
	/// Values are both indexes into RocHtAreaInfo and area_id values in the level-up table; Total
	/// is also the loop bound for the six real areas.
	/// </summary>
	public enum HometownID
	{
		Resident	= 0,	// 住宅街
		Public		= 1,	// 公共建設
		Business	= 2,	// 商業施設
		Shopping	= 3,	// 商店街
		Landmark	= 4,	// ランドマーク
		Stadium		= 5,	// 球場
		Total		= 6,	// 全エリア
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public void Init(RocHtInfo data)
	{
		m_htInfo = data;

		InitInternalButton();
		InitInternalSprite();

		// The background is chosen once here from the per-mille total rate and is not refreshed by
		// later view switches.
		MCUIManager.CreateChild(gameObject, Resources.Load(GetHomeTownBGPath(GetTotalNowRate())) as GameObject);

		Buttons["BackButton"].target		= gameObject;
		Buttons["BackButton"].functionName	= "DidTapBack";
		
		// ViewMain reads m_htInfo, so it must run after the field is assigned above.
		ViewMain();

		FirstDescriptHelper.CheckDisp(FirstDescriptType.Hometown, gameObject);
	}
	
	private void DidTapBack()
	{
		if (isViewDetail)
		{
			ViewMain();
		}
		else
		{
			// Buttons stay disabled while the scene change runs and are re-enabled only if it
			// fails, which blocks repeated taps.
			IsEnableButton = false;
			YTSScreenNavigator.SharedInstance.GoToSceneMypage(bSuccess => {
				if (!bSuccess) {
					IsEnableButton = true;
				}
			});
		}
	}
	
	/**********************************************************************************************/
	
	public void ViewObjectRemove()
	{
		isViewDetail = false;
		
		if (!ViewObject) return;
		
		Destroy(ViewObject);
		ViewObject = null;
	}
	
	public void ViewMain()
	{
		ViewObjectRemove();
		
		ViewObject = MCUIManager.CreateChild(gameObject, Resources.Load("_HomeTown/View_HomeTown_Main") as GameObject);
		View_HomeTownMain script = ViewObject.AddComponent<View_HomeTownMain>();
		script.Init();

		// Dates are stored as yyyyMMdd integers; a nonzero CompletionDay stops the day count at
		// completion, otherwise it runs up to the current server time.
		if (m_htInfo.CompletionDay != 0)		//完成日
		{
			//経過日 = 完成日 - 開始日 + 1 日;
			int day = GetLapsedDays(GetDateTime(m_htInfo.CreateDay.ToString()), GetDateTime(m_htInfo.CompletionDay.ToString()));
			script.Labels["PGM_Date"].text = string.Format(Localization.instance["HOME_TOWN_DAYS"], day);
		}
		else
		{
			// The server time is shifted by 2*60*60 = 7200 seconds before the JST conversion, and
			// the result is compared with CreateDay.
			int day = GetLapsedDays(GetDateTime(m_htInfo.CreateDay.ToString()), UnixTimeHelper.GetDateTimeJST(YTSNetManager.SharedInstance.ServerTime + 2*60*60));
			script.Labels["PGM_Date"].text = string.Format(Localization.instance["HOME_TOWN_DAYS"], day);
		}
		
		// The rate is in tenths of a percent, so 537 is shown as "53.7%".
		script.Labels["PGM_Progress"].text	= (GetTotalNowRate()/10.0f).ToString("F1") + "%";

		script.Buttons["Button0_Main"].target		= gameObject;
		script.Buttons["Button0_Main"].functionName	= "DidTapTotal";

		GameObject item;
		
		// Each area item goes into a fixed anchor, Button1 to Button6, and its tap is routed by
		// method name to the matching DidTap handler on this object.
		item = MCUIManager.CreateChild(ViewObject.transform.Find("Main/Button1").gameObject, Resources.Load("_HomeTown/View_HomeTown_Item") as GameObject);
		item.AddComponent<View_HomeTownItem>().Init((int)HometownID.Landmark,	m_htInfo.RocHtAreaInfo[(int)HometownID.Landmark].Rank,	gameObject, "DidTapLandmark");
		item = MCUIManager.CreateChild(ViewObject.transform.Find("Main/Button2").gameObject, Resources.Load("_HomeTown/View_HomeTown_Item") as GameObject);
		item.AddComponent<View_HomeTownItem>().Init((int)HometownID.Business,	m_htInfo.RocHtAreaInfo[(int)HometownID.Business].Rank,	gameObject, "DidTapBusiness");
		item = MCUIManager.CreateChild(ViewObject.transform.Find("Main/Button3").gameObject, Resources.Load("_HomeTown/View_HomeTown_Item") as GameObject);
		item.AddComponent<View_HomeTownItem>().Init((int)HometownID.Public,		m_htInfo.RocHtAreaInfo[(int)HometownID.Public].Rank,	gameObject, "DidTapPublic");
		item = MCUIManager.CreateChild(ViewObject.transform.Find("Main/Button4").gameObject, Resources.Load("_HomeTown/View_HomeTown_Item") as GameObject);
		item.AddComponent<View_HomeTownItem>().Init((int)HometownID.Resident,	m_htInfo.RocHtAreaInfo[(int)HometownID.Resident].Rank,	gameObject, "DidTapResident");
		item = MCUIManager.CreateChild(ViewObject.transform.Find("Main/Button5").gameObject, Resources.Load("_HomeTown/View_HomeTown_Item") as GameObject);
		item.AddComponent<View_HomeTownItem>().Init((int)HometownID.Stadium,	m_htInfo.RocHtAreaInfo[(int)HometownID.Stadium].Rank,	gameObject, "DidTapStadium");
		item = MCUIManager.CreateChild(ViewObject.transform.Find("Main/Button6").gameObject, Resources.Load("_HomeTown/View_HomeTown_Item") as GameObject);
		item.AddComponent<View_HomeTownItem>().Init((int)HometownID.Shopping,	m_htInfo.RocHtAreaInfo[(int)HometownID.Shopping].Rank,	gameObject, "DidTapShopping");

		script.Labels["PGM_LabelContinue"].text				= Localization.instance["HOME_TOWN_VIEW_OPEN"];
		script.Buttons["ShowBGButton"].target				= gameObject;
		script.Buttons["ShowBGButton"].functionName			= "DidTapShowBG";
		// A freshly built main view always starts in the open state, matching the label text set
		// just above.
		isShowBG = false;

		if (!isFirstEvent)
		{
			isFirstEvent = true;
			// The view is first placed 640 units to the right; StartEvent then tweens it to the
			// origin in 0.1 s, one second later.
			ViewObject.transform.localPosition = new Vector3(640,0,0);
			Invoke("StartEvent", 1.0f);
		}
	}

	void StartEvent()
	{
		TweenPosition.Begin(ViewObject, 0.1f, Vector3.zero);
	}

	private void DidTapLandmark()	{ ViewDetail((int)HometownID.Landmark); }
	private void DidTapBusiness()	{ ViewDetail((int)HometownID.Business); }
	private void DidTapPublic()		{ ViewDetail((int)HometownID.Public);	}
	private void DidTapResident()	{ ViewDetail((int)HometownID.Resident); }
	private void DidTapStadium()	{ ViewDetail((int)HometownID.Stadium);	}
	private void DidTapShopping()	{ ViewDetail((int)HometownID.Shopping); }
	private void DidTapTotal()		{ ViewDetailTotal();					}
	
	private void DidTapShowBG()
	{
		// When true, the label switches to the close text and the ButtonClose animation plays;
		// when false, the open text and ButtonOpen are restored.
		isShowBG = isShowBG ? false : true;

		View_HomeTownMain script = ViewObject.GetComponent<View_HomeTownMain>();

		if (isShowBG)
		{
			script.Labels["PGM_LabelContinue"].text = Localization.instance["HOME_TOWN_VIEW_CLOSE"];
			ViewObject.animation.Play("ButtonClose");
		}
		else
		{
			script.Labels["PGM_LabelContinue"].text = Localization.instance["HOME_TOWN_VIEW_OPEN"];
			ViewObject.animation.Play("ButtonOpen");
		}
	}
	
	/**********************************************************************************************/
	
	public void ViewDetail(int area)
	{
		// Builds the list for one area in this order: a header, ranks above the current one
		// (rank+1 as Challenge with partial progress, the rest Standby), ranks 1 to current as
		// Complate, then a notes item. Rank 0 rows are skipped. For example, at rank 3 with table
		// ranks 0–10, the list is header, 4 Challenge, 5–10 Standby, 1–3 Complate, notes, with
		// each group in table order.
		ViewObjectRemove();

		ViewObject = MCUIManager.CreateChild(gameObject, Resources.Load("_HomeTown/View_HomeTown_Detail") as GameObject);
		ViewObject.AddComponent<View_HomeTownDetail>().Init();

		RocHtAreaInfo info = m_htInfo.RocHtAreaInfo[(int)area];

		UIList list = ViewObject.transform.Find("ScrollList/grid").GetComponent<UIList>();

		list.CreateItem((Resources.Load("_HomeTown/ListItem_HomeTownIndex") as GameObject)).gameObject.AddComponent<ListItem_HomeTownIndex>().Init((int)area, info.Rank);

		Tm_hometown_lvup_info_list[] datas = YTSApp.SharedInstance.ParamManager.GetParam<Tm_hometown_lvup_info>().items;
		
		foreach (Tm_hometown_lvup_info_list data in datas)
		{
			if (data.area_id != area)	continue;
			if (data.rank == 0)			continue;
			if (data.rank <= info.Rank)	continue;

			GameObject item;
			item = list.CreateItem((Resources.Load("_HomeTown/ListItem_HomeTown") as GameObject)).gameObject;

			if (data.rank == info.Rank+1) {
				float rate = GetRateNow(area);
				item.AddComponent<ListItem_HomeTown>().Init(data, ListItem_HomeTown.State.Challenge, rate, false);
			} else {
				item.AddComponent<ListItem_HomeTown>().Init(data, ListItem_HomeTown.State.Standby, 0, false);
			}
		}
		
		foreach (Tm_hometown_lvup_info_list data in datas)
		{
			if (data.area_id != area)	continue;
			if (data.rank == 0)			continue;
			if (data.rank > info.Rank)	continue;

			GameObject item;
			item = list.CreateItem((Resources.Load("_HomeTown/ListItem_HomeTown") as GameObject)).gameObject;
			item.AddComponent<ListItem_HomeTown>().Init(data, ListItem_HomeTown.State.Complate, 1.0f, false);
		}
		
		list.CreateItem((Resources.Load("_HomeTown/ListItem_HomeTownNotes") as GameObject));

		// Called after every item is created so the grid lays out the full list.
		list.Reposition(true);
		
		isViewDetail = true;
	}
	
	private float GetRateNow(int area)
	{
		// Returns how far the area's exp has moved from the current rank's threshold toward the
		// next one. For example, thresholds 100 and 300 with exp 250 give 150/200 = 0.75.
		RocHtAreaInfo info = m_htInfo.RocHtAreaInfo[(int)area];

		Tm_hometown_lvup_info_list nextData;
		nextData = YTSParams.GetHometownLvupInfo(area, info.Rank + 1);
			
		if (nextData == null)
		{
			// No row for the next rank means the area is at its top rank, so the bar shows full.
			return 1.0f;
		}
		
		Tm_hometown_lvup_info_list prevData;
		prevData = YTSParams.GetHometownLvupInfo(area, info.Rank);
			
		if (prevData == null)
		{
			return 0.0f;
		}
		
		float rate = (float)(info.Exp - prevData.exp) / (float)(nextData.exp - prevData.exp);
		
		return Mathf.Clamp(rate, 0.0f, 1.0f);
	}
	
	public void ViewDetailTotal()
	{
		// Unlike ViewDetail, this places rows by hand on the grid: the header sits at y 0 and
		// takes 384 units, and each rank row sits 160 units below the previous one. Rows come from
		// the Total area_id, with upcoming ranks first and then completed ones.
		ViewObjectRemove();

		int nowRank;
		nowRank = GetTotalNowRank();
		
		ViewObject = MCUIManager.CreateChild(gameObject, Resources.Load("_HomeTown/View_HomeTown_Detail") as GameObject);
		ViewObject.AddComponent<View_HomeTownDetail>().Init();

		GameObject grid = ViewObject.transform.Find("ScrollList/grid").gameObject;
		
		int y = 0;
	    GameObject	item00 = MCUIManager.CreateChild(grid, Resources.Load("_HomeTown/ListItem_HomeTownTotalIndex") as GameObject);
		item00.AddComponent<ListItem_HomeTownTotalIndex>().Init(GetTotalNowRate());
	    item00.transform.localPosition = new Vector3(0, y, 0);
		y -= 384;

		Tm_hometown_lvup_info_list[] datas = YTSApp.SharedInstance.ParamManager.GetParam<Tm_hometown_lvup_info>().items;

		foreach(Tm_hometown_lvup_info_list data in datas)
		{
			if (data.area_id != (int)HometownID.Total)	continue;
			if (data.rank == 0)							continue;
			if (data.rank <= nowRank)					continue;

			GameObject item = MCUIManager.CreateChild(grid, Resources.Load("_HomeTown/ListItem_HomeTown") as GameObject);
			item.transform.localPosition = new Vector3(0, y, 0);
			y -= 160;

			if (data.rank == nowRank+1) {				// 挑戦中
				// Uses the per-mille total rate's remainder within each 100; for example, 537
				// gives 37/100 = 0.37.
				float rate = (GetTotalNowRate() % 100)/100.0f;
				item.AddComponent<ListItem_HomeTown>().Init(data, ListItem_HomeTown.State.Challenge, rate, true);
			} else {
				item.AddComponent<ListItem_HomeTown>().Init(data, ListItem_HomeTown.State.Standby, 0.0f, true);
			}
		}
		
		foreach(Tm_hometown_lvup_info_list data in datas)
		{
			// 6 is the value of HometownID.Total, so this loop reads the same rows as the one
			// above.
			if (data.area_id != 6)		continue;
			if (data.rank == 0)			continue;
			if (data.rank > nowRank)	continue;	//挑戦済み

			GameObject item = MCUIManager.CreateChild(grid, Resources.Load("_HomeTown/ListItem_HomeTown") as GameObject);
			item.transform.localPosition = new Vector3(0, y, 0);
			y -= 160;
			item.AddComponent<ListItem_HomeTown>().Init(data, ListItem_HomeTown.State.Complate, 1.0f, true);
		}

		isViewDetail = true;
	}
	
	/**********************************************************************************************/
	
	private int GetTotalNowRate()
	{
		// The multiplication comes before the integer division to keep precision; for example, 450
		// of 1200 gives 450000/1200 = 375.
		int rate = 1000 * GetTotalNowExp() / GetTotalMaxExp();
		
		return Mathf.Clamp(rate, 0, 1000);
	}
	
	private int GetTotalNowExp()
	{
		int exp = 0;

		for (int i=0; i < (int)HometownID.Total; ++i)
		{
			// Each area is capped at its own maximum, so extra exp in one area cannot push the
			// total past 1000.
			exp += Mathf.Clamp(m_htInfo.RocHtAreaInfo[i].Exp, 0, GetMaxExp(i));
		}
		
		return exp;
	}
	
	private int GetTotalNowRank()
	{
		// Returns the rank of the last Total row in table order whose exp threshold the summed exp
		// has reached, or 0 if none. For example, rows rank 1 at 100 and rank 2 at 300 with 250
		// exp give rank 1.
		Tm_hometown_lvup_info_list[] datas = YTSApp.SharedInstance.ParamManager.GetParam<Tm_hometown_lvup_info>().items;
	
		int nowExp = GetTotalNowExp();
		int rank = 0;
		
		foreach(Tm_hometown_lvup_info_list data in datas)
		{
			if (data.area_id != 6)	continue;
			if (data.exp > nowExp)	continue;

			rank = data.rank;
		}

		return rank;
	}
	
	private int GetTotalMaxExp()
	{
		// Sums the per-area maxima over areas 0–5, which is the denominator of GetTotalNowRate.
		int exp = 0;
		
		for (int i=0; i < (int)HometownID.Total; ++i)
		{
			exp += GetMaxExp(i);
		}

		return exp;
	}
	
	private int GetMaxExp(int area)
	{
		// Returns the largest exp among the table rows for the area, or 0 if the area has no rows.
		Tm_hometown_lvup_info_list[] datas = YTSApp.SharedInstance.ParamManager.GetParam<Tm_hometown_lvup_info>().items;
		int exp = 0;

		foreach(Tm_hometown_lvup_info_list data in datas)
		{
			if (data.area_id != area)	continue;
			if (data.exp < exp)			continue;

			exp = data.exp;
		}
		
		return exp;
	}
	
	/**********************************************************************************************/

	public static string GetRankIconName(int rank)
	{
		// Rank 0 maps to the lowest letter icon and 10 to SS; any other value, including
		// negatives, falls back to the S icon.
		switch (rank)
		{
		case 0:		return "cmn_RankIcon_I";
		case 1:		return "cmn_RankIcon_H";
		case 2:		return "cmn_RankIcon_G";
		case 3:		return "cmn_RankIcon_F";
		case 4:		return "cmn_RankIcon_E";
		case 5:		return "cmn_RankIcon_D";
		case 6:		return "cmn_RankIcon_C";
		case 7:		return "cmn_RankIcon_B";
		case 8:		return "cmn_RankIcon_A";
		case 9:		return "cmn_RankIcon_S";
		case 10:	return "cmn_RankIcon_SS";
		default:	return "cmn_RankIcon_S";
		}
	}
	
	public static string GetAreaIconName(int area)
	{
		switch (area)
		{
		case (int)HometownID.Landmark:	return "hometown_icon_01";
		case (int)HometownID.Business:	return "hometown_icon_02";
		case (int)HometownID.Public:	return "hometown_icon_03";
		case (int)HometownID.Resident:	return "hometown_icon_04";
		case (int)HometownID.Stadium:	return "hometown_icon_05";
		case (int)HometownID.Shopping:	return "hometown_icon_06";
		case (int)HometownID.Total:		return "hometown_icon_00";
		default:						return "hometown_icon_00";
		}
	}
	
	public static string GetSecretaryMessage(int area)
	{
		// The key is the prefix plus the area number, for example "HOME_TOWN_RANK_UP_SECRETARY_4"
		// for area 4; the next two helpers build their keys the same way.
		return Localization.instance["HOME_TOWN_RANK_UP_SECRETARY_" + area];
	}
	
	public static string GetAreaName(int area)
	{
		return Localization.instance["HOME_TOWN_AREA_NAME_" + area];
	}
	
	public static string GetAreaInfo(int area)
	{
		return Localization.instance["HOME_TOWN_AREA_INFO_" + area];
	}

	public static string GetItemName(int itemID, int itemCount)
	{
		// A name containing {0} gets the count filled in; otherwise " x n" is appended only when
		// the count is above 1, so "Ball" with 3 gives "Ball x 3" and with 1 stays "Ball".
		if (YTSParams.GetItemName(itemID).item_use_name.IndexOf("{0}") >= 0)
		{
			return string.Format(YTSParams.GetItemName(itemID).item_use_name, itemCount);
		}

		if (itemCount > 1)
		{
			return YTSParams.GetItemName(itemID).item_use_name + " x " + itemCount;
		}

		return YTSParams.GetItemName(itemID).item_use_name;
	}

	public static string GetHomeTownBGPath (int rate)
	{
		// Thresholds are per mille: 1000 gives BG3, 600–999 BG2, 300–599 BG1, and anything lower
		// BG0. For example, 375 picks BG1.
		if(rate >= 1000)
		{
			return "_HomeTown/View_HomeTownBG3";
		}
		else if(rate >= 600)
		{
			return "_HomeTown/View_HomeTownBG2";
		}
		else if(rate >= 300)
		{
			return "_HomeTown/View_HomeTownBG1";
		}
		else
		{
			return "_HomeTown/View_HomeTownBG0";
		}
	}
	

	public static void SetItemSprite(UISprite spr, int itemID)
	{
		// Only the three listed IDs switch the sprite to the coach atlas; all other IDs keep the
		// atlas the sprite already has.
		switch(itemID)
		{
		case 0x20000040:
		case 0x20000041:
		case 0x20000042:
			GameObject prefab = Resources.Load("_ItemList/Coach_Atlas") as GameObject;
			spr.atlas = prefab.GetComponent<UIAtlas>();
			break;
		}

		// The sprite name is "0x" plus the ID as eight uppercase hex digits, so 255 gives
		// "0x000000FF".
		spr.spriteName = "0x" + itemID.ToString("X8");
	}

	public DateTime GetDateTime(string day)
	{
		// DateTime.ParseExact throws FormatException unless the string is exactly eight digits in
		// year-month-day order.
		return DateTime.ParseExact(day, "yyyyMMdd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
	}

	public int GetLapsedDays(DateTime t0, DateTime t1)
	{
		double elapsedMillSeconds = (t1 - t0).TotalSeconds;
		// Whole days are truncated and then 1 is added, so the same day counts as 1 and a 36-hour
		// gap gives 1 + 1 = 2.
		return (int)(elapsedMillSeconds / (24.0d * 60d * 60d)) + 1;
	}
}
