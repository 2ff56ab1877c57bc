/*
 * Holds the state of one skill mix session: the current mode and screen, the chosen base card, the
 * target skill and its source, the result and the last page of each list. ChangeMode and
 * ChangeScreen update this state and raise DidChangeMode, which the controller uses to swap
 * screens.
 */
using System;
using PELDETRO;


public class SkillMixData
{
	public enum Mode
	{
		SkillGrant,
		SkillUp,
		SkillExpand
	}

	public enum Screen
	{
		SelectBase,
		SelectSkill,
		SelectSlot,
		SelectSub,
		SelectItem,
		Confirm,
		ConfirmItem,
		Result,
	}


	/// <summary>
	/// Raised for both mode and screen changes; with no subscriber, a change only updates the
	/// fields.
	/// </summary>
	public event Action<Mode, Screen> DidChangeMode;

	public Mode NowMode { get; private set; }
	public Screen NowScreen { get; private set; }

	public OwnPlayerCard BaseCard { get; set; }

	public int TargetSkillIndex { get; set; }
	public int TargetSkillId { get; set; }
	public OwnPlayerCard TargetSubCard { get; set; }
	public Item TargetSubItem { get; set; }
	public int TargetSubItemNum { get; set; }

	public OwnPlayerCard ResultCard { get; set; }

	public int SelectMainLastPageIndex { get; set; }
	public int SelectSubLastPageIndex { get; set; }
	public int SelectSkillLastPageIndex { get; set; }



	public SkillMixData()
	{
	}


	/// <summary>
	/// Clears the selections before raising the event, so the first screen of the new mode starts
	/// empty.
	/// </summary>
	public void ChangeMode(Mode mode, Screen screen = Screen.SelectBase)
	{
		NowMode = mode;
		NowScreen = screen;
		Clear();
		if(DidChangeMode != null) {
			DidChangeMode(NowMode, screen);
		}
	}


	/// <summary>
	/// Keeps the mode and the selections; screens write their choice before calling this.
	/// </summary>
	public void ChangeScreen(Screen screen)
	{
		NowScreen = screen;
		if(DidChangeMode != null) {
			DidChangeMode(NowMode, screen);
		}
	}


	/// <summary>
	/// TargetSubItem and TargetSubItemNum are left as they are.
	/// </summary>
	public void Clear()
	{
		BaseCard = null;

		TargetSkillId = 0;
		TargetSkillIndex = 0;
		TargetSubCard = null;

		ResultCard = null;

		SelectMainLastPageIndex = 0;
		SelectSubLastPageIndex = 0;
		SelectSkillLastPageIndex = 0;
	}


}
