/*
 * List row that turns the use button of a supervisor, coach, coach DX or skill coach card into a
 * jump to the matching mix screen. Init picks a setup by item category, rebinds the button's
 * handler by name and sets its caption; any other category gets no handler change. Only supervisor
 * icons stay tappable, through View_SupervisorSmall.
 */
using PELDETRO;

public class View_ListItem_SupervisorUse : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	public void Init(Item item)
	{
		InitInternalLabel();
		InitInternalButton();
		// Removed before any setup; none of the setups writes PGM_message.
		RemoveLabel("PGM_message");
		if (item.Category == ItemCategory.SupervisorCard)
		{
			InitForSupervisor(item);

		}
		else if (item.Category == ItemCategory.CoachCard)
		{
			InitForCoach(item);

		}
		else if (item.Category == ItemCategory.CoachCardDX)
		{
			InitForCoachDX(item);

		}
		else if (item.Category == ItemCategory.SkillCoachCard)
		{
			InitForSkillCoachCard(item);
		}
	}

	private void InitForCoach(Item item)
	{
		var root = Buttons["ItemIcon"].gameObject;
		// Destroying the icon's collider stops it taking taps; supervisor icons keep theirs for
		// the detail view.
		Destroy(root.collider);
		Buttons["UseButton"].GetComponent<UIButtonMessageOnDragPanel>().functionName = "DidTapCoach";
		Labels["PGM_ButtonText"].text = Localization.instance["ITEMUSE_BUTTON_COACH"];
	}

	private void InitForCoachDX(Item item)
	{
		var root = Buttons["ItemIcon"].gameObject;
		Destroy(root.collider);
		Buttons["UseButton"].GetComponent<UIButtonMessageOnDragPanel>().functionName = "DidTapCoachDX";
		Labels["PGM_ButtonText"].text = Localization.instance["ITEMUSE_BUTTON_COACH_DX"];
	}

	private void InitForSkillCoachCard(Item item)
	{
		var root = Buttons["ItemIcon"].gameObject;
		Destroy(root.collider);
		Buttons["UseButton"].GetComponent<UIButtonMessageOnDragPanel>().functionName = "DidTapSkillCoach";
		Labels["PGM_ButtonText"].text = Localization.instance["ITEMUSE_BUTTON_SKILL_COACH"];
	}

	private void InitForSupervisor(Item item)
	{
		var root = Buttons["ItemIcon"].gameObject;
		root.AddComponent<View_SupervisorSmall>().Init(item);
		// CardNormalEve cards go to the limit mix; any other use type goes to the special mix.
		if (item.UseType == ItemUseType.CardNormalEve)
		{
			Buttons["UseButton"].GetComponent<UIButtonMessageOnDragPanel>().functionName = "DidTapNormal";
			Labels["PGM_ButtonText"].text = Localization.instance["ITEMUSE_BUTTON_SV_N"];
		}
		else
		{
			Buttons["UseButton"].GetComponent<UIButtonMessageOnDragPanel>().functionName = "DidTapSuper";
			Labels["PGM_ButtonText"].text = Localization.instance["ITEMUSE_BUTTON_SV_R"];
		}
	}

	private void DidTapCoach()
	{
		YTSScreenNavigator.SharedInstance.GoToCardMix(CardMixData.Mode.MixNormal);
	}

	private void DidTapNormal()
	{
		// The flag is static, so it is reset here before each entry to the limit mix instead of
		// keeping an earlier value.
		Screen_CardMixSelectBase_Limit.IsSwitchPlayer = false;
		YTSScreenNavigator.SharedInstance.GoToCardMix(CardMixData.Mode.MixLimit);
	}

	private void DidTapSuper()
	{
		YTSScreenNavigator.SharedInstance.GoToCardMix(CardMixData.Mode.MixSpecial);
	}

	private void DidTapCoachDX()
	{
		YTSScreenNavigator.SharedInstance.GoToSkillMix(SkillMixData.Mode.SkillExpand);
	}

	private void DidTapSkillCoach()
	{
		YTSScreenNavigator.SharedInstance.GoToSkillMix(SkillMixData.Mode.SkillUp);
	}
}
