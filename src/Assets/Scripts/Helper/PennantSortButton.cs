/*
 * Shows a sort-direction button whose background sprite depends on two things: the current
 * direction (Low or not) and whether the button is selected. Awake starts it in Arrangement,
 * unselected. SelectedState marks it selected, draws the current direction and then flips
 * CurrentArrangement for the next selection. Reset restores the starting direction and the
 * unselected sprite.
 */
using UnityEngine;

public class PennantSortButton : MonoBehaviour
{
	public PELDETRO.PennantResult.SortArrangement Arrangement;
	public UISprite Background;

	public PELDETRO.PennantResult.SortArrangement CurrentArrangement;

	/// <summary>
	/// Indexed [arrow][flag]: row 0 is Low and row 1 is any other arrangement; column 0 is
	/// unselected and column 1 is selected. For example, Low and selected gives
	/// "Pennant_Stats_Btn_1_down".
	/// </summary>
	readonly string[][] SPRITE_NAME_TBL = {
		new string[] {"Pennant_Stats_Btn_2_down", "Pennant_Stats_Btn_1_down", },
		new string[] {"Pennant_Stats_Btn_2_up", "Pennant_Stats_Btn_1_up", }
	};

	/// <summary>
	/// Starts false, so Awake draws the unselected sprite.
	/// </summary>
	bool isSelected;

	void Awake()
	{
		this.CurrentArrangement = this.Arrangement;
		UpdateBackground(this.CurrentArrangement, this.isSelected);
	}

	/// <summary>
	/// ボタン選択状態を設定する.
	/// </summary>
	public void SelectedState()
	{
		this.isSelected = true;
		UpdateBackground(this.CurrentArrangement, this.isSelected);
		// The sprite is drawn before reversing, so the image shows the direction just applied
		// while CurrentArrangement already holds the opposite one.
		ReverseSortArrangement();
	}

	/// <summary>
	/// 選択状態をリセットする.
	/// </summary>
	public void Reset()
	{
		this.isSelected = false;
		this.CurrentArrangement = this.Arrangement;
		UpdateBackground(this.CurrentArrangement, this.isSelected);
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) { return; }

		// A selected button keeps its selected sprite regardless of presses.
		if (this.isSelected) { return; }

		if (isPressed)
		{
			UpdateBackground(this.CurrentArrangement, true);
		}
		// A release without a drag leaves the pressed sprite in place; only a drag-release
		// restores it.
		if (!isPressed && UICamera.currentTouch.dragStarted)
		{
			UpdateBackground(this.CurrentArrangement, false);
		}
	}

	void ReverseSortArrangement()
	{
		// Any value other than Low becomes Low.
		if(this.CurrentArrangement == PELDETRO.PennantResult.SortArrangement.Low)
		{
			this.CurrentArrangement = PELDETRO.PennantResult.SortArrangement.High;
		}
		else
		{
			this.CurrentArrangement = PELDETRO.PennantResult.SortArrangement.Low;
		}
	}
	
	void UpdateBackground(PELDETRO.PennantResult.SortArrangement _arrangement, bool _isSelected)
	{
		int arrow = (_arrangement == PELDETRO.PennantResult.SortArrangement.Low) ? 0 : 1;
		int flag = (_isSelected) ? 1 : 0;
		this.Background.spriteName = SPRITE_NAME_TBL[arrow][flag];
	}
	
}
