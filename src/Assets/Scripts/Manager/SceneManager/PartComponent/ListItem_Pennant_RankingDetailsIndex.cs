/*
 * Header row for one title's ranking list, with open and close buttons that toggle expansion. Init
 * stores a tap callback, the title type and the list length. It sets the title text and hides both
 * buttons when the list fits within the default display count. Each tap invokes the callback
 * before IsOpened changes, so the callback still sees the previous state.
 */
using PELDETRO;
using UnityEngine;
using System;

/// <summary>
/// 個人賞、ランキング（１位のみ/リーグ順入賞者合計4人）のインデックス.
/// </summary>
public class ListItem_Pennant_RankingDetailsIndex : MCView
{
	public GameObject MaskPreinitiation;

	//============================================================================ プロパティ.
	public bool IsOpened { get; private set; }
	public PELDETRO.PennantResult.TitleType Type { get; private set; }
	public int ExtendListItemNum { get; private set; }
	/// <summary>
	/// Returns the smaller of the list length and the default display limit; a list shorter than
	/// the limit shows all its items.
	/// </summary>
	public int DefaultDispNum
	{
		get { return ExtendListItemNum >= PELDETRO.PennantDefine.DEFAULT_DISP_INVID_TITLE_NUM ? PELDETRO.PennantDefine.DEFAULT_DISP_INVID_TITLE_NUM : ExtendListItemNum; }
	}

	/// <summary>
	/// Cleared in OnDestroy so the header no longer holds the caller's delegate.
	/// </summary>
	System.Action<ListItem_Pennant_RankingDetailsIndex> didTap = null;

	//============================================================================ Interfaces.
	protected override void OnDestroy()
	{
		didTap = null;
		base.OnDestroy();
	}

	//============================================================================ public.
	public void Init(Action<ListItem_Pennant_RankingDetailsIndex> didTap, PELDETRO.PennantResult.TitleType type, int titleLength, bool bPreinitiation)
	{
		InitInternalLabel();
		InitInternalButton();

		MaskPreinitiation.SetActive(bPreinitiation);
		if (bPreinitiation)
		{
			// The mask gets the pending text and an empty second text only when preinitiation is
			// on.
			MaskPreinitiation.GetComponent<View_PreinitiationPennant>().InitDisp(PennantLocalizeText.GetPennantPendingStr(), string.Empty);
		}

		this.didTap = didTap;
		this.Type = type;
		this.IsOpened = false;
		// Starts closed, showing Open and hiding Close.
		ExchangeButtonState(this.IsOpened);

		// Hold uses a fixed localisation key; other types are looked up by their integer value.
		string index = (type == PELDETRO.PennantResult.TitleType.Hold)
			? Localization.instance["INDIVIDUAL_TITLE_HOLD_POINT"]
			: PennantLocalizeText.GetIndividualTitleName((int)type);
		Labels["PGM_IndexTitle"].text = index + PennantLocalizeText.GetRankingString();
		ExtendListItemNum = titleLength;
		// Runs after ExchangeButtonState so that hiding both buttons for short lists is not
		// undone.
		ExpansionEnabled(ExtendListItemNum);
	}

	/// <summary>
	/// 展開フラグを下ろす.
	/// </summary>
	public void DownOpenFlag()
	{
		// Closes without invoking didTap, so the caller is not notified.
		this.IsOpened = false;
		ExchangeButtonState(this.IsOpened);
	}

	private void ExpansionEnabled(int titleLength)
	{
		if (titleLength <= PELDETRO.PennantDefine.DEFAULT_DISP_INVID_TITLE_NUM)
		{
			Buttons["OpenButton"].gameObject.SetActive(false);
			Buttons["CloseButton"].gameObject.SetActive(false);
		}
	}

	void DidTapOpen()
	{
		if (didTap != null)
		{
			// Invoked while IsOpened is still false, before the flag is set.
			didTap(this);
		}
		this.IsOpened = true;
		ExchangeButtonState(this.IsOpened);
	}

	void DidTapClose()
	{
		if (didTap != null)
		{
			// Invoked while IsOpened is still true, before the flag is cleared.
			didTap(this);
		}
		this.IsOpened = false;
		ExchangeButtonState(this.IsOpened);
	}

	void ExchangeButtonState(bool bOpened)
	{
		// Exactly one of Open and Close is shown: Close when opened, Open otherwise.
		Buttons["OpenButton"].gameObject.SetActive(!bOpened);
		Buttons["CloseButton"].gameObject.SetActive(bOpened);
	}
}
