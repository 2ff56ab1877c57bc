/*
 * Builds the list of seven mission panels from the mission list, which comes from the cache or
 * from a server request. It marks the active mission and writes it, or any panel the user taps,
 * into the shared MissionData. StartCloseAnimation slides the panels out one after another, and
 * DidCloseListItem counts their completions so that the close callback runs and the view is
 * destroyed after the last one.
 */
using UnityEngine;
using System.Collections;
using PELDETRO.Net;

public class View_MissionSelect : MCView
{
	// Constants.
	private static int GAME_MAX = 7;         // ゲーム数.

	// Members.
	public UIList List;
	public GameObject GamePrefab;
	public GameObject OpenGamePrefab;
	public float CloseSpeed;

	private System.Action m_didTap;
	private int m_AnimCounter;
	private System.Action m_didClose;
	
	// 共通データ.
	private MissionData m_commonData;

	// OnDestroy
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/**
	 * 外部から呼び出されるメソッド.
	 */

	// 初期化.
	public void Init(MissionData data, System.Action didTap)
	{
		m_commonData = data;
		m_didTap = didTap;

		// 通信.
		RequestMissionList(InitDisp);
	}
	
	// 初期化.
	private void InitDisp(PELDETRO.Net.RocMissionList ro)
	{
		Transform root = transform;

		// ミッション一覧作成.
		for(int i=0; i<GAME_MAX; i++)
		{
			// The last of the GAME_MAX panels uses OpenGamePrefab; ro.MissionList must hold at
			// least GAME_MAX entries.
			GameObject prefab = (i != (GAME_MAX - 1)) ? GamePrefab : OpenGamePrefab;

			ListItem_MissionStage item = List.CreateItem(prefab).GetComponent<ListItem_MissionStage>();
			item.Init(ro.MissionList[i], DidSelectGameItem);
			item.SelectableButton.ButtonRoot = root;
		}

		List.Reposition(true);

		// 選択状態を表示.
		int activeIndex = ro.GetActiveIndex();
		List.Items[activeIndex].GetComponent<ListItem_MissionStage>().SetSelected();

		// The shared data starts at the active mission even before any tap.
		m_commonData.NowMissionData = ro.MissionList[activeIndex];
	}
	
	// ゲームパネルを押した時.
	private void DidSelectGameItem(PELDETRO.Net.RocMission selected)
	{
		if (m_didTap != null)
		{
			// The selection is stored only when a tap callback exists.
			m_commonData.NowMissionData = selected;
			m_didTap();
		}
	}

	// ミッションリストの通信要求.
	private void RequestMissionList(System.Action<PELDETRO.Net.RocMissionList> didEnd)
	{
		PELDETRO.Net.RocMissionList ro = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocMissionList] as PELDETRO.Net.RocMissionList;
		if(ro != null)
		{
			// A cached list calls didEnd synchronously, before Init returns.
			didEnd(ro);
			return;
		}
		
		// 通信要求の取得.
		PELDETRO.Net.ReqApiGetMissionList req = PELDETRO.Net.NetCommand.REQ_API_GET_MISSION_LIST.ToRequest() as PELDETRO.Net.ReqApiGetMissionList;
		req.ConnectToServer(obj =>
		{
			// A response that arrives after destruction, or a response with an error, is dropped,
			// and no list is built.
			if(IsDestroyed == false && !obj.IsError)
			{
				didEnd(obj.ResultObjects.Find(i=>i.Key == PELDETRO.Net.ServerClassCode.RocMissionList).Value as PELDETRO.Net.RocMissionList);
			}
		});
	}
	
	// 終了アニメーション
	public void StartCloseAnimation(System.Action didEnd)
	{
		m_didClose = didEnd;
		m_AnimCounter = GAME_MAX;

		for(int i=0; i<GAME_MAX; i++)
		{
			GameObject item = List.Items[i].gameObject;
			// For example, with CloseSpeed 0.5 the delays run 0, 0.1, and so on up to 0.6, so the
			// panels leave in a staggered wave.
			float delay = i * CloseSpeed * 0.2f;
			Hashtable args = iTween.Hash(
				"x", 	640,
				"islocal", true,
				"delay", delay,
				"time", CloseSpeed,
				"easetype", iTween.EaseType.linear,
				"oncompletetarget", gameObject,
				"oncomplete", "DidCloseListItem");
			iTween.MoveTo(item, args);
		}
	}

	// 一つのリストアイテムの終了アニメーションが完了.
	void DidCloseListItem()
	{
		// The counter starts at GAME_MAX, one for each tween, so only the last completion goes on
		// to close the view.
		m_AnimCounter--;
		if(m_AnimCounter != 0)
		{
			return;
		}

		// 終了.
		if(m_didClose != null)
		{
			m_didClose();
		}
		Destroy(gameObject);
	}
}
