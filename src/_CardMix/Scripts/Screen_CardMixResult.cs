/*
 * Shows the outcome of a normal or limit-break card mix, then sends the player on to the next mix
 * screen. Init stores the shared CardMixData, binds labels and sprites, and starts a coroutine
 * that fills the display by mode. The normal and limit display methods each write their own level
 * text and secretary line, then share InitDispCommon for power, experience, the large card and six
 * ability rows. DidTap acts once, picking the next screen from whether player cards were used and
 * which selections the mixed card still allows. ChangeScreen then resets the shared data, keeping
 * the mixed card as the new base.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;

public class Screen_CardMixResult : MCView
{
	public GameObject CardAnchor;
	public UISlider ExpBar;
	public GameObject EffectAnchor;
	public GameObject LevelMaxEffectPrefab;

	private CardMixData m_commonData;
	/// <summary>
	/// Set on the first tap so further taps return early and cannot queue several screen changes;
	/// it is never cleared in this class.
	/// </summary>
	private bool m_bTap;

	protected override void OnDestroy()
	{ base.OnDestroy(); }

	public void Init(CardMixData data)
	{
		m_commonData = data;
		InitInternalLabel();
		InitInternalSprite();
		// Starts the parameterless overload, which reads m_commonData and so depends on the
		// assignment above.
		StartCoroutine(Init());
	}
	IEnumerator Init()
	{
		switch (m_commonData.NowMode)
		{
			case CardMixData.Mode.MixNormal:
				InitDispNormal(m_commonData.BaseCard, m_commonData.MixedBaseCard);
				// When the mix reached max level, the coroutine waits for the two-second effect
				// before hiding the card and offering the wish dialog.
				if (m_commonData.MixedBaseCard.IsLevelMax)
				{ yield return StartCoroutine(PlayLevelMaxEffect()); }
				// The card stays hidden until DispIfNecessary invokes the callback below; if it
				// never does, the card is not shown again.
				CardAnchor.gameObject.SetActive(false);
				Dialog_SecretaryWishAchievement.DispIfNecessary(() => {
					CardAnchor.gameObject.SetActive(true);
				});
				break;
			case CardMixData.Mode.MixLimit:
				InitDispLimit(m_commonData.BaseCard, m_commonData.MixedBaseCard);
				break;
		}
	}

	void InitDispNormal(OwnPlayerCard before, OwnPlayerCard after)
	{
		Labels["PGM_ResultText"].text = string.Format(Localization.instance["CARDMIX_NORMAL_RESULT0"], after.FullName);
		Labels["PGM_LabelLevel"].text = Localization.instance["CARDMIX_NORMAL_RESULT1"];
		Labels["PGM_Level_A"].text = before.Level.ToString();
		Labels["PGM_Level_B"].text = after.Level.ToString();

		string textKey = string.Empty;
		// The checks run in priority order: reaching max level wins over a level gain, and a mix
		// that changed no level falls through to key 2.
		if (after.IsLevelMax)
		{ textKey = "CARDMIX_RESULT_SECRETARY_1"; }
		else if (after.Level > before.Level)
		{ textKey = "CARDMIX_RESULT_SECRETARY_0"; }
		else
		{ textKey = "CARDMIX_RESULT_SECRETARY_2"; }
		UILabelChangeSpeedExtension secretaryLabel = Labels["PGM_SecretaryText"].GetComponent<UILabelChangeSpeedExtension>();
		secretaryLabel.Play(Localization.instance[textKey]);

		InitDispCommon(before, after);
	}
	/// <summary>
	/// Spawns the effect under EffectAnchor and destroys it after two seconds; Init yields on this
	/// whole coroutine.
	/// </summary>
	IEnumerator PlayLevelMaxEffect()
	{
		GameObject effect = MCUIManager.CreateChild(EffectAnchor, LevelMaxEffectPrefab);
		yield return new WaitForSeconds(2.0f);
		Destroy(effect.gameObject);
	}

	void InitDispLimit(OwnPlayerCard before, OwnPlayerCard after)
	{
		Labels["PGM_ResultText"].text = string.Format(Localization.instance["CARDMIX_LIMIT_RESULT0"], after.FullName);
		Labels["PGM_LabelLevel"].text = Localization.instance["CARDMIX_LIMIT_RESULT1"];
		// Limit mode compares level caps rather than current levels, and the new cap is drawn in
		// red.
		Labels["PGM_Level_A"].text = before.LevelMax.ToString();
		Labels["PGM_Level_B"].color = Color.red;
		Labels["PGM_Level_B"].text = after.LevelMax.ToString();

		string textKey = after.IsLevelEvoMax ? "CARDMIX_RESULT_SECRETARY_4" : "CARDMIX_RESULT_SECRETARY_3";
		UILabelChangeSpeedExtension secretaryLabel = Labels["PGM_SecretaryText"].GetComponent<UILabelChangeSpeedExtension>();
		secretaryLabel.Play(Localization.instance[textKey]);

		InitDispCommon(before, after);
	}

	void InitDispCommon(OwnPlayerCard before, OwnPlayerCard after)
	{
		Labels["PGM_Power_A"].text = before.TotalPower.ToString();
		Labels["PGM_Power_B"].text = after.TotalPower.ToString();

		// Values above 0.99 are truncated so an unfinished level never shows 100%: 0.996 gives
		// 99.6 and then 99. Lower values are rounded instead: 0.456 gives 45.6 and then 46.
		int exp = after.ExpPercent > 0.99f ? (int)(after.ExpPercent * 100) : Convert.ToInt32(after.ExpPercent * 100);
		Labels["PGM_ExpNum"].text = after.IsLevelMax ? "MAX" : exp.ToString() + "%";
		// At max level the bar is shown full and tinted light red, whatever ExpPercent holds.
		ExpBar.sliderValue = after.IsLevelMax ? 1f : after.ExpPercent;
		ExpBar.foreground.GetComponent<UISprite>().color = after.IsLevelMax ? new Color(1f, 0.5f, 0.5f) : new Color(1f, 1f, 1f);

		// If the callback runs after this view has been destroyed, the new card object is
		// destroyed instead of being attached to CardAnchor.
		CardLarge.Create(after, (CardLarge obj) => {
			if (IsDestroyed) { Destroy(obj.gameObject); return; }
			MCUIManager.AddChild(CardAnchor, obj.gameObject);
		});

		// Pitchers and fielders show different abilities in the same six slots, and index 0 to 5
		// picks the matching label and sprite names.
		if (after.IsTypePitcher)
		{
			InitDispAbilityUnit(0, PlayerAbility.FielderBatSkill, before, after);
			InitDispAbilityUnit(1, PlayerAbility.PitcherBall_Max, before, after);
			InitDispAbilityUnit(2, PlayerAbility.FielderBatPower, before, after);
			InitDispAbilityUnit(3, PlayerAbility.PitcherControl, before, after);
			InitDispAbilityUnit(4, PlayerAbility.FielderRun, before, after);
			InitDispAbilityUnit(5, PlayerAbility.PitcherMental, before, after);
		}
		else
		{
			InitDispAbilityUnit(0, PlayerAbility.FielderBatSkill, before, after);
			InitDispAbilityUnit(1, PlayerAbility.FielderBatPower, before, after);
			InitDispAbilityUnit(2, PlayerAbility.FielderRun, before, after);
			InitDispAbilityUnit(3, PlayerAbility.FielderThrow, before, after);
			InitDispAbilityUnit(4, PlayerAbility.FielderDefence, before, after);
			InitDispAbilityUnit(5, PlayerAbility.FielderMental, before, after);
		}
	}

	void InitDispAbilityUnit(int idx, PlayerAbility pa, OwnPlayerCard before, OwnPlayerCard after)
	{
		int nowAbi = after.GetAbility(pa);
		int beforeAbi = before.GetAbility(pa);
		Labels["PGM_AbilityLabel" + idx].text = OwnPlayerCard.GetAbilityStr(pa, after.IsTypePitcher);
		// Shows the new value with its change, for example 47 before and 52 after gives "52 (+5)".
		Labels["PGM_AbilityNum" + idx].text = nowAbi.ToString() + " (+" + (nowAbi - beforeAbi).ToString() + ")";
		Sprites["AbilityRank" + idx + "_A"].spriteName = before.GetAbilityRank(pa).ToSpriteName();
		Sprites["AbilityRank" + idx + "_B"].spriteName = after.GetAbilityRank(pa).ToSpriteName();
	}

	void DidTap()
	{
		if (m_bTap) { return; }
		m_bTap = true;

		var mixedCard = m_commonData.MixedBaseCard;

		//レベル最大になったカードの場合は、カードを持った直後から再度スタート
		if (m_commonData.NowMode == CardMixData.Mode.MixNormal && mixedCard.IsLevelMax && m_commonData.JumpBackDelegate != null)
		{
			// The callback result is ignored, and the return skips the screen choice below
			// entirely.
			m_commonData.JumpBackDelegate((bSuccess) => { });
			return;
		}

		//どちらかを持っていたかどうか
		bool bBaseCard = m_commonData.PlayersCard != null && m_commonData.PlayersCard.Length > 0;
		bool bLimitUpPlayer = false;
		bool bByItem = false;

		// Any other mode leaves both flags false, so both branches fall through to SelectBase.
		switch (m_commonData.NowMode)
		{
			case CardMixData.Mode.MixNormal:
				bLimitUpPlayer = CardMixHelper.IsSelectableNormalBaseCard(mixedCard);
				bByItem = CardMixHelper.IsSelectableNormalBaseCardByItem(mixedCard);
				break;
			case CardMixData.Mode.MixLimit:
				bLimitUpPlayer = CardMixHelper.IsSelectableLimitBaseCard(mixedCard);
				bByItem = CardMixHelper.IsSelectableLimitBaseCardByItem(mixedCard);
				break;
		}

		// With player cards, material-card selection is tried first; with items, item selection is
		// tried first. Base selection is the fallback in both cases.
		if (bBaseCard)	//選手カードを持っている場合
		{
			if (bLimitUpPlayer)	//選手限界突破ができる場合、素材カードの選択メニュー
			{ StartCoroutine(ChangeScreen(CardMixData.Screen.SelectCard)); }
			else if (bByItem)	//アイテムを連打する場合、アイテムの選択メニュー
			{ StartCoroutine(ChangeScreen(CardMixData.Screen.SelectItem)); }
			else //選手限界突破ができなくなった場合、ベースカードの選択メニュー
			{ StartCoroutine(ChangeScreen(CardMixData.Screen.SelectBase)); }
		}
		else						//アイテムを持っていた場合
		{
			if (bByItem)		//アイテムを連打する場合、アイテムの選択メニュー
			{ StartCoroutine(ChangeScreen(CardMixData.Screen.SelectItem)); }
			else if (bLimitUpPlayer)	//選手限界突破ができる場合、素材カードの選択メニュー
			{ StartCoroutine(ChangeScreen(CardMixData.Screen.SelectCard)); }
			else //選手はレベル最大でアイテムも手持ちがない場合、ベースカードの選択メニュー
			{ StartCoroutine(ChangeScreen(CardMixData.Screen.SelectBase)); }
		}
	}

	IEnumerator ChangeScreen(CardMixData.Screen next)
	{
		// The half-second wait delays the switch after the tap; the shared data is only touched
		// after it.
		yield return new WaitForSeconds(0.5f);
		OwnPlayerCard baseCard = m_commonData.MixedBaseCard;

		//素材選択メニューに行く場合のみ戻り先をクリアする
		if (next == CardMixData.Screen.SelectCard) { m_commonData.ClearBackDelegate(); }

		// Clear runs after MixedBaseCard has been read, so the captured card survives and becomes
		// the base card of the next screen.
		m_commonData.Clear();
		m_commonData.BaseCard = baseCard;
		m_commonData.ChangeScreen(next);
	}

	//チュートリアル用に再度カードを作る「特」から。
	public IEnumerator Init_Tutorial(CardMixData data, CardMixTutorialSController tutorialSc, Action didEnd)
	{
		// Outside the tutorial the coroutine ends at once and didEnd is never called.
		if (!YTSApp.SharedInstance.IsTutorial) { yield break; }

		m_commonData = data;
		InitInternalLabel();
		InitInternalSprite();
        // Unlike Init, this also binds buttons, which the Buttons lookup below needs.
        InitInternalButton();
		InitDispNormal(m_commonData.BaseCard, m_commonData.MixedBaseCard);

		if (m_commonData.MixedBaseCard.IsLevelMax)
		{
			var effect = MCUIManager.CreateChild(EffectAnchor, LevelMaxEffectPrefab);
			yield return new WaitForSeconds(2.0f);
			Destroy(effect.gameObject);
		}

		//ボタン変更後は「特」のほうに行く
		Buttons["ScreenTapButton"].target = tutorialSc.gameObject;
		// Sends the tap to the tutorial controller's DidTap_EndTutorial5 instead of this view's
		// handler; didEnd fires only after any level-max effect has finished.
		Buttons["ScreenTapButton"].functionName = "DidTap_EndTutorial5";
		didEnd();
	}

	public void SetEnableDispCamera(bool bEnable)
	{
		// Toggles the camera on CardAnchor's parent object, which controls whether the large card
		// is rendered.
		CardAnchor.transform.parent.gameObject.camera.enabled = bEnable;
	}
}
