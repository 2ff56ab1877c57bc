/*
 * Screen_BurstMainRecord shows the challenge history as a paged list, and
 * View_ListItem_BurstMainRecord draws one row of it. Start waits until Init supplies the screen
 * data, then reads the cached history. Empty history shows the attention panel; otherwise a
 * page-skip control is created for the history length and every page change rebuilds the list. The
 * page-skip control is owned by the screen and is unsubscribed and destroyed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Burst;

public class Screen_BurstMainRecord : MCView
{
	public UIList List;
	public GameObject AttentionPanelRoot;
	
	private PELDETRO.Burst.BurstMainScreen m_screenData;

	private RocAbilityExplosionHistory m_ro;

	private AbilityExplosionHistory[] m_showList;
	/// <summary>
	/// Created only when history is non-empty; it is re-added as the last list item on every
	/// rebuild.
	/// </summary>
	private View_ListItem_PageSkip m_pageSkip;
	
	protected override void OnDestroy()
	{
		if (m_pageSkip != null)
		{
			m_pageSkip.DidChangeEvent -= DidChangePage;
			Object.Destroy(m_pageSkip.gameObject);
			m_pageSkip = null;
		}
		
		base.OnDestroy();
	}

	void Awake()
	{
		// Kept hidden until Start knows whether the history is empty.
		AttentionPanelRoot.SetActive(false);
	}

	public void Init(BurstMainScreen screenData)
	{
		// これがないと Labels がまだ探されてないから
		InitInternalLabel();

		m_screenData = screenData;

		var paramControl = YTSParams.GetBurstParamControl();
		Labels["PGM_Title"].text = string.Format(Localization.instance["BURST_MAIN_RECORD_TITLE"],
		                                         paramControl.challenge_history_list_value);
	}

	IEnumerator Start()
	{
		// Init can arrive after the first frame, so Start polls each frame until m_screenData is
		// set.
		while(m_screenData == null){
			yield return null;
		}

		InitInternalLabel();
		InitInternalButton();

		m_ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocAbilityExplosionHistory]
			as RocAbilityExplosionHistory;
		if( m_ro == null ) {
			yield break;
		}
		// With no history, no page-skip control is created, so UpdateDisp never runs for this
		// screen.
		if (m_ro.History.Length <= 0) {
			AttentionPanelRoot.SetActive(true);
			yield break;
		}

		AttentionPanelRoot.SetActive(false);

		m_pageSkip = View_ListItem_PageSkip.Create();
		// The total entry count sets the page range; GetNowPageTopIndex and GetNowPageItemLength
		// then give the slice to show.
		m_pageSkip.Init(m_ro.History.Length);
		m_pageSkip.DidChangeEvent += DidChangePage;
		
		UpdateDisp();
	}

	private void UpdateDisp()
	{
		//まず最後に追加したページ送りボタンをリストから外して
		List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
		//残りを削除して
		List.ClearItems();
		
		var prefab = Resources.Load("_BurstMain/_Record/ListItem_BurstMainRecord") as GameObject;
		View_ListItem_BurstMainRecord view;
		
		int topIndex = m_pageSkip.GetNowPageTopIndex();
		
		var historyList = m_ro.History.ToList();
		// Newest first: entries with CharangeTime 200 and 100 sort as 200, then 100. The sort runs
		// again on every page change.
		historyList.Sort((x, y)
		                 => {
			return (int)y.CharangeTime - (int)x.CharangeTime;
		});

		var viewShowList = historyList.ToArray();

		// Example: top index 10 with a page length of 10 shows sorted entries 10 to 19.
		for(int i = 0; i < m_pageSkip.GetNowPageItemLength() ; i++){
			var ro = viewShowList[topIndex + i];
			view = List.CreateItem(prefab).GetComponent<View_ListItem_BurstMainRecord>();
			view.Init(ro);
		}

		//最後にページ送りボタンをリストに追加
		m_pageSkip.AddListItem(List);

		// Lays out the items after the page-skip item has been added back at the end.
		List.Reposition();
	}
	
	private void DidChangePage(View_ListItem_PageSkip sender)
	{
		UpdateDisp();
	}
}

/// <summary>
/// One history row showing the card name, its source, the time, rarity, result icon, and a card
/// sprite.
/// </summary>
public class View_ListItem_BurstMainRecord : MCView
{
	public GameObject CardAnchor;
	public GameObject GuidanceGO;
	public GameObject StoriesGO;

	private AbilityExplosionHistory m_ro;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	/// <summary>
	/// Both optional markers are hidden here; InitDisp later turns exactly one of them back on.
	/// </summary>
	public void Init(AbilityExplosionHistory ro)
	{
		m_ro = ro;

		if( GuidanceGO != null ){
			GuidanceGO.SetActive(false);
		}
		if( StoriesGO != null ){
			StoriesGO.SetActive(false);
		}
	}

	IEnumerator Start()
	{
		// Waits for Init to set the history entry before reading it.
		while(m_ro == null){
			yield return null;
		}
		InitInternalLabel();
		InitInternalSprite();

		InitDisp();

		yield return null;
		// The card sprite is created asynchronously; if the row has been destroyed by then, the
		// new card object is destroyed instead of attached.
		CardSmall.CreateForSprite(new PlayerCard(m_ro.CardId), delegate(CardSmall card) {
			if (IsDestroyed)
			{
				Destroy(card.gameObject);
				return;
			}
			MCUIManager.AddChild(CardAnchor, card.gameObject);
		});
	}

	private void InitDisp()
	{
		var playcard = new PlayerCard(m_ro.CardId);
		Labels["PGM_Name"].Text = playcard.FullName;

		// Only the mission type uses "MISSION"; every other type uses the "SCENE" text.
		var typeLocSuffix = m_ro.ExecType == AbilityExplosionType.AbilityExplosionTypeMission ? "MISSION" : "SCENE";
		Labels["PGM_Stage"].Text = Localization.instance["BURST_MAIN_RECORD_FROM_" + typeLocSuffix];

		Labels["PGM_Time"].Text = PELDETRO.UnixTimeHelper.UnixTimeToDateTimeString(m_ro.CharangeTime);

		Sprites["RarityIcon"].spriteName = playcard.Rarity.ToIconSpriteName();
		// The name is built in two steps, giving e.g. "Skill_history_Success" or
		// "Skill_history_Fail".
		Sprites["HistoryIcon"].spriteName = "Skill_history_";
		Sprites["HistoryIcon"].spriteName += m_ro.Result == AbilityExplosionResult.AbilityExplosionResultSuccess ? "Success" : "Fail";;

		// Already-accounted entries show GuidanceGO; all others show StoriesGO.
		if( m_ro.IsAccounting == AbilityExplosionAccountState.Already ){
			GuidanceGO.SetActive(true);
		} else {
			StoriesGO.SetActive(true);
		}
	}
}
