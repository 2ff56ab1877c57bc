/*
 * A row for one gained card, showing player info, a special-effect marker and an optional hold
 * checkbox. Ticking the box writes the choice back to the card data. The card image is created
 * asynchronously and parented under CardAnchor.
 */
using UnityEngine;
using System;


namespace PELDETRO.StepUpGacha
{
	public class View_ListItem_StepUpGacha_GainCard : MCView
	{
		public Action DidTapCheckDelegate;

		public GameObject CardAnchor;
		public BoxCollider CheckButton;
		
		public bool IsChecked
		{
			get
			{
				// The checked state lives only in the CheckMark sprite's enabled flag, and the
				// setter does nothing while the checkbox is disabled.
				return Sprites["CheckMark"].enabled;
			}
			set
			{
				if (!bEnableCheckBox)
				{
					return;
				}
				Sprites["CheckMark"].enabled = value;
			}
		}

		public void Init(StepUpGachaGainCardData gainCard)
		{
			InitInternalSprite();
			InitInternalButton();
			
			this.gainCard = gainCard;

			View_PlayerInfo playerInfo = gameObject.GetComponent<View_PlayerInfo>();
			playerInfo.InitDisp(gainCard.Player);

			Sprites["Condition"].enabled = gainCard.Player.IsEnableSpecialEffect;
			Buttons["ConditionButton"].gameObject.SetActive(gainCard.Player.IsEnableSpecialEffect);

			// The checkbox starts disabled; callers enable it with SetEnableCheckBox.
			SetEnableCheckBox(false);

			CardSmall.CreateForDetailButton(gainCard.Player, card => {
				// If the row is destroyed before the card image arrives, the image is destroyed
				// rather than attached. Otherwise it replaces any earlier card and matches
				// CardAnchor's active state.
				if (IsDestroyed)
				{
					UnityEngine.Object.Destroy(card.gameObject);
					return;
				}
				DestroyCard();

				cardObj = card.gameObject;
				cardObj.SetActive(CardAnchor.activeInHierarchy);
				MCUIManager.AddChild(CardAnchor, cardObj);
			});
		}

		protected override void OnDestroy()
		{
			DestroyCard();
			DidTapCheckDelegate = null;
			
			base.OnDestroy();
		}

		private void DestroyCard()
		{
			if (cardObj != null)
			{
				UnityEngine.Object.Destroy(cardObj);
			}
		}

		public void SetEnableCheckBox(bool bEnabled)
		{
			bEnableCheckBox = bEnabled;
			CheckButton.enabled = bEnabled;
			if (Sprites != null)
			{
				// When enabled, the mark reflects the card's IsHold; when disabled, the mark and
				// the box are both hidden.
				Sprites["CheckMark"].enabled = (bEnabled == true ? gainCard.IsHold : false);
				Sprites["CheckBox"].enabled = bEnabled;
			}
		}

		private void DidTapCheck()
		{
			if (!bEnableCheckBox)
			{
				return;
			}
			
			// The new state is passed to gainCard before listeners are told.
			IsChecked = !IsChecked;
			gainCard.UpdateCardState(IsChecked);

			if (DidTapCheckDelegate != null)
			{
				DidTapCheckDelegate();
			}
		}

		private void DidTapCondition()
		{
			if (gainCard.Player.IsEnableSpecialEffect)
			{
				View_DialogSpecialEffectDetail.OpenWebView(gainCard.Player.SpecialEffect, null);
			}
		}

		private bool bEnableCheckBox;
		private StepUpGachaGainCardData gainCard;
		private GameObject cardObj;
	}
}
