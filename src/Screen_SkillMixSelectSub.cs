/*
 * Lists the candidate source cards for the target skill in a skill grant or skill up, sorted by
 * that skill's level and split into pages. Init only stores the shared data; the Start coroutine
 * waits for it, then builds the base card view, fetches and sorts the candidates, creates the page
 * control at the remembered page and fills that page. Each page change rebuilds the card items.
 * Tapping a card saves the page and moves to Confirm.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;


public class Screen_SkillMixSelectSub : MCView
{
	public GameObject BaseCardAnchor;
	public UIList List;


	private SkillMixData m_commonData;
	private OwnPlayerCard[] m_cardList;
	private View_ListItem_PageSkip m_pageSkip;


	protected override void OnDestroy()
	{
		// The page control comes from View_ListItem_PageSkip.Create rather than from the list, so
		// it is unhooked and destroyed here explicitly.
		if(m_pageSkip != null) {
			m_pageSkip.DidChangeEvent -= DidChangePage;
			UnityEngine.GameObject.Destroy(m_pageSkip.gameObject);
		}
		base.OnDestroy();
	}



	private IEnumerator Start()
	{
		// Start can run before the controller calls Init, so nothing below runs until the shared
		// data is set.
		while(m_commonData == null) {
			yield return null;
		}

		OwnPlayerCard baseCard = m_commonData.BaseCard;

		View_ListItem_PlayerSkill baseItem = MCUIManager.CreateChild(BaseCardAnchor, View_ListItem_PlayerSkill.Prefab).GetComponent<View_ListItem_PlayerSkill>();
		baseItem.Init(baseCard);
		baseItem.HilightSkillByIndex(m_commonData.TargetSkillIndex);
		baseItem.SetEnableCardSeason();

		int sid	= m_commonData.TargetSkillId;

		// 切り替えられる選手のリストを取得する
		if(m_commonData.NowMode == SkillMixData.Mode.SkillGrant) {
			m_cardList = SkillMixHelper.GetSkillGrantSubCardList(baseCard, sid);
		}
		else {
			m_cardList = SkillMixHelper.GetSkillUpSubCardList(baseCard, sid);
		}
		// Sorts ascending by the level of the target skill on each card: cards at levels 3, 1, 2
		// end up in the order 1, 2, 3.
		Array.Sort(m_cardList, (x, y) => {
			PELDETRO.Skill xs = x.SkillList.GetSkillById(sid);
			PELDETRO.Skill ys = y.SkillList.GetSkillById(sid);
			return (xs.Level - ys.Level);
		});


		m_pageSkip = View_ListItem_PageSkip.Create();
		// Passing the saved page index lets a return from Confirm reopen the page the user left.
		m_pageSkip.Init(m_cardList.Length, m_commonData.SelectSubLastPageIndex);
		m_pageSkip.DidChangeEvent += DidChangePage;


		// 文言初期化
		InitDispLocalizeText(m_commonData.NowMode);

		UpdatePage();
	}


	public void Init(SkillMixData data)
	{
		InitInternalLabel();
		m_commonData = data;
	}


	private void DidChangePage(View_ListItem_PageSkip sender)
	{
		UpdatePage();
	}


	private void UpdatePage()
	{
		YTSApp.SharedInstance.CardAssets.TouchCardSmall(m_commonData.BaseCard);

		// The page-skip item is taken out of Items before the clear and added back after the new
		// cards by AddListItem, so it stays at the end of the list.
		List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
		List.ClearItems(true);

		int srcIndex = m_pageSkip.GetNowPageTopIndex();
		// Cards are read from m_cardList starting at the page's top index, for as many items as
		// the current page holds.
		for(int i = 0; i < m_pageSkip.GetNowPageItemLength(); ++i) {
			View_ListItem_PlayerSkill skillItem = List.CreateItem(View_ListItem_PlayerSkill.Prefab).GetComponent<View_ListItem_PlayerSkill>();
			skillItem.Init(m_cardList[srcIndex + i]);
			skillItem.HighlightSkillById(m_commonData.TargetSkillId);
			skillItem.DidTap = DidTapCard;
			skillItem.SetEnableCardSeason();
		}

		m_pageSkip.AddListItem(List);
		List.Reposition(true);
	}



	private void InitDispLocalizeText(SkillMixData.Mode stype)
	{
		if(stype == SkillMixData.Mode.SkillGrant) {
			Labels["PGM_TitleText0"].text = Localization.instance["SKILLMIX_SELCARD_GRANT_0"];
			Labels["PGM_TitleText1"].text = Localization.instance["SKILLMIX_SELCARD_GRANT_1"];
		}
		else {
			Labels["PGM_TitleText0"].text = Localization.instance["SKILLMIX_SELCARD_UP_0"];
			Labels["PGM_TitleText1"].text = Localization.instance["SKILLMIX_SELCARD_UP_1"];
		}
	}


	private void DidTapCard(OwnPlayerCard owner)
	{
		// Saved into the shared data so the page can be restored when this screen is built again.
		m_commonData.SelectSubLastPageIndex = m_pageSkip.PageIndex;
		m_commonData.TargetSubCard = owner;
		m_commonData.ChangeScreen(SkillMixData.Screen.Confirm);
	}


	private void DidTapChangeBase()
	{
		// 選び直し.
		Screen_SkillMixSelectBase.IsSwitchPlayer = true;
		m_commonData.SelectSubLastPageIndex = 0;
		m_commonData.BaseCard = null;
		m_commonData.TargetSubCard = null;
		m_commonData.ChangeScreen(SkillMixData.Screen.SelectBase);
	}


	private void DidTapChangeSlot()
	{
		// 別のスキルを選び直し.
		Screen_SkillMixSelectSlotUp.IsSwitchPlayer = true;
		m_commonData.SelectSubLastPageIndex = 0;
		m_commonData.TargetSubCard = null;

		// Grant picks its skill on SelectSkill, while skill up picks a slot on SelectSlot.
		if(m_commonData.NowMode == SkillMixData.Mode.SkillGrant) {
			m_commonData.ChangeScreen(SkillMixData.Screen.SelectSkill);
		}
		else {
			m_commonData.ChangeScreen(SkillMixData.Screen.SelectSlot);
		}
	}


}
