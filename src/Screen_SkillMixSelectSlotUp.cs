/*
 * Shows the six skill slots of the chosen base card for a skill up and lets the user pick the one
 * to raise, with a left/right switch choosing a player or a coach as the source. Init stores the
 * shared SkillMixData, then builds the base card view and one list item per slot. Flipping the
 * switch reruns only the enable checks through UpdateDisp. Tapping an enabled slot writes the
 * skill id and index into the shared data and asks it for the next screen.
 */
using UnityEngine;
using PELDETRO;


public class Screen_SkillMixSelectSlotUp : MCView
{
	public GameObject BaseCardAnchor;
	public UIList List;
	public UISwitch SubSwitch;
	public GameObject ListItemPrefab;

	/// <summary>
	/// Static, so the player/coach choice survives this screen being destroyed and rebuilt; the
	/// sub-card screen sets it back to true when the user goes to pick another slot.
	/// </summary>
	public static bool IsSwitchPlayer;

	private SkillMixData m_commonData;


	protected override void OnDestroy()
	{
		if(SubSwitch != null) {
			SubSwitch.DidChangeEvent -= DidChangeSwitch;
		}
		base.OnDestroy();
	}


	public void Init(SkillMixData data)
	{
		InitInternalLabel();
		m_commonData = data;
		InitDisp();
	}


	private void InitDisp()
	{
		if(SubSwitch != null) {
			// The left side stands for coach, matching how DidChangeSwitch reads it back, so
			// IsSwitchPlayer true shows the right side.
			SubSwitch.Switch(!IsSwitchPlayer, true);
			SubSwitch.DidChangeEvent += DidChangeSwitch;
		}


		Labels["PGM_TitleText"].text = Localization.instance["SKILLMIX_SELSLOT_UP_0"];


		OwnPlayerCard baseCard = m_commonData.BaseCard;
		PlayerSkill skillList = baseCard.SkillList;

		View_ListItem_PlayerSkill baseItem = MCUIManager.CreateChild(BaseCardAnchor, View_ListItem_PlayerSkill.Prefab).GetComponent<View_ListItem_PlayerSkill>();
		baseItem.Init(baseCard);
		baseItem.SetEnableCardSeason();


		// Items are created one per slot in slot order, so List.Items[i] is slot i, which
		// UpdateDisp relies on.
		for(int i = 0; i < 6; ++i) {
			ListItem_SkillSlot item = List.CreateItem(ListItemPrefab).GetComponent<ListItem_SkillSlot>();

			// Locked and empty slots are still shown, but their buttons stay off, so only filled
			// slots can be tapped.
			if(skillList.IsLocked(i)) {
				item.InitForLocked();
				item.SetBodyButtonEnable(false);
			}
			else if(skillList.IsEmpty(i)) {
				item.InitForEmpty(i, DidTapSlot);
				item.SetBodyButtonEnable(false);
			}
			else {
				Skill skill = skillList.GetSkillByIndex(i);
				item.Init(skill, true, DidTapSlot);

				// At most one of p and c can be true, since each tests the opposite switch state.
				bool p = IsSwitchPlayer && SkillMixHelper.IsSkillUpBaseSkillSlotEnableByPlayer(baseCard, skill);
				bool c = !IsSwitchPlayer && SkillMixHelper.IsSkillUpBaseSkillSlotEnableByCoach(baseCard, skill);
				item.SetBodyButtonEnable(p || c);
			}
		}

		List.Reposition(true);
	}


	private void UpdateDisp()
	{
		// リストの再描画
		OwnPlayerCard baseCard = m_commonData.BaseCard;
		PlayerSkill skillList = baseCard.SkillList;

		// Stays false when no filled slot qualifies for the current source; then the list is
		// hidden and the warning text is shown instead.
		bool isShowsMessage = false;
		for(int i = 0; i < 6; ++i) {
			if(skillList.IsLocked(i) || skillList.IsEmpty(i)) {
				continue;
			}

			ListItem_SkillSlot item = List.Items[i].GetComponent<ListItem_SkillSlot>();
			Skill skill = skillList.GetSkillByIndex(i);

			bool p = IsSwitchPlayer && SkillMixHelper.IsSkillUpBaseSkillSlotEnableByPlayer(baseCard, skill);
			bool c = !IsSwitchPlayer && SkillMixHelper.IsSkillUpBaseSkillSlotEnableByCoach(baseCard, skill);
			item.SetBodyButtonEnable(p || c);

			isShowsMessage |= (p || c);
		}

		List.gameObject.SetActive(isShowsMessage);

		string w = IsSwitchPlayer ? Localization.instance["SKILLMIX_WARNING_NONE_1"] : Localization.instance["SKILLMIX_WARNING_NONE_4"];
		Labels["PGM_WarnText"].text = w; 
		Labels["PGM_WarnText"].enabled = !isShowsMessage;
	}


	private void DidChangeSwitch(UISwitch sender)
	{
		IsSwitchPlayer = !sender.IsLeft;
		UpdateDisp();
	}


	private void DidTapSlot(Skill skill, int index)
	{
		m_commonData.TargetSkillId = skill.ID;
		m_commonData.TargetSkillIndex = index;

		// A player source goes on to pick the sub card, a coach source goes on to pick an item.
		SkillMixData.Screen nextScreen = (IsSwitchPlayer) ? SkillMixData.Screen.SelectSub : SkillMixData.Screen.SelectItem;
		m_commonData.ChangeScreen(nextScreen);
	}


	private void DidTapChangeBase()
	{
		// 選び直し.
		m_commonData.BaseCard = null;
		m_commonData.ChangeScreen(SkillMixData.Screen.SelectBase);
	}
}
