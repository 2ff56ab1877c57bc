/*
 * Runs a horizontally scrolling banner carousel. Open adds it under an anchor unless one is
 * already there. Init builds one ListItem_Banner for each banner of the requested category that is
 * active at the current server time, and sorts them by view priority. Each frame, Update applies
 * drag movement, wraps the items around 640-unit slots, snaps to the nearest slot and advances one
 * slot every three seconds. Pressing a banner or a running tween resets that timer. Banner
 * downloads are stopped whenever any network command starts and when the carousel is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PELDETRO.Net;

public class Screen_Banner : MonoBehaviour
{
	public enum Category
	{
		Mypage = 0,
		Shop,
		Raid,
		GachaTop,
		Invite,
		OwnerVersus,
		MypageGacha,
		Burst,
		Ticker,
		Pennant,
		Workout,
	}

	public static Screen_Banner SharedInstance;
	private Transform m_base;
	private Camera m_camera;
	private Vector3 m_moveDelta;
	/// <summary>
	/// This is the auto-advance interval in seconds. m_time holds the Time.time at which the next
	/// advance is due.
	/// </summary>
	private float m_nextTime = 3f;
	private float m_time;
	/// <summary>
	/// The list is static and is rebuilt by each Init. Its order after sorting decides each item's
	/// slot.
	/// </summary>
	private static List<GameObject> itemList;

	public static void Open(Transform anchor, Category category, int height = 96)
	{
		var old = anchor.gameObject.GetComponentInChildren<Screen_Banner>();
		if( old != null ){
			return;
		}

		GameObject prefab = Resources.Load("_Mypage/_Banner/Screen_Banner") as GameObject;
		var go = MCUIManager.CreateChild(anchor.gameObject, prefab);
		go.AddComponent<Screen_Banner>().Init((int)category, height);
	}

	void Awake()
	{
		// Only the newest carousel stays in SharedInstance. Destroy here removes the previous
		// component.
		if(SharedInstance != null)
		{
			Destroy(SharedInstance);
		}
		SharedInstance = this;

		UICamera ui = UICamera.FindCameraForLayer( 0 );
		if( ui != null ){
			m_camera = ui.cachedCamera;
		}
		m_time = Time.time + m_nextTime;

		YTSNetManager.SharedInstance.WillConnectStartNetCommandEvent += WillConnectStartNetCommand;
	}

	void OnDestroy()
	{
		if(YTSNetManager.SharedInstance != null) {
			YTSNetManager.SharedInstance.WillConnectStartNetCommandEvent -= WillConnectStartNetCommand;
		}
		ListItem_Banner.Dispose();
	}

	void WillConnectStartNetCommand(NetRequest r)
	{
		ListItem_Banner.StopLoadAll();
	}

	void Init(int category, int height)
	{
		m_base = this.transform.Find( "grid" );
		// The list is created before the cache check, so with no banner data Update sees an empty
		// list and returns early.
		itemList = new List<GameObject>();
		GameObject itemPrefab = Resources.Load("_MyPage/_Banner/ListItem_MypageBannerContainer") as GameObject;

		var ads = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocGetAdBannerList] as RocGetAdBannerList;
		if(ads == null) {
			Debug.LogWarning("No AdBanner list");
			return;
		}
		RocAdBannerList[] arrItemInfo = ads.AdBannerList;
		foreach( var item in arrItemInfo ){
			// A StartTime or EndTime of 0 means no limit. Otherwise the banner is skipped before
			// it starts or after it ends.
			if( item.IsImpossible==1 ){
				continue;
			}

			// カテゴリ以外表示しない
			if ( item.Category != category ) {
				continue;
			}

			if(item.StartTime != 0)
			{
				if(item.StartTime > YTSNetManager.SharedInstance.ServerTime)
				{
					continue;
				}
			}
			if(item.EndTime != 0)
			{
				if(item.EndTime< YTSNetManager.SharedInstance.ServerTime)
				{
					continue;
				}
			}
			GameObject obj = MCUIManager.CreateChild( this.gameObject, itemPrefab );
			// Load delays are staggered by creation order, for example 0.1, 0.2 and 0.3 s for
			// three banners.
			obj.AddComponent<ListItem_Banner>().Init(this, item, height, 0.1f + 0.1f * itemList.Count);
			itemList.Add(obj);
		}
		// 表示順
		itemList.Sort((a, b) => a.GetComponent<ListItem_Banner>().ViewPriority - b.GetComponent<ListItem_Banner>().ViewPriority);
	}
	void Update () {
		if( itemList.Count <= 1 ){
			return;
		}

		//ドラッグ移動処理
		m_base.localPosition += m_moveDelta * 2;
		m_moveDelta = Vector3.zero;
		ReSetPosition();

		if (IsPress()) {
			MoveStop();
			m_time = Time.time + m_nextTime;
			return;
		}

		if (IsPlaying()) {
			m_time = Time.time + m_nextTime;
			return;
		}
		// C# remainder keeps the sign of x, so it is folded into -320..320. For x = -1000 the
		// remainder is -360, which becomes 280, and the tween goes to -1280, the nearest multiple
		// of 640.
		int over = (int)m_base.localPosition.x % 640;
		if (over < -320) {
			over += 640;
		} else if(over > 320) {
			over -= 640;
		}

		if (over != 0) {
			TweenPosition.Begin(m_base.gameObject, 0.1f, new Vector3(m_base.localPosition.x - over, m_base.localPosition.y, m_base.localPosition.z));
		}

		// The snap tween is started before this check, so it also runs while the timer has not yet
		// expired.
		if (m_time > Time.time) {
			return;
		}

		//バナーを次に送る
		m_time = Time.time + m_nextTime;
		TweenPosition.Begin(m_base.gameObject, 0.3f, new Vector3(m_base.localPosition.x - 640, m_base.localPosition.y, m_base.localPosition.z));
	}

	void ReSetPosition()
	{
		if(itemList == null)
		{
			return;
		}

		// With three items, max is 1920 and half is 960, which puts each item in the range
		// -960..960.
		int max = itemList.Count * 640;
		int half = max / 2;

		for(int cnt=0; cnt<itemList.Count; cnt++)
		{
			// For example, with base x = -1000, item 0 gets -1000, which wraps to 920. Item 1 gets
			// -360 and item 2 gets 280, so the items loop around.
			float moveP =(cnt  * 640 + m_base.localPosition.x)% max;

			if(moveP < -half)
			{
				moveP += max;
			}
			if(moveP > half)
			{
				moveP -= max;
			}
			itemList[cnt].transform.localPosition = new Vector3(moveP, 0, 0);
		}
	}

	bool IsPlaying() {
		var t = m_base.gameObject.GetComponent<TweenPosition>();
		if( t == null ) {
		} else if( t.enabled ) {
			return true;
		}
		return false;
	}

	void MoveStop()
	{
		var tp = m_base.gameObject.GetComponent<TweenPosition>();
		if( tp != null ) {
			tp.enabled = false;
		}
	}

	public void MovePanel(Vector2 delta)
	{
		if(m_camera == null) {
			return;
		}
		Vector3 v = m_camera.ScreenToViewportPoint(new Vector3(delta.x, delta.y, 0)) - m_camera.ScreenToViewportPoint(new Vector3(0,0,0));
		// The screen-space drag is converted to a viewport fraction and scaled to 640 units. It is
		// stored for the next Update.
		m_moveDelta = new Vector3(640 * v.x, 0, 0);
	}

	private bool IsPress()
	{
		// The carousel counts as pressed while any child banner is held.
		var items = this.gameObject.GetComponentsInChildren<ListItem_Banner>();
		foreach(var item in items) {
			if(item.isPress) {
				return true;
			}
		}
		return false;
	}
}
