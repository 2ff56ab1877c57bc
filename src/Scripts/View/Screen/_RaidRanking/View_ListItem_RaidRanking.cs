/*
 * One row of the raid ranking list. Init stores the server entry and the ranking type; Start waits
 * for them and fills in names, levels, rank and points. On the next frame it requests the leader
 * card icon and attaches it under CardAnchor. Tapping the row passes the entry to DidTapBodyEvent.
 */
using System.Collections;
using UnityEngine;
using PELDETRO.OwnerVersus;
using PELDETRO.Raid;
using PELDETRO;
using System;

public class View_ListItem_RaidRanking : YTSView
{
	#region SerializeField

	public GameObject CardAnchor;

	#endregion SerializeField
	/// <summary>
	/// リスト項目選択時の通知ハンドラ
	/// </summary>
	public Action<PELDETRO.Net.RocRaidRankingInfo> DidTapBodyEvent;

	// 通信よりセットされる情報
	PELDETRO.Net.RocRaidRankingInfo m_ro;

	// タイプ
	RaidRankingPageInfo.FilterType m_type;

	protected override void OnDestroy()
	{
		// Clears the handler the owning screen attached, so this item no longer refers to it.
		DidTapBodyEvent = null;
		base.OnDestroy();
	}

	/// <summary>
	/// 外部データを格納する
	/// </summary>
	public void Init(PELDETRO.Net.RocRaidRankingInfo ro, RaidRankingPageInfo.FilterType type)
	{
		m_ro = ro;
		m_type = type;
	}

	/// <summary>
	/// フレーム開始直前
	/// </summary>
	IEnumerator Start()
	{
		while (m_ro == null)
		{
			yield return null;
		}

		InitInternalLabel();
		InitInternalSprite();
		InitInternalSFLabel();

		// 表示
		InitDisp();

		yield return null;

		// カードアイコン表示
		CardSmall.CreateForSprite(new PlayerCard(m_ro.LeaderCardId), (m_ro.AbExpCount != 0), (card) =>
		{
			// The icon arrives asynchronously; if the row was destroyed in the meantime, the new
			// card is destroyed instead of being attached.
			if (IsDestroyed)
			{
				Destroy(card.gameObject);
			}
			else
			{
				MCUIManager.AddChild(CardAnchor, card.gameObject);
			}
		});
	}

	/// <summary>
	/// 表示初期化
	/// </summary>
	void InitDisp()
	{
		// 名前
		if (SFLabels.ContainsKey("PGM_OwnerName"))
		{
			// The name labels may be missing from the prefab, so each is checked first; the labels
			// below are expected to exist.
			SFLabels["PGM_OwnerName"].Text = m_ro.OwnerName;
		}
		// チーム名
		if (SFLabels.ContainsKey("PGM_TeamName"))
		{
			SFLabels["PGM_TeamName"].Text = m_ro.TeamName;
		}

		// リーグレベル
		Labels["PGM_LeagueLevel"].text = m_ro.PennantLeagueLevel > 0 ? m_ro.PennantLeagueLevel.ToString() : "-";

		// チームレベル
		Labels["PGM_TeamLevel"].text = m_ro.Level.ToString();

		// 順位
		Labels["PGM_Ranking"].text = m_ro.Ranking.ToString();

		// 種別表示用項目（アイコン）
		Sprites["Icon"].spriteName = m_type == RaidRankingPageInfo.FilterType.EP ? "Item_EP_mini" : "Item_SK_mini";
		// 種別表示用項目(数値)
		Labels["PGM_Point"].text = m_ro.RankingPoint.ToString();

		// The owner class sets the row background, and a major class also hides the
		// Rival_RankingBg sprite.
		var ownerClassData = new OwnerVersusClassData(m_ro.OwnerClass);

		if (Sprites.ContainsKey("MainBg"))
		{
			Sprites["MainBg"].spriteName = ownerClassData.GetListItemBGSpriteName();
		}

		if (ownerClassData.IsClassMajor && Sprites.ContainsKey("Rival_RankingBg"))
		{
			Sprites["Rival_RankingBg"].enabled = false;
		}
	}

	/// <summary>
	/// 項目選択時
	/// </summary>
	void DidTapBody()
	{
		if (DidTapBodyEvent != null)
		{
			DidTapBodyEvent(m_ro);
		}
	}
}
