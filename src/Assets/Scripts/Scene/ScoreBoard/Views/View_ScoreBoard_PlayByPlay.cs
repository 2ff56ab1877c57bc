/*
 * Shows the play-by-play log one inning at a time. Each play's Inning counts half-innings: even
 * values are the top of an inning and odd values the bottom. Init stores the plays and both teams'
 * fielder records, derives the inning count and builds the first inning. Prev, Next and the page
 * dialog all clamp the index through SetPageIndex, refresh the label and buttons, and rebuild the
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO.Net;

public class View_ScoreBoard_PlayByPlay : MCView
{
	public UIList			list;
	public UnityEngine.GameObject	listitemIndex;
	public UnityEngine.GameObject	listitemContents;

	public UIButton			ButtonPrev;
	public UIButton			ButtonNext;

	PlayByPlay[]			pbpArray;
	List<FielderRecord>		topFielderList;
	List<FielderRecord>		bottomFielderList;
	int						inningIndex;
	int						maxInning;

	int						maxLength;


	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(PlayByPlay[] _pbpArray, List<FielderRecord> _topFielderList, List<FielderRecord> _bottomFielderList)
	{
		InitInternalLabel();
		InitInternalButton();

		topFielderList		= _topFielderList;
		bottomFielderList	= _bottomFielderList;
		pbpArray			= _pbpArray;

		// The half-inning count is read from the last element, so the array must hold at least one
		// play. A last Inning of 17 (bottom of the ninth) gives 17/2+1 = 9, and 16 (top of the
		// ninth) gives 16/2+1 = 9.
		maxLength			= pbpArray[pbpArray.Length - 1].Inning;
		maxInning			= (maxLength / 2) + 1;
		inningIndex			= 0;

		UpdateDisp();
		RecompList();
	}

	void UpdateDisp()
	{
		Labels["PGM_InningNum"].text = PennantLocalizeText.GetInningNumStr(inningIndex + 1);

		ButtonPrev.SetEnable(inningIndex	> 0);
		ButtonNext.SetEnable(inningIndex	< maxInning - 1);
	}

	void RecompList()
	{
		list.ClearItems(true);

		// The top half is half-inning inningIndex*2 and the bottom half is the next one. If the
		// bottom lies beyond the last recorded half-inning, the list is repositioned and the
		// method returns without a bottom section and without the drag check.
		var tmpInningIndex = inningIndex * 2;
		var inningTop = Array.FindAll(pbpArray, i => { return i.Inning == tmpInningIndex;});
		InningStrikingResult(inningTop, inningIndex, ScoreBoard.AttackSide.Top, topFielderList);

		tmpInningIndex++;
		if (maxLength < tmpInningIndex)
		{
			list.Reposition(true);
			return;
		}

		var inningBottom = Array.FindAll(pbpArray, i => { return i.Inning == tmpInningIndex;});
		InningStrikingResult(inningBottom, inningIndex, ScoreBoard.AttackSide.Bottom, bottomFielderList);

		list.Reposition(true);
		StartCoroutine(SetEnableDragging());
	}


	void InningStrikingResult(PlayByPlay[] inningPbp, int inning, ScoreBoard.AttackSide attackSide, List<FielderRecord> fielderList)
	{
		list.CreateItem(listitemIndex).gameObject.GetComponent<View_ListItem_ScoreBoard_PlayByPlayIndex>().InitDisp(inning + 1, attackSide);

		for (int i = 0; i < inningPbp.Length; i++)
		{
			var currentPbp	= inningPbp[i];
			PlayByPlay prePbp	= null;
			if (i - 1 >= 0)
			{
				prePbp	= inningPbp[i - 1];
			}

			var battingTurnOrder	= -1;
			// The batting order comes from the fielder record whose CardId equals the play's
			// PlayerId, and is -1 when none matches. prePbp is null for the first play of the
			// half.
			var fielder				= fielderList.Find(list => list.CardId == currentPbp.PlayerId);
			if (fielder != null)
			{
				battingTurnOrder		= fielder.BatOrder;
			}

			list.CreateItem(listitemContents).gameObject.GetComponent<View_ListItem_ScoreBoard_PlayByPlay>().InitDisp(currentPbp, prePbp, battingTurnOrder);
		}
	}

	void SetPageIndex(int _inningIndex)
	{
		inningIndex = _inningIndex;
		// Clamping to the range 0 to maxInning-1 keeps the label, the buttons and RecompList on an
		// existing inning.
		if (inningIndex >= maxInning)
		{
			inningIndex = maxInning - 1;
		}
		else if (inningIndex < 0)
		{
			inningIndex = 0;
		}
	}

	void DidTapPrev()
	{
		GoTo(this.inningIndex - 1);
	}

	void DidTapNext()
	{
		GoTo(this.inningIndex + 1);
	}

	void GoTo(int _inningIndex)
	{
		SetPageIndex(_inningIndex);
		UpdateDisp();
		RecompList();
	}

	void DidTapPage()
	{
		Dialog_PageSelect.Create().Init(this.inningIndex, this.maxInning, delegate(int index) {
			// A choice is ignored if the view was destroyed while the dialog was open, or if the
			// current page was picked again.
			if (IsDestroyed || this.inningIndex == index)
				return;

			SetPageIndex(index);
			UpdateDisp();
			RecompList();

		});
	}

	IEnumerator SetEnableDragging()
	{
		// 1フレーム待たないとクリップ領域取得できない
		yield return null;
		// 高さ取得
		var parent			= list.gameObject.transform.parent.gameObject;
		var scrollHeight	= parent.GetComponent<UIPanel>().clipRange.w;
		var totalHeight		= 0.0f;

		foreach (var item in list.Items)
		{
			totalHeight += item.LocalCellHeight;
		}

		// The vertical drag scale is 1 only when the summed row heights exceed the panel's clip
		// height (clipRange.w). Otherwise it is 0, which stops vertical scrolling.
		if (totalHeight > scrollHeight)
		{
			parent.GetComponent<UIDraggablePanel>().scale = new UnityEngine.Vector3(1, 1, 0);
		}
		else
		{
			parent.GetComponent<UIDraggablePanel>().scale = new UnityEngine.Vector3(1, 0, 0);
		}
	}
}
