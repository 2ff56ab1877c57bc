/*
 * Limit-break base selection with a switch between cards that can use player cards and cards that
 * can use items, plus an all-players checkbox. Both settings are static, so they carry over to
 * later instances of this screen. With the checkbox off, candidates qualify either way and the
 * switch narrows the filtered list to one kind. With it on, every card in ListAll is listed and
 * the switch button is disabled.
 */
using UnityEngine;
using System.Collections.Generic;
using PELDETRO;

public class Screen_CardMixSelectBase_Limit : Screen_CardMixSelectBase
{
	public UISwitch SubSwitch;
	public UIButton SwitchButton;
	public UICheckbox AllPlayerCheckBox;		//報酬獲得済のみ表示

	public static bool IsSwitchPlayer = true;	//スイッチの状態回復のため保存
	
	public static bool IsDispAllPlayer = false;

	protected override void OnDestroy()
	{
		//スイッチ削除
		if( SubSwitch != null ){
			SubSwitch.DidChangeEvent -= DidChangeSwitch;
		}

		base.OnDestroy();
	}

	protected override void InitInternal()
	{
		//スイッチの初期化
		if( SubSwitch != null ){
			// The left position means item mode: this passes !IsSwitchPlayer, and DidChangeSwitch
			// reads IsLeft back the same way, so the saved state is restored unchanged.
			SubSwitch.Switch(!IsSwitchPlayer, true);
			SubSwitch.DidChangeEvent += DidChangeSwitch;
		}

		AllPlayerCheckBox.isChecked = IsDispAllPlayer;
	}

	void DidChangeSwitch(UISwitch sender)
	{
		// スイッチOn = false / スイッチOff = true
		IsSwitchPlayer = !sender.IsLeft;
		UpdateDisp();
	}

	protected override string TitleText { get{ return Localization.instance["CARDMIX_LIMIT_TITLE"];}}
	protected override CardFilterType CardFilterType { get{ return CardFilterType.CardMixLimit; } }
	protected override string NoPlayerWarnText { get { return Localization.instance["CARDMIX_WARNING3"]; } }
	protected override OwnPlayerCard[] GetSelectablePlayerList()
	{
		// 報酬獲得済みを含めた場合はすべてのカードを対象に
		if (IsDispAllPlayer)
		{ return YTSApp.SharedInstance.MyUser.CardList.ListAll;}
		else
		{
			return System.Array.FindAll(
			YTSApp.SharedInstance.MyUser.CardList.List,
			i => (CardMixHelper.IsSelectableLimitBaseCard(i) || CardMixHelper.IsSelectableLimitBaseCardByItem(i)));
		}
	}

	protected override void DidApplyCardFilter()
	{
		base.DidApplyCardFilter();
		// 報酬獲得済みカードも表示する場合は選択可能にするフィルタを解除
		if (IsDispAllPlayer) { return; }
		
		if (IsSwitchPlayer)
		{ m_sortedCardList = System.Array.FindAll(m_sortedCardList, i => CardMixHelper.IsSelectableLimitBaseCard(i));}
		else
		{ m_sortedCardList = System.Array.FindAll(m_sortedCardList, i => CardMixHelper.IsSelectableLimitBaseCardByItem(i));}
	}

	protected override void OnCreateListItemPlayer (View_ListItem_Player_Base listitem, OwnPlayerCard card)
	{
		// Only cards that qualify in neither way get reasons, and such cards appear only in
		// all-players mode.
		if (!CardMixHelper.IsSelectableLimitBaseCard(card) && !CardMixHelper.IsSelectableLimitBaseCardByItem(card))
		{
			//UI上で選択できない場合は理由表示
			listitem.DispCardMixImpossibleReason(CardMixHelper.GetLimitUpImpossibleReasonTypeList(card));
		}
	}

	protected override void DidTapPlayer(OwnPlayerCard owner)
	{
		// Material-card selection is used only if the card qualifies for player-card limit break
		// and either the switch is on player cards or items cannot be used. Any other card,
		// including one that qualifies in neither way, goes to item selection.
		bool isSelectable = CardMixHelper.IsSelectableLimitBaseCard(owner) && (IsSwitchPlayer || !CardMixHelper.IsSelectableLimitBaseCardByItem(owner));

		m_commonData.BaseCard = owner;
		m_commonData.SelectMainLastPageIndex = m_pageSkip.PageIndex;  //素材モードに入る前に保存しないとまずい
		if(isSelectable){ m_commonData.ChangeScreen(CardMixData.Screen.SelectCard); }
		else
		{ m_commonData.ChangeScreen(CardMixData.Screen.SelectItem); }
	}

	void DidActivateAllPlayer(bool bOn)
	{
		// IsDispAllPlayer changes which list GetSelectablePlayerList returns, so the candidates
		// are reloaded and display restarts at page 0.
		IsDispAllPlayer = bOn;
		SwitchButton.SetEnable(!bOn);
		m_selectableCardList = GetSelectablePlayerList();
		UpdateDisp(0);
	}
}
