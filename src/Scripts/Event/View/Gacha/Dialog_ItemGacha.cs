/*
 * Runs an item slot reel. Create instantiates the prefab and passes in the gacha data. Start waits
 * for that data, builds the reel rows and waits for the intro animation. It then ticks UpdatePanel
 * every 0.033 s to scroll the list and wraps rows from one end to the other so the reel looks
 * endless. A stop tap, or the 10-second limit, computes the distance that lands the won item on
 * the centre row, and the reel decelerates over exactly that distance. An elastic tween settles
 * the reel, the win effect and sound play, and the dialog closes either automatically or on a back
 * tap.
 */
using System.Collections;
using PELDETRO;
using System;
using UnityEngine;

public class Dialog_ItemGacha : MCView{
	public UIList List;
	/// <summary>
	/// Together with Acceleration, sets the per-tick scroll step v0*t + a/2*t², where t is seconds
	/// since the first tick; MaxVelocity clamps the step.
	/// </summary>
	public float InitialVelocity;
	public float MaxVelocity;
	public float MinVelocity;
	public float Acceleration;
	public GameObject GetEffectAnchor;
	public GameObject FireEffectAnchor;
	public GameObject GetEffectPrefab;
	public GameObject FireEffectPrefab;
	public GameObject ListItemPointPrefab;
	public GameObject ListItemItemPrefab;
	
	enum Steps
	{
		Awake,
		Started,
		WillStop,
		DidStop,
		WillClose,
	}
	/// <summary>
	/// Progresses Awake → Started → WillStop → DidStop → WillClose; the handlers check it to ignore
	/// input that arrives out of order.
	/// </summary>
	private Steps m_nowStep = Steps.Awake;
	
	private float m_timer = 0;
	/// <summary>
	/// Scroll still owed after a stop request; each WillStop tick subtracts its step.
	/// </summary>
	private float m_remainingStopDistance = 0.0f;
	/// <summary>
	/// Zero means not started yet; GetTimerTime sets it on its first call.
	/// </summary>
	private float m_startTime = 0;

	private ItemGachaData m_data = null;
	private Action m_didClose;
	/// <summary>
	/// Taken from the first row and assumed equal for every row.
	/// </summary>
	private float m_lineHeight = 0.0f;

	private bool m_bCloseAuto = false;
	private bool m_bShake = false;
	/// <summary>
	/// Row fraction added to the stop distance and taken back by the settling tween; its sign
	/// decides whether the reel overshoots or stops short.
	/// </summary>
	private float m_shakePow = 0.0f;

	public static Dialog_ItemGacha Create(ItemGachaData data,bool bCloseAuto, Action didClose)
	{
		var prefab = Resources.Load("_Common/_ItemGacha/Dialog_ItemGacha", typeof(GameObject)) as GameObject;
		var view = (Instantiate(prefab) as GameObject).GetComponent<Dialog_ItemGacha>();
		view.Init(data,bCloseAuto, didClose);
		return view;
	}

	private void Init(ItemGachaData data,bool bCloseAuto, Action didClose)
	{
		m_data = data;
		m_bCloseAuto = bCloseAuto;
		m_didClose = didClose;
		InitInternalSprite();
		InitInternalButton();
	}

	private void InitDisp()
	{
		// The sprite names used in this method are all expected to exist in the prefab.
		bool isLogin = m_data.Category == ItemGachaData.GachaCategory.LoginBonus;
		Sprites["Title1"].spriteName = isLogin ? "LoginGacha_Title_Item" : "ItemGacha_Title_Bonus";
		Sprites["Title3"].enabled = m_data.IsSpecial;
		
		// create items
		List.ClearItems(true);
		foreach (var item in m_data.PrizeItemList) {
			bool isPoint = (item.Category == ItemCategory.Point || (item.UseType == ItemUseType.GainMedal));
			var prefab = isPoint ? ListItemPointPrefab : ListItemItemPrefab;
			var info = List.CreateItem(prefab).GetComponent<View_ListItem_ItemGacha>();
			info.Init(item, m_data.IsSpecial);
		}
		List.Reposition(true);
		// At least one prize is needed here. ShiftUpListItem then moves the last row above the
		// first, so a row is visible above the centre from the start.
		m_lineHeight = List.Items[0].LocalCellHeight;
		ShiftUpListItem();
		UIButtonExtension.SetEnable(Buttons["StopButton"], false);
		Sprites["TapIcon"].enabled = false;
	}

	protected override void OnDestroy(){
		base.OnDestroy();
	}
	
	void Awake(){
		m_nowStep = Steps.Awake;
	}
	
	IEnumerator Start(){
		while (m_data == null) yield return null;
		yield return null;
		InitDisp();
		while(animation.isPlaying) yield return null;
		m_nowStep = Steps.Started;
		// InvokeRepeating ticks at a fixed rate, independent of the frame rate.
		InvokeRepeating("UpdatePanel", 0.01f, 0.033f);
	}
	
