/*
 * Shows a collapsible skill-filter bar above a list, with labels for the current category, ability
 * and sort order taken from the filter held in local data. Tapping the selector opens the category
 * and ability dialog, and tapping sort opens a string picker. After a confirmed change,
 * DidChangeEvent is raised so the owner can re-apply the filter. Opening and closing scale the
 * selector panel vertically and shift the target list's clip region by the panel's height. Static
 * fields carry over between instances, which lets the filter be reset on the first open and
 * whenever the view switches between pitcher and fielder.
 */
using UnityEngine;
using System;
using System.Linq;
using PELDETRO.Net;
using PELDETRO;

public class View_SkillFilter : MCView
{
	/// Parts
	public UIPanel SelectorPanel;
	/// 内容決定用変数
	public float AnimTime = 0.5f ;
	
	/// 内容保管変数
	public PELDETRO.SkillFilter Filter { get ; private set ; }
	public bool IsOpened { get ; private set ; }

	/// ヘルパー変数
	static bool IsFirstOpen = true ;
	/// <summary>
	/// Written in OnDestroy, so the next Init can compare it with its own pitcher flag.
	/// </summary>
	static bool LastIsTypePitcher ; // 投手タイプが切り替わったことを通知するための変数
	
	bool m_isTypePitcher ;
	UIList m_targetList ;
	float m_selectorPanelHeight ;

	public event Action DidChangeEvent ;
	
	public static GameObject Prefab {
		get { return Resources.Load("_SkillMix/_Filter/View_SkillFilter") as GameObject ;}
	}
	
	/// <summary>
	/// Records this instance's type for the check in the next instance's Init.
	/// </summary>
	protected override void OnDestroy ()
	{
		LastIsTypePitcher = m_isTypePitcher ;
		
		base.OnDestroy();
	}
	
	void Update()
	{
		// Every widget under the selector panel is marked changed on every frame, so they redraw
		// while the panel's scale animates.
		foreach (UIWidget widget in SelectorPanel.GetComponentsInChildren<UIWidget>()) {
			widget.MarkAsChanged() ;
		}
	}
	
	/// 初期化
	public void Init(bool isTypePitcher, UIList targetList)
	{
		m_isTypePitcher = isTypePitcher ;
		m_targetList = targetList ;
		InitInternalButton() ;
		InitInternalLabel() ;
		InitInternalSprite() ;
		
		// 初期化状態
		IsOpened = false ;
		SetSelectorState(IsOpened) ;
		
		// This is the same filter object that local data holds, so edits made here and in the
		// dialogs are saved when SkillFilter.Apply writes local data.
		Filter = YTSApp.SharedInstance.LocalData.Filter.SkillFilter ;
		// 初回起動時は前回の値を無視して初期化する
		if (IsFirstOpen || LastIsTypePitcher != m_isTypePitcher) {
			Filter.CategorySelecter = PELDETRO.SkillFilter.CategorySelectType.All ;
			Filter.AbilitySelecter = PELDETRO.SkillFilter.AbilitySelectType.All ;
			IsFirstOpen = false ;
		} 
		Labels["PGM_Category"].text = Filter.CategorySelecter.ToLocalizeString();
		Labels["PGM_Ability"].text = Filter.AbilitySelecter.ToLocalizeString();
		Labels["PGM_Sort"].text = Filter.SortFilter.ToLocalizeString();
		
		// 初期化状態
		m_selectorPanelHeight = Sprites["SelecterPanelBG"].transform.localScale.y ;
	}
	
	/// 引き出しダイアログを開ける
	public void DidTapOpenClose()
	{
		// Always animated, and the button stays disabled until OnCompleteOpenClose runs.
		SetSelectorState(!IsOpened, true) ;
	}
	
	/// 開いたか閉じたかの通達を受け取る
	void OpenEnd()
	{
		IsOpened = true ;
	}

