/*
 * Lets the user pick a skill category and an ability from two centred scroll lists, writing each
 * choice straight into a shared SkillFilter. Init must run before Start builds the lists, because
 * Start reads the filter and the pitcher flag that Init stores. Start fills the category list for
 * either pitchers or fielders, then builds the ability list for the current category. From then
 * on, Update watches the category list: once its scroll settles on a different item, it rewrites
 * the category and rebuilds the ability list. Deciding copies the centred ability and runs the
 * callback, while closing restores the values captured in Init; both paths destroy the dialog.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using PELDETRO.Net;
using PELDETRO;

public class Dialog_SkillSelector : MCView
{
	public UIList CategoryList ;
	public UICenterOnChildEx CategoryListCenter ;
	public UIDraggablePanel CategoryListPanel ;
	public UIList AbilityList ;
	public UICenterOnChildEx AbilityListCenter ;
	
	/// <summary>
	/// Static, so it is shared by every dialog and loaded only on the first Start.
	/// </summary>
	static GameObject ListItemPrefab = null ;
	
	PELDETRO.SkillFilter m_filter = null ;
	/// <summary>
	/// The initial category and ability are captured in Init so DidTapClose can undo the changes
	/// that Update and DidChangeCategoryType write to the filter while the user browses.
	/// </summary>
	PELDETRO.SkillFilter.CategorySelectType m_initCategory ;
	PELDETRO.SkillFilter.AbilitySelectType m_initAbility ;
	bool m_isTypePitcher ;
	Action m_didChangeEnd ;

	// 分類選択用の順序
	static PELDETRO.SkillFilter.CategorySelectType[] PitcherCategoryTypeList = new[]
	{
		PELDETRO.SkillFilter.CategorySelectType.All ,
		PELDETRO.SkillFilter.CategorySelectType.Common ,
		PELDETRO.SkillFilter.CategorySelectType.Pitcher ,
	};
	/// <summary>
	/// This is the fielder version of the order above. A pitcher never sees the Fielder category
	/// and a fielder never sees the Pitcher category.
	/// </summary>
	static PELDETRO.SkillFilter.CategorySelectType[] FielderCategoryTypeList = new[]
	{
		PELDETRO.SkillFilter.CategorySelectType.All ,
		PELDETRO.SkillFilter.CategorySelectType.Common ,
		PELDETRO.SkillFilter.CategorySelectType.Fielder ,
	};

	// 種類選択用の順序(All用)
	static PELDETRO.SkillFilter.AbilitySelectType[] DefaultAbilityTypeList = new[]
	{
		PELDETRO.SkillFilter.AbilitySelectType.All,
	};
	static PELDETRO.SkillFilter.AbilitySelectType[] PitcherAbilityTypeList = new[]
	{
		PELDETRO.SkillFilter.AbilitySelectType.PitcherStamina,
		PELDETRO.SkillFilter.AbilitySelectType.PitcherSpeed,
		PELDETRO.SkillFilter.AbilitySelectType.PitcherPower,
		PELDETRO.SkillFilter.AbilitySelectType.PitcherBall_Max,
		PELDETRO.SkillFilter.AbilitySelectType.PitcherControl,
	};
	static PELDETRO.SkillFilter.AbilitySelectType[] FielderAbilityTypeList = new[]
	{
		PELDETRO.SkillFilter.AbilitySelectType.FielderBatSkill,
		PELDETRO.SkillFilter.AbilitySelectType.FielderBatPower,
		PELDETRO.SkillFilter.AbilitySelectType.FielderRun,
		PELDETRO.SkillFilter.AbilitySelectType.FielderThrow,
		PELDETRO.SkillFilter.AbilitySelectType.FielderDefence,
	};
	
	/// <summary>
	/// Mental and Combination are the only choices under the Common category. Under the All
	/// category they come after the five abilities for the player's type.
	/// </summary>
	static PELDETRO.SkillFilter.AbilitySelectType[] CommonAbilitytypeList = new[]
	{
		PELDETRO.SkillFilter.AbilitySelectType.Mental,
		PELDETRO.SkillFilter.AbilitySelectType.Combination,
	};

	/// <summary>
	/// The callback is cleared so the destroyed dialog no longer holds the caller's closure.
	/// </summary>
	protected override void OnDestroy ()
	{
		m_didChangeEnd = null ;
		base.OnDestroy () ;
	}

	
	/// <summary>
	/// m_oldType starts as the current category, so Update does not treat the first settled
	/// centring as a change and reset the ability.
	/// </summary>
	public void Init(bool isTypePitcher, PELDETRO.SkillFilter filter, Action didChangeEnd)
	{
		m_isTypePitcher = isTypePitcher ;
		m_filter = filter ;
		m_didChangeEnd = didChangeEnd ;
		m_oldType = m_filter.CategorySelecter ;
		m_initCategory = m_filter.CategorySelecter ;
		m_initAbility = m_filter.AbilitySelecter ;
	}
	
	IEnumerator Start()
	{
		// After the one-time load, yielding a frame lets Init (called right after instantiation)
		// finish before the lists are built from its data.
		if (ListItemPrefab == null){
			ListItemPrefab = Resources.Load("_Common/_Card/_Filter/ListItem_CardSelector") as GameObject ;
		}
		yield return null ;
		
		View_ListItem_CardFilter centerItem = null ;
		PELDETRO.SkillFilter.CategorySelectType[] categoryList = 
			(m_isTypePitcher) ? PitcherCategoryTypeList : FielderCategoryTypeList ;
		foreach (var i in categoryList) {
			View_ListItem_CardFilter item = CategoryList.CreateItem(ListItemPrefab).GetComponent<View_ListItem_CardFilter>();
			item.Type = i ;
			item.ItemName.text = i.ToLocalizeString() ;
			item.DidTapDelegate = DidTapCategoryItem ;
			// Only an entry equal to the filter's current category is centred. If that category is
			// not in this list, for example Fielder on the pitcher side, nothing is centred here.
			if (i == m_filter.CategorySelecter){
				centerItem = item ;
			}
		}
		CategoryList.Reposition(true) ;
		if (centerItem != null){
			CategoryListCenter.centeredObject = centerItem.gameObject;
		}
		// A second frame passes after the reposition before the ability list is built, and the
		// filter's current ability is passed in so it stays selected.
		yield return null ;
		
		DidChangeCategoryType(m_filter.CategorySelecter, m_filter.AbilitySelecter) ;
	}

	SpringPanel m_springPanel ;
	PELDETRO.SkillFilter.CategorySelectType m_oldType ;
	void Update()
	{
		// The SpringPanel is looked up on every frame until it is found on the category panel.
		if (m_springPanel == null) {
			m_springPanel = CategoryListPanel.GetComponent<SpringPanel>();
		}
		// A disabled spring means the centring motion has stopped, so the centred item is the
		// user's settled category.
		if (m_springPanel != null && !m_springPanel.enabled) {
			PELDETRO.SkillFilter.CategorySelectType tmpNewType = (PELDETRO.SkillFilter.CategorySelectType)(int)CategoryListCenter.centeredObject.GetComponent<View_ListItem_CardFilter>().Type ;
			if (tmpNewType != m_oldType){
				m_filter.CategorySelecter = tmpNewType ;
				// The default ability is left out here, so it is 0 (All). Any category change
				// therefore resets the ability choice to All.
				DidChangeCategoryType(tmpNewType) ;
				m_oldType = tmpNewType ;
			}
		}
	}
	
	/// <summary>
	/// The list always starts with All and then gains the abilities for the category. For a pitcher
	/// in the All category it holds All, the five pitcher abilities, then Mental and Combination,
	/// eight entries in all. Categories not in the switch leave only All.
	/// </summary>
	void DidChangeCategoryType(PELDETRO.SkillFilter.CategorySelectType newType, PELDETRO.SkillFilter.AbilitySelectType defaultAbilityType = 0)
	{
		AbilityList.ClearItems(true) ;
		
		// 種類選択の順序を切り替え
		List<PELDETRO.SkillFilter.AbilitySelectType> selectableAbilities = new List<PELDETRO.SkillFilter.AbilitySelectType>(DefaultAbilityTypeList);
		switch (newType)
		{
		case PELDETRO.SkillFilter.CategorySelectType.All:
			var list = (m_isTypePitcher) ? PitcherAbilityTypeList : FielderAbilityTypeList ;
			selectableAbilities.AddRange(list);
			selectableAbilities.AddRange(CommonAbilitytypeList);
			break ;
		case PELDETRO.SkillFilter.CategorySelectType.Fielder: 
			selectableAbilities.AddRange(FielderAbilityTypeList);
			break ;
		case PELDETRO.SkillFilter.CategorySelectType.Pitcher: 
			selectableAbilities.AddRange(PitcherAbilityTypeList);
			break ;
		case PELDETRO.SkillFilter.CategorySelectType.Common: 
			selectableAbilities.AddRange(CommonAbilitytypeList);
			break ;
		}

		View_ListItem_CardFilter centerItem = null ;
		// 並べ娘リストを作り直す
		foreach(var i in selectableAbilities)
		{
			var item = AbilityList.CreateItem(ListItemPrefab).GetComponent<View_ListItem_CardFilter>() ;
			item.Type = i ;
			item.ItemName.text = i.ToLocalizeString() ;
			item.DidTapDelegate = DidTapAbilityItem ;
			// The filter's ability is overwritten only when the default is among the listed
			// entries. Otherwise the previous ability stays in the filter and no ability entry is
			// centred.
			if (i == defaultAbilityType){
				centerItem = item ;
				m_filter.AbilitySelecter = i ;
			}
		}
		
		AbilityList.Reposition(true) ;
		if (centerItem != null) {
			AbilityListCenter.centeredObject = centerItem.gameObject;
		}
	}

	
	void DidTapCategoryItem(GameObject item)
	{
		CategoryListCenter.centeredObject = item;
	}
	
	void DidTapAbilityItem(GameObject item)
	{
		AbilityListCenter.centeredObject = item;
	}
	
	/// <summary>
	/// With no callback set, the tap does nothing and the dialog stays open. The category was
	/// already written by Update, so only the centred ability is copied here. The callback runs
	/// before the dialog is destroyed.
	/// </summary>
	void DidTapDecide()
	{
		if (m_didChangeEnd == null){return;}
		if (AbilityListCenter.centeredObject != null) {
			m_filter.AbilitySelecter = (PELDETRO.SkillFilter.AbilitySelectType)(int)AbilityListCenter.centeredObject.GetComponent<View_ListItem_CardFilter>().Type ;
		}
		m_didChangeEnd() ;
		GameObject.Destroy(gameObject) ;
	}
	/// <summary>
	/// Closing puts back both values captured in Init, undoing any live edits, and never runs the
	/// change callback.
	/// </summary>
	void DidTapClose()
	{
		if (m_filter != null){
			m_filter.CategorySelecter = m_initCategory ;
			m_filter.AbilitySelecter = m_initAbility ;
		}
		GameObject.Destroy(gameObject) ;
	}
	
}