	void UpdatePanel(){
		if (m_nowStep != Steps.Started && m_nowStep != Steps.WillStop) return;
		MovePanel();
		// Auto-stops once 10 real seconds have passed. m_timer is updated after MovePanel, so the
		// first tick moves with t = 0.
		if (m_nowStep == Steps.Started && m_timer >= 10) {
			DidTapStop();
		}
		m_timer = GetTimerTime();
	}

	void DidTapStop()
	{
		if (m_nowStep != Steps.Started) return;
		
		m_nowStep = Steps.WillStop;
		// Lowers the step cap at once so the reel visibly slows. MovePanel then reduces it by a
		// further 5% each tick.
		MaxVelocity *= 0.8f;
		m_remainingStopDistance = CalcStopDistance(m_data.GainItem.Index);
		UIButtonExtension.SetEnable(Buttons["StopButton"], false);
	}

	void DidTapBack(){
		if (m_bCloseAuto) return;
		if (m_nowStep != Steps.WillClose) return;
		
		DidClose();
	}

	// 等加速度直線運動（1次元）
	private void MovePanel()
	{
		// The value is applied as a per-tick offset rather than a position, so the step grows with
		// time until the clamp holds it at ±MaxVelocity.
		float y = InitialVelocity * m_timer + Acceleration / 2 * m_timer * m_timer;
		y = Mathf.Clamp(y, -MaxVelocity, MaxVelocity);
		if (m_nowStep == Steps.WillStop)
		{
			MaxVelocity *= 0.95f;
			if (MaxVelocity <= MinVelocity)
			{
				MaxVelocity = MinVelocity;
			}
			// Cuts the last step to what remains, so the total travel equals the computed stop
			// distance exactly.
			if (m_remainingStopDistance <= Mathf.Abs(y))
			{
				y = y >= 0 ? m_remainingStopDistance : -m_remainingStopDistance;
			}
			m_remainingStopDistance -= Mathf.Abs(y);
		}else if(m_timer>1){
			UIButtonExtension.SetEnable(Buttons["StopButton"], true);
		}
		var localPos = List.transform.localPosition;
		// A positive step moves the list down, so rows travel towards the lower end.
		localPos.y -= y;
		List.transform.localPosition = localPos;
		CheckNeedPanelShift();

		if (m_nowStep == Steps.WillStop && m_remainingStopDistance <= 0)
		{
			// Stops UpdatePanel; the tween takes over from here.
			CancelInvoke();
			// Undoes the m_shakePow offset added in CalcStopDistance, so the tween settles the won
			// row on the centre line. The 0.5 s delay is used only in the shake cases.
			float toY = List.transform.localPosition.y + m_shakePow * m_lineHeight;
			if (m_bShake)
			{
				ShakePanel(toY, 0.5f);
			} else
			{
				ShakePanel(toY, 0);
			}
		}
	}

	// ListItemの差し替えをする必要があるか
	private void CheckNeedPanelShift()
	{
		// 上端用
		var topIndex = List.Items.FindIndex((UIListItem obj) =>
		                                    {
			float itemY = List.transform.localPosition.y + obj.transform.localPosition.y;
			float half = m_lineHeight / 2;
			return itemY < -half;
		});
		// FindIndex finds the first row below the centre band. If that row has index 0 or 1, at
		// most one row remains above the centre, so a row is wrapped to the top.
		if (topIndex != -1 && topIndex - 1 <= 0)
		{
			ShiftUpListItem();
		}
		// 下端用
		var bottomIndex = List.Items.FindLastIndex((UIListItem obj) =>
		                                           {
			float itemY = List.transform.localPosition.y + obj.transform.localPosition.y;
			float half = m_lineHeight / 2;
			return itemY > half;
		});
		// The mirror case: if the last row above the centre band is at index Count-2 or later, a
		// row is wrapped to the bottom.
		if (bottomIndex != -1 && bottomIndex + 1 >= List.Items.Count-1)
		{
			ShiftDownListItem();
		}
	}

	/// <summary>
	/// Items must stay ordered top to bottom. The row moves to one cell above the current top and
	/// to index 0, which keeps that order for the next check.
	/// </summary>
	private void ShiftUpListItem()
	{
		UIListItem shiftItem = List.Items[List.Items.Count - 1];
		Vector3 topPos = List.Items[0].transform.localPosition;
		Vector3 shiftPos = shiftItem.transform.localPosition;
		shiftPos.y = topPos.y + shiftItem.LocalCellHeight;
		shiftItem.transform.localPosition = shiftPos;
		List.Items.Remove(shiftItem);
		List.Items.Insert(0, shiftItem);
	}

