/*
 * Shows the result of a special mix: rarity before and after, the new level and power, and six
 * ability values for the mixed card. Init stores the shared data and fills the display at once.
 * DidTap acts on the first tap only, either returning directly or, for an UltraStar base card,
 * first showing a dialog with the card camera off. BackSelectMode clears the shared data and sends
 * the player back to item selection if the mixed card still qualifies, otherwise to base
 * selection.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;

public class Screen_CardMixResultSpecial : MCView
{
	public GameObject CardAnchor;
	public Camera CardCamera;

	CardMixData m_commonData;
	bool m_bTap;

	protected override void OnDestroy()
	{ base.OnDestroy(); }

	public void Init(CardMixData data)
	{
		m_commonData = data;
		InitDisp(m_commonData.BaseCard, m_commonData.MixedBaseCard);
	}

	void InitDisp(OwnPlayerCard before, OwnPlayerCard after)
	{
		InitInternalLabel();
		InitInternalSprite();

		Labels["PGM_ResultText"].text = string.Format(Localization.instance["CARDMIX_SPECIAL_RESULT0"], after.FullName);
		Labels["PGM_Level"].text = after.Level.ToString();
		Labels["PGM_Power"].text = after.TotalPower.ToString();

		Labels["PGM_Rarity_Before"].text = before.Rarity.GetFullName();
		Labels["PGM_Rarity_After"].text = after.Rarity.GetFullName();

		// The secretary line depends on whether the mixed card still has a special evolution
		// available.
		string textKey = after.IsExistSpecialEvo ? "CARDMIX_RESULT_SECRETARY_5" : "CARDMIX_RESULT_SECRETARY_6";
		UILabelChangeSpeedExtension secretaryLabel = Labels["PGM_SecretaryMessage"].GetComponent<UILabelChangeSpeedExtension>();
		secretaryLabel.Play(Localization.instance[textKey]);

		// If the callback arrives after this view is destroyed, the card object is destroyed
		// instead of being attached.
		CardLarge.Create(after, (CardLarge obj) => {
			if (IsDestroyed) { Destroy(obj.gameObject); return; }
			MCUIManager.AddChild(CardAnchor, obj.gameObject);
		});

		if (after.IsTypePitcher)
		{
			InitDispAbilityUnit(0, PlayerAbility.FielderBatSkill, after);
			InitDispAbilityUnit(1, PlayerAbility.PitcherBall_Max, after);
			InitDispAbilityUnit(2, PlayerAbility.FielderBatPower, after);
			InitDispAbilityUnit(3, PlayerAbility.PitcherControl, after);
			InitDispAbilityUnit(4, PlayerAbility.FielderRun, after);
			InitDispAbilityUnit(5, PlayerAbility.PitcherMental, after);
		}
		else
		{
			InitDispAbilityUnit(0, PlayerAbility.FielderBatSkill, after);
			InitDispAbilityUnit(1, PlayerAbility.FielderBatPower, after);
			InitDispAbilityUnit(2, PlayerAbility.FielderRun, after);
			InitDispAbilityUnit(3, PlayerAbility.FielderThrow, after);
			InitDispAbilityUnit(4, PlayerAbility.FielderDefence, after);
			InitDispAbilityUnit(5, PlayerAbility.FielderMental, after);
		}
	}

	void InitDispAbilityUnit(int idx, PlayerAbility pa, OwnPlayerCard after)
	{
		Labels["PGM_Label" + idx].text = OwnPlayerCard.GetAbilityStr(pa, after.IsTypePitcher);
		Labels["PGM_Data" + idx].text = after.GetAbility(pa).ToString();
		Sprites["Rank" + idx].spriteName = after.GetAbilityRank(pa).ToSpriteName();
	}

	void DidTap()
	{
		if (m_bTap) { return; }
		m_bTap = true;

		// The rarity check uses the base card from before the mix, not the mixed result.
		if (m_commonData.BaseCard.RarityRaw != CardRarityRaw.UltraStar)
		{ StartCoroutine("BackSelectMode"); }
		else
		{
			// UltraStarのカードを合成した時のみ演出処理

			// 演出中はカードのカメラを止める
			CardCamera.enabled = false;

			// クリックしたらカメラを復活させる
			GameObject win = Instantiate(Resources.Load("_CardMix/Dialog_CardMixSpecialResultUS") as GameObject) as GameObject;
			// The camera is restored and the return starts only when the dialog reports a tap, so
			// without that tap the screen stays put.
			win.GetComponent<View_DialogTapClose>().DidTapEvent += () => {
				CardCamera.enabled = true;
				StartCoroutine("BackSelectMode");
			};
		}
	}

	IEnumerator BackSelectMode()
	{
		yield return new WaitForSeconds(0.5f);
		// The mixed card is read before Clear, and it is assigned back as the base card only when
		// item selection can continue with it.
		OwnPlayerCard card = m_commonData.MixedBaseCard;
		m_commonData.Clear();

		bool bRepeat = CardMixHelper.IsSelectableSpecialBaseCardByItem(card);

		if (bRepeat){ m_commonData.BaseCard = card; m_commonData.ChangeScreen(CardMixData.Screen.SelectItem); }
		else m_commonData.ChangeScreen(CardMixData.Screen.SelectBase);
	}
}
