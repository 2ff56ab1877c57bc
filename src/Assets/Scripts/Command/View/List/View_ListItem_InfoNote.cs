/*
 * Builds one note cell for a list. Init fills a title and a body text, taken either from
 * localization keys chosen by rank-bonus mode, event flag and screen mode, or from the caller's
 * own strings. Resize then stretches the two background sprites, the list cell height and the box
 * collider to fit the displayed body text. The InitInternal calls run first in each Init, ahead of
 * every Labels, SFLabels and Sprites lookup.
 */
using PELDETRO;
using UnityEngine;

/// <summary>
/// インフォ説明用リストの実装クラス
/// </summary>
public class View_ListItem_InfoNote : YTSView
{
	// ################################ >> Public Fields

	public UIListItem ListItem;

	// ################################ >> Private Fields

	private PELDETRO.RankBonus.Mode m_mode;
	private bool m_bEvent;

	// ################################ >> Protected Fields

	// ################################ >> Public Consts

	public float HeightWithoutTextHeight = 60f;
	public float DummyBgDefaultHeight = 98f;

	// ################################ >> Private Consts

	// ################################ >> Protected Consts

	// ################################ >> Constructor / Destructor / etc...

	// ################################ >> MonoBehaviour methods
	
	// ################################ >> Public methods

	public static GameObject Prefab
	{
		get { return Resources.Load("_InfoList/ListItem_InfoNote") as GameObject; }
	}

	public void Init(PELDETRO.RankBonus.Mode mode, bool bEvent, PELDETRO.RankBonus.ScreenMode sMode)
	{
		InitInternalLabel();
		InitInternalSFLabel();
		InitInternalSprite();
		
		// These are stored before the switch because the Note*Text properties read m_mode and
		// m_bEvent while the switch runs.
		m_mode = mode;
		m_bEvent = bEvent;

		SFLabels["PGM_Title"].Text = Localization.instance["MY_RANK_NOTES_TITLE"];

		// A screen mode not matched here leaves PGM_Text as it was, and Resize still sizes the
		// cell to that text.
		switch (sMode) {
		case PELDETRO.RankBonus.ScreenMode.MyRank:
			Labels["PGM_Text"].text = NoteMyRankText;
			break;
		case PELDETRO.RankBonus.ScreenMode.BonusList:
			Labels["PGM_Text"].text = NoteBonusListText;
			break;
		case PELDETRO.RankBonus.ScreenMode.BonusAchievement:
			Labels["PGM_Text"].text = NoteBonusAchievementText;
			break;
		}

		// Resize must follow the text change because it measures the label's current rendered
		// size.
		Resize();
	}

	// 独自メッセージ用
	public void Init(string title, string message)
	{
		InitInternalLabel();
		InitInternalSFLabel();
		InitInternalSprite();

		SFLabels["PGM_Title"].Text = title;
		Labels["PGM_Text"].text = message;

		Resize();
	}

	// ################################ >> Protected methods

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	// ################################ >> Private methods

	public void Resize()
	{
		// Displayed height is relativeSize.y times the label's y scale, e.g. 2 × 24 = 48, which
		// gives MainBg a height of 108 and DummyBg a height of 146.
		float messageDispHeight = Labels["PGM_Text"].relativeSize.y * Labels["PGM_Text"].transform.localScale.y;
		float mainBgHeight = messageDispHeight + HeightWithoutTextHeight;
		var bgDefScale = Sprites["MainBg"].transform.localScale;
		Sprites["MainBg"].transform.localScale = new Vector3(bgDefScale.x, mainBgHeight, bgDefScale.z);
		var dmyBgDefScale = Sprites["DummyBg"].transform.localScale;
		float dummyBgHeight = messageDispHeight + DummyBgDefaultHeight;
		Sprites["DummyBg"].transform.localScale = new Vector3(dmyBgDefScale.x, dummyBgHeight, dmyBgDefScale.z);

		// The cell height and the collider follow MainBg only; the taller DummyBg does not change
		// the cell's layout size.
		ListItem.CellHeight = mainBgHeight;
		BoxCollider bc = GetComponent<BoxCollider>();
		bc.size = new Vector3(bc.size.x, mainBgHeight, bc.size.z);
		// The collider centre sits half its height below the origin, so the box reaches downward
		// from the item's top edge, e.g. a height of 108 gives a centre y of -54.
		bc.center = new Vector3(bc.center.x, mainBgHeight / -2f, bc.center.z);
	}

	string NoteMyRankText {
		get {
			switch(m_mode)
			{
			case PELDETRO.RankBonus.Mode.Raid:		 return Localization.instance["MY_RANK_RAID_NOTES_TEXT"];
			case PELDETRO.RankBonus.Mode.OwnerVS:	 return Localization.instance["MY_RANK_OWNERVS_NOTES_TEXT"];
			case PELDETRO.RankBonus.Mode.Burst:		 return Localization.instance["MY_RANK_BURST_NOTES_TEXT"];
			}
			// Modes other than these three give null text.
			return null;
		}
	}

	string NoteBonusListText {
		get {
			switch(m_mode)
			{
			case PELDETRO.RankBonus.Mode.Raid:
				// For Raid and OwnerVS the event flag picks between two keys, while Burst uses one
				// key either way.
				if (m_bEvent) return Localization.instance["BONUS_LIST_EP_NOTES_TEXT"];
				else		  return Localization.instance["BONUS_LIST_CONTRIBUTION_NOTES_TEXT"];
			case PELDETRO.RankBonus.Mode.OwnerVS:
				if (m_bEvent) return Localization.instance["BONUS_LIST_FAN_NOTES_TEXT"];
				else		  return Localization.instance["BONUS_LIST_WIN_NOTES_TEXT"];
			case PELDETRO.RankBonus.Mode.Burst:		 return Localization.instance["BONUS_LIST_BURST_NOTES_TEXT"];
			}
			return null;
		}
	}

	string NoteBonusAchievementText {
		get {
			return Localization.instance["BONUS_ACHIEVEMENT_NOTES_TEXT"];
		}
	}
}
