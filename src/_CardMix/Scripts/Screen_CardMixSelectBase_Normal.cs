/*
 * Normal-mix base selection: it lists cards that can be upgraded with player cards or with items.
 * A tap goes to material-card selection when player cards can be used, otherwise to item
 * selection.
 */
using PELDETRO;

public class Screen_CardMixSelectBase_Normal : Screen_CardMixSelectBase
{
	protected override string TitleText { get{ return Localization.instance["CARDMIX_NORMAL_TITLE"];}}
	protected override CardFilterType CardFilterType { get{ return CardFilterType.CardMixNormal; } }
	protected override string NoPlayerWarnText { get { return Localization.instance["CARDMIX_WARNING0"]; } }
	protected override OwnPlayerCard[] GetSelectablePlayerList()
	{ 
		//アイテムを素材とすることも一応OKに
		return System.Array.FindAll(
		YTSApp.SharedInstance.MyUser.CardList.List,
		i => (CardMixHelper.IsSelectableNormalBaseCard(i) || CardMixHelper.IsSelectableNormalBaseCardByItem(i)));
	}

	protected override void DidTapPlayer (OwnPlayerCard owner)
	{
		// A card that qualifies both ways always goes to card selection.
		bool isSelectable = CardMixHelper.IsSelectableNormalBaseCard(owner);

		m_commonData.BaseCard = owner;
		m_commonData.SelectMainLastPageIndex = m_pageSkip.PageIndex;  //素材モードに入る前に保存しないとまずい
		if(isSelectable){ m_commonData.ChangeScreen(CardMixData.Screen.SelectCard); }
		else
		{ m_commonData.ChangeScreen(CardMixData.Screen.SelectItem); }
	}
}