	private void ShiftDownListItem()
	{
		UIListItem shiftItem = List.Items[0];
		Vector3 bottomPos = List.Items[List.Items.Count - 1].transform.localPosition;
		Vector3 shiftPos = shiftItem.transform.localPosition;
		shiftPos.y = bottomPos.y - shiftItem.LocalCellHeight;
		shiftItem.transform.localPosition = shiftPos;
		List.Items.Remove(shiftItem);
		List.Items.Add(shiftItem);
	}

	// パネルを振動させる
	private void ShakePanel(float toY, float delay=0.5f)
	{
		var h = iTween.Hash("y", toY,
		                    "islocal", true,
		                    "delay", delay,
		                    "time", 0.5f,
		                    "easetype", iTween.EaseType.easeOutElastic,
		                    "onupdatetarget", gameObject,
		                    "onUpdate", "OnUpdatePanelShake",
		                    "oncompletetarget", gameObject,
		                    "oncomplete", "OnCompletePanelShake"
		                    );
		iTween.MoveTo(List.gameObject, h);
	}

	/// <summary>
	/// Keeps wrapping rows while the elastic tween bounces the list.
	/// </summary>
	private void OnUpdatePanelShake()
	{
		CheckNeedPanelShift();
	}

	private void OnCompletePanelShake()
	{
		m_nowStep = Steps.DidStop;
		StartCoroutine(DidStopMovePanel());
	}

	private float CalcStopDistance(int itemIndex)
	{
		// 獲得対象アイテムのListItemの番号
		int gainIndex = List.Items.FindIndex((UIListItem i) => {
			return i.GetComponent<View_ListItem_ItemGacha>().Item.Index == itemIndex;
		});

		// 中央にある「アイテムのList中央座標に最も近い座標」を「任意の四捨五入した行」の中心座標とみなし、行番号（＝List番号）取得
		int nowIndex = List.Items.FindIndex((UIListItem i) => {
			float itemY = List.transform.localPosition.y + i.transform.localPosition.y;
			float half = m_lineHeight/2;
			return (itemY <= half && itemY > -half);
		});
		
		int gainToNow = 0;
		int itemCountD = List.Items.Count;
		// If the won row is already centred, the reel runs one full lap instead of zero rows.
		if(nowIndex == gainIndex){
			gainToNow = itemCountD;
		}else if(nowIndex > gainIndex){
			gainToNow = nowIndex - gainIndex;
		}else{
			// The won row sits below the centre, so the count wraps. For example, with 6 rows,
			// now=1 and gain=4: 1 + (6-4) = 3 rows.
			gainToNow = (nowIndex) + (itemCountD - gainIndex);
		}
		// 今のズレ分
		float offsetY = List.transform.localPosition.y + List.Items[nowIndex].transform.localPosition.y;
		
		// ズレ量計算
		float stopY = Mathf.Abs((gainToNow * m_lineHeight) + offsetY);

		// ４行未満の場合は周回させる
		while (stopY < m_lineHeight * 4){
			stopY += itemCountD * m_lineHeight;
		}

		// 20% of stops overshoot by half a row and 20% stop half a row short, both with the
		// delayed tween. The other 60% stop 0.3 row short and settle at once.
		int rnd = UnityEngine.Random.Range(0,100);
		if (rnd < 20)
		{
			m_bShake = true;
			m_shakePow = 0.5f;
		} else if (rnd < 40){
			m_bShake = true;
			m_shakePow = -0.5f;
		}else{
			m_bShake = false;
			m_shakePow = -0.3f;
		}
		stopY += m_lineHeight * m_shakePow;
		return stopY;
	}

	IEnumerator DidStopMovePanel()
	{
		yield return new WaitForSeconds(0.5f);
		var getView = MCUIManager.CreateChild(GetEffectAnchor, GetEffectPrefab).GetComponent<View_ItemGacha_GetEffect>();
		getView.Init(m_data.GainItem);
		// Topic items also get the fire effect and a separate sound.
		if (m_data.IsGainTopicItem)
		{
			MCUIManager.CreateChild(FireEffectAnchor, FireEffectPrefab);
			YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_RouletteGet, false);
		} else
		{
			YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_Success, false);
		}
		yield return new WaitForSeconds(2.0f);
		Sprites["TapIcon"].enabled = true;
		m_nowStep = Steps.WillClose;
		// With auto close the dialog closes as soon as it reaches WillClose; otherwise DidTapBack
		// closes it from that step.
		if (m_bCloseAuto)
		{
			DidClose();
		}
	}

	private void DidClose()
	{
		if (m_didClose != null)
		{
			m_didClose();
		}
		// The callback runs before Destroy.
		Destroy(gameObject);
	}	

	private float GetTimerTime()
	{
		// Uses realtimeSinceStartup, so the timer ignores Time.timeScale.
		if (m_startTime == 0)
		{
			m_startTime = Time.realtimeSinceStartup;
		}
		return Time.realtimeSinceStartup - m_startTime;
	}
}
