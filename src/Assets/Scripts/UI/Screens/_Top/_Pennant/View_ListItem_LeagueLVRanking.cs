/*
 * One row of the league-level ranking list. Init only stores the row data. The Start coroutine
 * waits until that data is set, binds the labels and sprites, waits one more frame, and then asks
 * for a small card image, which arrives through a callback and is attached under CardAnchor.
 * DidTapBody passes the stored row to DidTapBodyEvent, which the ranking screen subscribes to.
 */
using System.Collections;
using System;
using UnityEngine;

public class View_ListItem_LeagueLVRanking : YTSView {
	public GameObject CardAnchor;
	public Action<PELDETRO.Net.RocPennantRankingInfo> DidTapBodyEvent;

	private PELDETRO.Net.RocPennantRankingInfo m_ro;

	protected override void OnDestroy() {
		DidTapBodyEvent = null;
		base.OnDestroy();
	}

	public void Init(PELDETRO.Net.RocPennantRankingInfo ro) {
		m_ro = ro;
	}

	private IEnumerator Start() {
		// Start may run before Init, so it checks every frame until the row data arrives.
		while (m_ro == null) {
			yield return null;
		}

		InitInternalLabel();
		InitInternalSprite();
		InitInternalSFLabel();
		InitDisp();

		yield return null;

		CardSmall.CreateForSprite(new PELDETRO.PlayerCard(m_ro.LeaderCardId), (m_ro.AbExpCount != 0), (CardSmall card) => {
			// The card can arrive after this row has been destroyed, for example after a page
			// change; in that case the card is destroyed instead of attached.
			if (this.IsDestroyed) {
				GameObject.Destroy(card.gameObject);
				return;
			}
			MCUIManager.AddChild(CardAnchor, card.gameObject);
		});
	}

	private void InitDisp() {
		//自分なら背景色を変える
		int myID = YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
		// The user's own row gets its own background even in the Premiere league; other Premiere
		// rows get the premier background, and every other row keeps the prefab's sprite.
		if (m_ro.PlayerId == myID) {
			Sprites["Linebg"].spriteName = "LineBg_Own2";
		} else if (m_ro.League == (int)PELDETRO.Pennant.PennantClass.Premiere ) {
			Sprites["Linebg"].spriteName = "LineBg_Premier";
		}

		//ﾗﾝｸ・ﾌｧﾝﾚﾍﾞﾙ・評価はつけたし
		Labels["PGM_Evaluation"].text = m_ro.RankingPoint.ToString();
		Labels["PGM_LeagueLevel"].text = m_ro.LeagueLevel.ToString();
		Labels["PGM_Ranking"].text = m_ro.Ranking.ToString();

		SFLabels["PGM_OwnerName"].Text = m_ro.OwnerName;
		SFLabels["PGM_TeamName"].Text = m_ro.TeamName;
	}

	private void DidTapBody() {
		if (DidTapBodyEvent != null) {
			DidTapBodyEvent(m_ro);
		}
	}
}
