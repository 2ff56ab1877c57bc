/*
 * The burst main top screen. Start enables the card-detail state, waits for Init, opens the banner
 * and subscribes UpdateDisp to RocAbExpInfo changes. It then draws from the cached info.
 * UpdateDisp rebuilds the whole view each time: outside the event term it shows only a "not event"
 * overlay, and with no challenge yet it shows a pickup overlay. Otherwise it shows ranking, the
 * challenge title and the pickup cards. Tap handlers open the challenge or pickup dialogs, switch
 * mode, or go to the mypage. OnDestroy undoes the state flag and the subscription.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PELDETRO;
using PELDETRO.Burst;
using PELDETRO.Net;

public class Screen_BurstMainTop : YTSView
{
	public UIList List;

	public GameObject[] ChallengeTitleGOList;
	public GameObject NotEventNowPrefab;
	public GameObject NotPickupedPrefab;

	private BurstMainScreen m_commonData;

	private MCSimpleView m_notEventNowView;
	private MCSimpleView m_notPickupedView;

	protected override void OnDestroy()
	{
		View_CardDetail.LastDispState.IsEnable = false;
		RocAbExpInfo.DidChangeEvent -= UpdateDisp;
		base.OnDestroy();
	}
    /// <summary>
    /// Static, so the last rank shown survives this screen being destroyed and rebuilt; the rank
    /// arrow compares against it.
    /// </summary>
    static int RankingOld = 0;

	IEnumerator Start()
	{
		View_CardDetail.LastDispState.IsEnable = true;
		while(m_commonData == null){
			yield return null;
		}
		
		Screen_Banner.Open( this.transform.Find("_Banner"), Screen_Banner.Category.Burst, 96 );
		// Subscribed before the cache check, so a later change event can still redraw even if the
		// first read finds nothing.
		RocAbExpInfo.DidChangeEvent += UpdateDisp;

		var ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocAbExpInfo]
			as RocAbExpInfo;
		if( ro == null ){
			YTSNetManager.DispInvalidROErrorDialog();
			yield break;
		}

		UpdateDisp(ro);
	}

	public void Init(PELDETRO.Burst.BurstMainScreen data)
	{
		m_commonData = data;
		
		InitInternalLabel();
		InitInternalSprite();
	}

	private void UpdateDisp(RocAbExpInfo ro)
	{
		// Old overlays are removed first so repeated redraws from change events don't stack them.
		if( m_notEventNowView != null ){
			Destroy(m_notEventNowView.gameObject);
			m_notEventNowView = null;
		}
		if( m_notPickupedView != null ){
			Destroy(m_notPickupedView.gameObject);
			m_notPickupedView = null;
		}
		
		if( !BurstMainScreen.IsEventTerm ){
			m_notEventNowView = MCUIManager.CreateChild(this.gameObject, NotEventNowPrefab)
				.GetComponent<MCSimpleView>();
			m_notEventNowView.InitButton();
			// The button calls the handler by method name, so renaming DidTapMypage breaks this
			// button.
			m_notEventNowView.Buttons["MypageButton"].target = this.gameObject;
			m_notEventNowView.Buttons["MypageButton"].functionName = "DidTapMypage";

			return;
		}
		UpdateDispRanking(ro);

		if( ro.NowChallengeNum == 0 ){ //未ピックアップ
			m_notPickupedView = MCUIManager.CreateChild(this.gameObject, NotPickupedPrefab)
				.GetComponent<MCSimpleView>();
			m_notPickupedView.InitButton();
			m_notPickupedView.Buttons["PickupButton"].target = this.gameObject;
			m_notPickupedView.Buttons["PickupButton"].functionName = "DidTapPickup";

			return;
		}

		bool bMax = ro.NowChallengeNum == ro.MaxChallengeNum;
		// Example: NowChallengeNum 1 gives index 0 and 3 gives index 2; at max it is 4. The title
		// whose index matches is the one left active.
		int challengeNum = bMax ? 4 : ro.NowChallengeNum - 1;

		for (int i = 0; i < ChallengeTitleGOList.Length; i++) {
			ChallengeTitleGOList[i].SetActive(challengeNum == i);
		}
		

		List.ClearItems();

		var cardList = new List<OwnPlayerCard>(ro.PickupCardList.Length);
		var ownCardList = YTSApp.SharedInstance.MyUser.CardList.ListAll;

		// CardViewPriority gives indexes into PickupCardList in display order.
		foreach( var i in ro.CardViewPriority ) {
			var ownCard = new OwnPlayerCard(ro.PickupCardList[i]);
			// If the player already owns a card with the same Index, its pennant record is copied
			// onto the displayed card.
			var alreadyHasCard = System.Array.Find(ownCardList, x => x.Index == ownCard.Index);
			if (alreadyHasCard != null)
			{
				ownCard.PennantRecord.UpdateFrom(alreadyHasCard.PennantRecord);
			}
			cardList.Add(ownCard);
		}

		foreach( var ownCard in cardList ) {
			var view = List.CreateItem(View_ListItem_Player.Prefab).GetComponent<View_ListItem_Player>();
			view.Init(ownCard);
		}
		// The notes item is added after all cards, so it is always the last entry.
		var listItem = List.CreateItem(View_ListItem_SimpleNotes.Prefab).GetComponent<View_ListItem_SimpleNotes>();
		listItem.Init(Localization.instance["BURST_MAIN_TOP_NOTES_TITLE"],
		              Localization.instance["BURST_MAIN_TOP_NOTES_TEXT"]
		             );

		List.Reposition();
	}

	private void UpdateDispRanking(RocAbExpInfo ro)
	{
		Labels["PGM_BurstNum"].text = ro.ArousalCount.ToString(); //覚醒回数
		Labels["PGM_PlayerRank"].text = ro.Ranking.ToString();

		// Rank 0 means no rank: the icon is hidden and "-" is shown. Otherwise a lower number
		// means a better rank, e.g. 5 to 3 gives Up, and 5 to 7 gives Down.
		if (ro.Ranking == 0) {
			Sprites["RankIcon"].enabled = false;
			Labels["PGM_PlayerRank"].text = "-";
		}
		else if (RankingOld == 0) {
			Sprites["RankIcon"].spriteName = "RankIcon_Stay";
		}
		else if (ro.Ranking > RankingOld) {
			Sprites["RankIcon"].spriteName = "RankIcon_Down";
		}
		else if (ro.Ranking < RankingOld) {
			Sprites["RankIcon"].spriteName = "RankIcon_Up";
		}
		else {
			Sprites["RankIcon"].spriteName = "RankIcon_Stay";
		}
		// Stored after comparison so the next redraw compares against this rank.
		RankingOld = ro.Ranking;

	}

	private void DidTapRanking()
	{
		m_commonData.ChangeMode(BurstMainScreen.Mode.Ranking,
		                        delegate(bool bSuccess) {
		});
	}

	private void DidTapChallenge()
	{
		// The dialog fills itself in its own Start, so nothing is called on it here.
		var dialog = Dialog_BurstMainChallenge.Create();
	}
	
	private void DidTapPickup()
	{
		var dialog = Dialog_BurstMainPickup.Create();
		dialog.Init(true);
	}

	private void DidTapPickupAgain()
	{
		var dialog = Dialog_BurstMainPickup.Create();
		// false selects the "2" title and confirm texts, instead of the "1" texts used by
		// DidTapPickup.
		dialog.Init(false);
	}

	private void DidTapMypage()
	{
		YTSScreenNavigator.SharedInstance.GoToSceneMypage(delegate(bool bSuccess) {
		});
	}
}
