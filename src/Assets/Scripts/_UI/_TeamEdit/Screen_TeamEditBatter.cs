/*
 * Shows the team's batting order as list items and lets the user swap two slots by tapping them
 * one after the other, then redraws the analysis line. Start is a coroutine that waits until Init
 * has supplied the shared TeamEditData. It then binds each list item to its batting-order entry
 * and keeps input locked while the side menu is still sliding. The selection lives in two order
 * indices: a first tap marks the source slot, a second tap on the same slot cancels it, and a tap
 * on any other slot starts PlayChangeAnim, which swaps the two members and resets both indices.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;

public class Screen_TeamEditBatter : MCView
{

    /// <summary>
    /// Sentinel for "no slot selected". Both order indices return to it after a swap or a cancel.
    /// </summary>
    const int SELECT_NONE = -1;
    public View_TeamEdit_BatterListItem[] ListItems;
    public View_TeamEdit_BatterLine AnalysisLine;

    public float ChangeAnimDuration;

    private TeamEditData m_commonData;

    // 前選択オーダー
    private int m_selectOrderNum = SELECT_NONE;
    /// <summary>
    /// Holds the second slot tapped. It is set only while a swap animation runs, and PlayChangeAnim
    /// reads it.
    /// </summary>
    private int m_targetOrderNum = SELECT_NONE;
   
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	// Use this for initialization
	public void Init( TeamEditData data)
	{
		InitInternalButton();

        m_commonData = data;
	}

    IEnumerator Start()
    {
        // Start can run before Init. Polling once per frame keeps the code from touching the team
        // before the shared data exists.
        while (m_commonData == null)
        {
            yield return null;
        }

        // ViewTeamに情報反映
        TeamSet team = m_commonData.TeamSet;
        foreach (View_TeamEdit_BatterListItem item in ListItems)
        {
            // Each item's own OrderNumber picks its entry, so every item's OrderNumber must be a
            // valid index into BattingOrderList.
            item.Init(m_commonData, team.BattingOrderList[ item.OrderNumber]);
            item.DidTapDelegate = DidTapListItem;
        }

        AnalysisLine.Init(team);

        // Input stays locked until the menu found in the scene stops sliding. If there is no menu,
        // the wait loop is skipped.
        MCUIManager.SharedInstance.LockInput = true;
        var screenDock = FindObjectOfType (typeof(View_TeamEditMenu)) as View_TeamEditMenu;
        while (screenDock != null && screenDock.SlideMenu.IsMoving)
        {
            yield return null;
        }

        PELDETRO.FirstDescriptHelper.CheckDisp(PELDETRO.FirstDescriptType.BattingInTeamEdit, gameObject);
        // One more frame passes after the explanation check before input is unlocked.
        yield return null;
        MCUIManager.SharedInstance.LockInput = false;

        TeamEditUpdateController.CheckSamePlayerNameError(m_commonData.TeamSet);
    }
	
    private void DidTapListItem(int orderNumber)
    {
        // ListItems is indexed by orderNumber, so each item's position in the array must equal its
        // order number.
        if (m_selectOrderNum == SELECT_NONE)
        {
            // 選択状態. 
            m_selectOrderNum = orderNumber;
            ListItems[orderNumber].SetSelectCursor();

            return;
        }

        if (m_selectOrderNum == orderNumber)
        {
            ListItems[m_selectOrderNum].DeleteSelectCursor();
            m_selectOrderNum = SELECT_NONE;

            return;
        }

        // Example: tapping slot 2 and then slot 5 leaves m_selectOrderNum at 2 and
        // m_targetOrderNum at 5, and both items show a cursor.
        m_targetOrderNum = orderNumber;
        ListItems[orderNumber].SetSelectCursor();

        // Input stays locked and the line stays hidden until PlayChangeAnim ends, so a third tap
        // cannot change the indices in the middle of a swap.
        MCUIManager.SharedInstance.LockInput = true;
        AnalysisLine.IsVisible = false;
        StartCoroutine(PlayChangeAnim());
    }

    private IEnumerator PlayChangeAnim()
    {
        View_TeamEdit_BatterListItem source = ListItems[m_selectOrderNum];
        View_TeamEdit_BatterListItem target = ListItems[m_targetOrderNum];

        bool bOutAnim = true;
        source.PlayChangeAnim(bOutAnim, ChangeAnimDuration);
        target.PlayChangeAnim(bOutAnim,ChangeAnimDuration);
        // Each phase waits the duration plus 0.1 s. With a ChangeAnimDuration of 0.3, the whole
        // swap takes 0.8 s.
        yield return new WaitForSeconds(ChangeAnimDuration + 0.1f);

        // The members are exchanged between the out phase and the in phase, while both items are
        // animated out.
        source.ChangeMember(target);

        bOutAnim = false;
        source.PlayChangeAnim(bOutAnim, ChangeAnimDuration);
        target.PlayChangeAnim(bOutAnim,ChangeAnimDuration);
        yield return new WaitForSeconds(ChangeAnimDuration+ 0.1f);

        source.DeleteSelectCursor();
        target.DeleteSelectCursor();
        m_selectOrderNum = m_targetOrderNum = SELECT_NONE;

        MCUIManager.SharedInstance.LockInput = false;
        AnalysisLine.UpdateLine(m_commonData.TeamSet);
            
    }
}
