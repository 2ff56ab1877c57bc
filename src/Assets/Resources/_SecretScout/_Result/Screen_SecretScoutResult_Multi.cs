/*
 * Shows the outcome of a multi secret scout. Start waits for Init, then fills in the success count
 * and the user's YC. It then builds a list with an optional message row followed by one row per
 * successful card. Tapping next invokes the end callback, which OnDestroy clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;
using UnityEngine;
using System.Linq;

public class Screen_SecretScoutResult_Multi : MCView
{
	public UIList List;

	private RocExecSpecialScout m_ro;
	private Action m_didEnd;

	private void Awake()
	{
		
	}
	
	protected override void OnDestroy()
	{
		m_didEnd = null;
		base.OnDestroy();
	}

	public void Init(RocExecSpecialScout ro, Action didEnd)
	{
		m_ro = ro;
		m_didEnd = didEnd;
	}

	private IEnumerator Start()
	{
		while (m_ro == null)
		{
			yield return null;
		}
		this.InitInternalLabel();
		this.Labels["PGM_SuccessNum"].text = m_ro.SuccessNum.ToString();
		// The "#,0" format adds thousands separators, so 12345 shows as 12,345.
		this.Labels["PGM_YC"].text = YTSApp.SharedInstance.MyUser.Info.Static.Yc.ToString("#,0");
		this.InitList();
	}

	private void InitList()
	{
		// The message row is created first so that it heads the list.
		if (m_ro.IsHavePresentCard)
		{
			List.CreateItem(Resources.Load("_SecretScout/_Result/ListItem_ScoutResultMsg") as GameObject);
			
		}
		var res = Resources.Load("_SecretScout/_Result/ListItem_SecretScoutResult_Multi") as GameObject;

		foreach (var cardInfo in m_ro.SuccessCardList)
		{
			InitListItem(
				cardInfo,
				List.CreateItem(res).GetComponent<View_PlayerInfo>());
		}
	}

	private static void InitListItem(OwnPlayerCard cardInfo, View_PlayerInfo listItem)
	{
		listItem.InitDisp(cardInfo);
		
		// スキル
		listItem.GetComponent<View_SkillInfo>().InitDisp(cardInfo.SkillList.List[0]);
		
		// カード
		var cardAnchor = listItem.GetComponentsInChildren<Transform>().Where(i => i.name == "CardAnchor").First();
		// The card sprite loads asynchronously into the row's CardAnchor child; if the row is
		// destroyed first, the card is discarded.
		CardSmall.CreateForSprite(
			cardInfo,
			card =>
			{
				if(listItem.IsDestroyed)
				{
					Destroy(card.gameObject);
					return;
				}
				MCUIManager.AddChild(cardAnchor.gameObject, card.gameObject);
			});
	}

	private void DidTapNext()
	{
		// OnDestroy clears m_didEnd, so a tap that arrives afterwards does nothing.
		if (m_didEnd == null)
		{
			return;
		}
		m_didEnd();
	}
}