	/// ダイアログを開く
	void SetSelectorState(bool bOpen, bool bAnim = false)
	{
		// 開けるか閉じるかのボタンを変化
		Buttons["OpenButton"].transform.localEulerAngles = (bOpen) ? new Vector3(0f, 0f, 90f) : Vector3.zero ;
		// The button is disabled during any change. It is re-enabled at once when there is no
		// animation, or by OnCompleteOpenClose when the tween ends.
		Buttons["OpenButton"].SetEnable(false) ;
		
		// Only the Y scale moves, between 0 (collapsed) and 1 (open).
		Vector3 fromScale = (bOpen) ? new Vector3(1f, 0f, 1f) : Vector3.one ;
		Vector3 toScale = (bOpen) ? Vector3.one : new Vector3(1f, 0f, 1f) ;
		// 中身が外に出ないように手動でClipするかdrawcall減るので、scaleで移動してるよー
		if (bAnim) {
			SelectorPanel.transform.localScale = fromScale ;
			// iTween calls OnCompleteOpenClose on this object with bOpen as its argument. In the
			// animated case, IsOpened changes only at that point.
			var hash = iTween.Hash("scale", toScale,"time", AnimTime, "oncomplete", "OnCompleteOpenClose", "oncompletetarget", this.gameObject, "oncompleteparams", bOpen);
			iTween.ScaleTo(SelectorPanel.gameObject, hash);
		}
		else{
			IsOpened = bOpen ;
			SelectorPanel.transform.localScale = toScale;
			Buttons["OpenButton"].SetEnable(true) ;
		}
		// The panel's enabled state changes at once, so when closing, the panel is disabled at the
		// start of the shrink tween rather than at its end.
		SelectorPanel.enabled = bOpen ;

		if (m_targetList != null) { UpdateDispListpanel(bOpen) ; }
	}
	
	void OnCompleteOpenClose(bool bOpened)
	{
		IsOpened = bOpened ;
		Buttons["OpenButton"].SetEnable(true) ;
	}
	
	/// <summary>
	/// With a panel height of 100, opening moves the clip centre down 50 and shrinks its height by
	/// 100, and closing reverses both. When Init calls this, m_selectorPanelHeight is still 0, so
	/// the clip is left untouched.
	/// </summary>
	void UpdateDispListpanel(bool bOpen)
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(m_targetList.gameObject) ;
		// FilterPanelが邪魔にならないようにClipRangeを調整しています。
		float positionOffset = bOpen ? -m_selectorPanelHeight/2f : m_selectorPanelHeight/2f ;
		float heightOffset = bOpen ? -m_selectorPanelHeight : m_selectorPanelHeight ;
		Vector4 tmpClip = panel.clipRange ;
		Vector4 newClip = new Vector4(tmpClip.x, tmpClip.y + positionOffset, tmpClip.z, tmpClip.w + heightOffset);
		panel.clipRange = newClip ; 
		m_targetList.Reposition(true) ; // regenratePanelClip:true 
	}
	
	/// フィルターダイアログを開く
	void DidTapSelecter()
	{
		// Prefabを動的生成
		GameObject dialog = Instantiate(Resources.Load("_SkillMix/_Filter/Dialog_SkillSelector")) as GameObject ;
		// The callback updates the two labels and raises DidChangeEvent. Closing the dialog
		// without deciding never runs it.
		dialog.GetComponent<Dialog_SkillSelector>().Init(m_isTypePitcher, Filter, () => {
			Labels["PGM_Category"].text = Filter.CategorySelecter.ToLocalizeString();
			Labels["PGM_Ability"].text = Filter.AbilitySelecter.ToLocalizeString();
			// 設定を変えたときにリストに反映させるために書き込み
			if (DidChangeEvent != null) { DidChangeEvent() ;}
		}) ;
	}
	
	/// ソートダイアログを開く
	void DidTapSort()
	{
		// 使うソートフィルター要素一覧の取得
		SkillFilter.SortFilterType[] typeList = (SkillFilter.SortFilterType[])Enum.GetValues (typeof (SkillFilter.SortFilterType));
		// それぞれの多言語変換を行う
		string[] convertedTypeList = Array.ConvertAll<SkillFilter.SortFilterType, string>(typeList, i=>i.ToLocalizeString()) ;
		// 初期位置を変える
		int defaultIndex = Array.FindIndex(typeList, i=> i == Filter.SortFilter) ;
		// FindIndex returns -1 when the current sort is not found, and clamping turns that into
		// the first entry.
		defaultIndex = Math.Max (0, defaultIndex) ;
		// Dialogを立てる
		View_DialogStringSelector.Open(convertedTypeList, Localization.instance["SKILL_FILTER_TITLE"],
			(index)=>{
			// A negative index leaves the sort setting and its label unchanged.
			if (index < 0) { return ;}
			Filter.SortFilter = typeList[index] ;
			Labels["PGM_Sort"].text = Filter.SortFilter.ToLocalizeString();
			// 設定を変えたときにリストに反映させるために書き込み
			if (DidChangeEvent != null) { DidChangeEvent()  ;}
		}, defaultIndex) ;
	}
}
