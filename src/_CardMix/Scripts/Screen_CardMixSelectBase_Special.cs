/*
 * Special-mix base selection with a static all-players checkbox. By default it lists only cards
 * that can serve as a special base with items, while checkbox mode lists every card in ListAll and
 * marks the unusable ones with reasons. Every tap leads to item selection, whatever card was
 * chosen.
 */
using UnityEngine;
using PELDETRO;

public class Screen_CardMixSelectBase_Special : Screen_CardMixSelectBase
{
	public UICheckbox AllPlayerCheckBox;		//報酬獲得済のみ表示
	
	public static bool IsDispAllPlayer = false;

	protected override void InitInternal()
	{
		AllPlayerCheckBox.isChecked = IsDispAllPlayer;
	}
	
	protected override string TitleText { get{ return Localization.instance["CARDMIX_SPECIAL_TITLE"];}}
	protected override CardFilterType CardFilterType { get{ return CardFilterType.CardMixSpacial; } }
	protected override string NoPlayerWarnText { get { return Localization.instance["CARDMIX_WARNING11"]; } }
	protected override OwnPlayerCard[] GetSelectablePlayerList()
	{
		// 報酬獲得済みを含めた場合はすべてのカードを対象に
		if (IsDispAllPlayer)
		{ return YTSApp.SharedInstance.MyUser.CardList.ListAll; }
		else
		{
			return System.Array.FindAll(YTSApp.SharedInstance.MyUser.CardList.List, 
				i => CardMixHelper.IsSelectableSpecialBaseCardByItem(i));
		}
	}

	protected override void OnCreateListItemPlayer(View_ListItem_Player_Base listitem, OwnPlayerCard card)
	{
		// Cards failing this check only appear in all-players mode, since the default list already
		// excludes them.
		if (!CardMixHelper.IsSelectableSpecialBaseCardByItem(card))
		{
			//UI上で選択できない場合は理由表示
			listitem.DispCardMixImpossibleReason(CardMixHelper.GetSpecialImpossibleReasonTypeList(card));
		}
	}

	protected override void DidTapPlayer(OwnPlayerCard owner)
	{
		m_commonData.BaseCard = owner;
		m_commonData.SelectMainLastPageIndex = m_pageSkip.PageIndex;	//素材モードに入る前に保存しないとまずい
		m_commonData.ChangeScreen(CardMixData.Screen.SelectItem);
	}

	void DidActivateAllPlayer(bool bOn)
	{
		// Reloading is needed because the flag changes which list GetSelectablePlayerList returns;
		// display restarts at page 0.
		IsDispAllPlayer = bOn;
		m_selectableCardList = GetSelectablePlayerList();
		UpdateDisp(0);
	}
}
