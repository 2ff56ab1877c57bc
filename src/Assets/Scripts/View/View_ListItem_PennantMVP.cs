/*
 * Shows one MVP entry in the awards display: player name, level, rarity, team name, five stat
 * columns and a small card image. InitDisp fills the labels from the server MVP record and formats
 * the first stat as an ERA for a pitcher or as a rate for a batter. CreateCaptainIcon then puts a
 * fresh card under cardAnchor in place of any earlier one.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// 表彰演出の MVP 1人分(選手・チーム・成績).
/// </summary>
public class View_ListItem_PennantMVP : PennantListItemView
{
	/// <summary>MVP フラグ : 投手</summary>
	const int FLAG_PITCHER = 2;

	/// <summary>キャプテンカードの生成先</summary>
	public GameObject cardAnchor;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 表示の初期化
	/// </summary>
	/// <param name="roMvp">MVP 情報</param>
	/// <param name="pennantID">ペナントID(チーム名をローカルから引く)</param>
	public void InitDisp(RocMvp roMvp, int pennantID)
	{
		InitInternalLabel();
		InitInternalSFLabel();

		var card = new PlayerCard(roMvp.CardId);
		Labels["PGM_PlayerName"].text = card.FullName;
		Labels["PGM_Level"].text = string.Format(Localization.instance["CARD_LEVEL"], roMvp.CardLevel);
		Labels["PGM_Rarity"].text = card.Rarity.GetFullName();
		SFLabels["PGM_TeamName"].Text = PennantHelper.GetTeamNameFromCache(pennantID, roMvp.PlayerId, roMvp.NpcFlag);

		// Only a Flag of exactly 2 counts as a pitcher; any other value gets the batter
		// formatting.
		if (roMvp.Flag == FLAG_PITCHER)
		{
			// 防御率・対戦回数・奪三振・与四球・被本塁打
			Labels["PGM_Data01"].text = PennantHelper.ConvERAToDispString(roMvp.Value00);
		}
		else
		{
			// 打率・打数・安打・本塁打・打点
			Labels["PGM_Data01"].text = PennantHelper.ConvRealNumResultString(roMvp.Value00);
		}
		Labels["PGM_Data02"].text = roMvp.Value01.ToString();
		Labels["PGM_Data03"].text = roMvp.Value02.ToString();
		Labels["PGM_Data04"].text = roMvp.Value03.ToString();
		Labels["PGM_Data05"].text = roMvp.Value04.ToString();

		CreateCaptainIcon(card);
	}

	private void CreateCaptainIcon(PlayerCard playerCard)
	{
		if (cardAnchor == null)
		{
			return;
		}

		CardSmall before = cardAnchor.GetComponentInChildren<CardSmall>();
		if (before != null)
		{
			GameObject.Destroy(before.gameObject);
		}

		CardSmall.CreateForSprite(playerCard, (CardSmall card) => {
			// The card arrives through a callback that may run after this view is destroyed, and
			// in that case it must be thrown away rather than attached.
			if (IsDestroyed)
			{
				GameObject.Destroy(card.gameObject);
				return;
			}
			card.gameObject.SetActive(cardAnchor.activeSelf);
			MCUIManager.AddChild(cardAnchor, card.gameObject);
		});
	}
}
