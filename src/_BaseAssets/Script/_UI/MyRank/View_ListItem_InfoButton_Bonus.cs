/*
 * List button that shows a mode-specific title sprite and opens the rank-bonus list for that mode,
 * hiding this screen's root until the list closes.
 */
using PELDETRO.RankBonus;

public class View_ListItem_InfoButton_Bonus : MCView
{
	Mode m_mode;

	public void Init(Mode mode)
	{
		InitInternalButton();
		InitInternalLabel();
		InitInternalSprite();

		switch (mode)
		{
			case Mode.Raid:
				Sprites["Btn_Title"].spriteName = "Title_Rival";
				break;
			case Mode.OwnerVS:
				Sprites["Btn_Title"].spriteName = "Title_Owner";
				break;
			case Mode.Burst:
				Sprites["Btn_Title"].spriteName = "Title_Burst";
				break;
			// Unknown modes return early, leaving m_mode unset and the sprite unchanged.
			default:
				return;
		}

		Sprites["Btn_Title"].MakePixelPerfect();

		m_mode = mode;

	}

	private void DidTapBonusList()
	{
		BonusListSController.Open(() =>
			{
				transform.root.gameObject.SetActive(true);
			}, m_mode, true);
		transform.root.gameObject.SetActive(false);
	}
}
