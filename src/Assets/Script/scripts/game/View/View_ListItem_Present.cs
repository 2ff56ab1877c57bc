/*
 * One row of the present list. Create instantiates a cached prefab, and Init stores the item and
 * mode and binds the prefab's labels, sprites and buttons. Start, once an item exists, fills in
 * texts and shows either a card icon for player cards or item info for everything else. Taps
 * forward the item to delegates set by the owning screen. Optional elements are checked with
 * ContainsKey because receipt prefabs reuse this view.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;

public class View_ListItem_Present : MCView
{
	public System.Action<PresentItem> DidTapReceiptDelegate;

	public System.Action<PresentItem> DidTapSubActionDelegate;

	/// <summary>
	/// Loaded on the first Create and shared by every row. Dispose drops it, so the next Create
	/// reloads it.
	/// </summary>
	private static UnityEngine.Object Prefab;

	private PresentItem m_item;

	private CardSmall m_cardIcon;

	private PresentBoxData.Mode m_nowMode;

	public static View_ListItem_Present Create()
	{
		if (Prefab == null)
		{
			Prefab = Resources.Load("_PresentBox/ListItem_Present");
		}
		return (Object.Instantiate(Prefab) as GameObject).GetComponent<View_ListItem_Present>();
	}

	public static void Dispose()
	{
		Prefab = null;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Binding here lets callers use Labels right after Init, as InitListItemPointReceipt does.
	/// Start also waits for m_item set here.
	/// </summary>
	public void Init(PresentItem item, PresentBoxData.Mode nowMode)
	{
		m_item = item;
		m_nowMode = nowMode;
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();
	}

	private IEnumerator Start()
	{
		while (m_item == null)
		{
			yield return null;
		}
		Init();
		InitLabel();
		if (m_item.TypeName == TemplateIDType.PlayerCard)
		{
			Init(m_item, m_item.GetCardSkill());
		}
		else
		{
			Init(m_item.GetItemInfo());
		}
		InitButton();
	}

	/// <summary>
	/// Removes any earlier card icon and re-shows the item sprite, which the card path hides.
	/// </summary>
	private void Init()
	{
		if (m_cardIcon != null)
		{
			Object.Destroy(m_cardIcon.gameObject);
			m_cardIcon = null;
		}
		Sprites["ItemIcon"].gameObject.SetActive(true);
	}

	private void InitLabel()
	{
		Labels["PGM_TitleText"].text = m_item.TitleText;
		Labels["PGM_SenderText"].text = m_item.SenderName;
		if (Labels.ContainsKey("PGM_MessageText"))
		{
			Labels["PGM_MessageText"].text = m_item.MessageText;
		}
		if (Labels.ContainsKey("PGM_DeleteTime"))
		{
			// Dashes stand in when the item has no delete date.
			Labels["PGM_DeleteTime"].text = (m_item.IsHaveDeleteDate ? m_item.DeleteDate : "--------------");
		}
	}

	/// <summary>
	/// Reuses or adds the item info component. Its name label is overwritten after it finishes
	/// initializing, and indicators that apply only to cards are hidden.
	/// </summary>
	private void Init(Item item)
	{
		View_ListItem_ItemInfo view_ListItem_ItemInfo = base.gameObject.GetComponent<View_ListItem_ItemInfo>();
		if (view_ListItem_ItemInfo == null)
		{
			view_ListItem_ItemInfo = base.gameObject.AddComponent<View_ListItem_ItemInfo>();
		}
		view_ListItem_ItemInfo.Init(item);
		StartCoroutine(InitAfter(view_ListItem_ItemInfo));
		if (Sprites.ContainsKey("Protect"))
		{
			Sprites["Protect"].enabled = false;
		}
		if (Sprites.ContainsKey("Condition"))
		{
			Sprites["Condition"].enabled = false;
		}
		if (Sprites.ContainsKey("TokkouIcon"))
		{
			Sprites["TokkouIcon"].enabled = false;
		}
		if (Buttons.ContainsKey("ConditionButton"))
		{
			Buttons["ConditionButton"].SetEnable(false);
		}
	}

	private void Init(PresentItem item, PlayerSkill skill)
	{
		PlayerCard cardInfo = item.GetCardInfo();
		// Shows "FullName (rarity full name)".
		Labels["PGM_nameText"].text = string.Format("{0} ({1})", cardInfo.FullName, cardInfo.Rarity.GetFullName());
		Sprites["SkillIcon"].enabled = skill.IsHaveSkillOneOrMore;
		if (Sprites.ContainsKey("Protect"))
		{
			Sprites["Protect"].enabled = PELDETRO.Config.ProtectCard.ProtectSettingHelper.IsOn(cardInfo.RarityRaw);
		}
		if (Sprites.ContainsKey("Condition"))
		{
			Sprites["Condition"].enabled = item.HasValidSpecialEffect;
		}
		if (Sprites.ContainsKey("TokkouIcon"))
		{
			Sprites["TokkouIcon"].enabled = item.HasValidSpecialEffect;
		}
		if (Buttons.ContainsKey("ConditionButton"))
		{
			Buttons["ConditionButton"].SetEnable(item.HasValidSpecialEffect);
		}
		GameObject parentGo = Sprites["ItemIcon"].transform.parent.gameObject;
		Sprites["ItemIcon"].gameObject.SetActive(false);
		// The icon loads asynchronously under the item sprite's parent. If the row is destroyed
		// first, the icon is destroyed instead of attached.
		CardSmall.CreateForSprite(cardInfo, delegate(CardSmall card)
		{
			if (base.IsDestroyed)
			{
				Object.Destroy(card.gameObject);
			}
			else
			{
				m_cardIcon = card;
				MCUIManager.AddChild(parentGo, card.gameObject);
			}
		});
	}

	private IEnumerator InitAfter(View_ListItem_ItemInfo listItem)
	{
		// Waits for the item info component to finish, so its own name text does not overwrite the
		// count variant set below.
		while (!listItem.IsInitEnd)
		{
			yield return null;
		}
		listItem.Labels["PGM_nameText"].text = m_item.GetItemInfo().NameWithCount;
	}

	private void InitButton()
	{
		// Whole and Item modes hide the sub action button. SecretScout and PlayerCard label it
		// with "PRESENTBOX_BUTTON_" plus the mode name, for example
		// "PRESENTBOX_BUTTON_PlayerCard".
		switch (m_nowMode)
		{
		case PresentBoxData.Mode.Whole:
		case PresentBoxData.Mode.Item:
			if (Buttons.ContainsKey("SubActionButton"))
			{
				Buttons["SubActionButton"].gameObject.SetActive(false);
			}
			break;
		case PresentBoxData.Mode.SecretScout:
			if (Labels.ContainsKey("PGM_SubActionLabel"))
			{
				Labels["PGM_SubActionLabel"].text = Localization.instance["PRESENTBOX_BUTTON_" + m_nowMode.ToString()];
			}
			break;
		case PresentBoxData.Mode.PlayerCard:
			if (Labels.ContainsKey("PGM_SubActionLabel"))
			{
				Labels["PGM_SubActionLabel"].text = Localization.instance["PRESENTBOX_BUTTON_" + m_nowMode.ToString()];
			}
			break;
		}
	}

	private void DidTapReceipt()
	{
		// Taps before an item or delegate is assigned are ignored.
		if (m_item != null)
		{
			if (DidTapReceiptDelegate != null)
			{
				DidTapReceiptDelegate(m_item);
			}
		}
	}

	private void DidTapSubAction()
	{
		if (m_item != null)
		{
			if (DidTapSubActionDelegate != null)
			{
				DidTapSubActionDelegate(m_item);
			}
		}
	}

	private void DidTapCondition()
	{
		if (m_item.HasValidSpecialEffect)
		{
			View_DialogSpecialEffectDetail.OpenWebView(m_item.SpecialEffectId, null);
		}
	}
}
