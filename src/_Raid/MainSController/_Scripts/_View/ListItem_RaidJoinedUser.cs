/*
 * List item that shows one raid participant: Init stores the user info, gathers its labels,
 * sprites and buttons, then fills sprites, labels and a leader card from that info. The second
 * Init also keeps a callback that the Thanks button passes this item to, and it hides that button
 * on the local player's own row. The leader card is made asynchronously and attached to CardAnchor
 * when ready.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Raid;
using PELDETRO.Net;

public class ListItem_RaidJoinedUser : YTSView
{
	public GameObject CardAnchor;

	public RaidUserInfo UserInfo {get; private set;}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(RaidUserInfo user)
	{
		UserInfo = user;

		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();
		
		InitInternalSFLabel();

		InitDispSprite();
		InitDispLabel();
	}

	public void Init(RaidUserInfo user, Action<ListItem_RaidJoinedUser> didTapThanks)
	{
		m_didTapThanks = didTapThanks;
		UserInfo = user;

		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();
		InitInternalSFLabel();

		InitDispSprite();
		InitDispLabel();

		if(UserInfo.PlayerID == YTSApp.SharedInstance.MyUser.Info.Static.PlayerId)
		{
			HideThanksButton();
		}
	}


	/// <summary>
	/// Sets the sprite.
	/// </summary>
	void InitDispSprite()
	{
		// Each sprite and label is set only if the prefab has it, so the same script serves item
		// prefabs that lack some of them.
		if(Sprites.ContainsKey("TeamRank"))
		{
			Sprites["TeamRank"].spriteName = UserInfo.TeamRank.ToSpriteName();
		}
		if(Sprites.ContainsKey("MainBg"))
		{
			Sprites["MainBg"].spriteName = UserInfo.OwnerClass.GetListItemBGSpriteName();
		}

		if(CardAnchor != null) 
		{
			CardSmall.CreateForSprite(new PlayerCard(UserInfo.LeaderCardID), 
			                          UserInfo.IsLeaderBurst, 
			                          delegate (CardSmall card) {
				// The card may arrive after this item is gone; in that case it is destroyed
				// instead of being attached to a missing anchor.
				if(IsDestroyed) 
				{
					GameObject.Destroy(card.gameObject);
				} 
				else 
				{
					MCUIManager.AddChild( CardAnchor, card.gameObject );
				}
			});
		}
	}

	/// <summary>
	/// 表示用のラベルを設定する
	/// </summary>
	void InitDispLabel()
	{
		if(Labels.ContainsKey("PGM_TeamLevel"))
		{
			Labels["PGM_TeamLevel"].text = UserInfo.TeamLevel.ToString();
		}
		if(Labels.ContainsKey("PGM_LeagueLevel"))
		{
			Labels["PGM_LeagueLevel"].text = UserInfo.GetStrLeagueLv();
		}
		if(Labels.ContainsKey("PGM_TotalDamage"))
		{
			Labels["PGM_TotalDamage"].text = UserInfo.DamageTotal.ToString();
		}
		if(Labels.ContainsKey("PGM_TotalBattle"))
		{
			Labels["PGM_TotalBattle"].text = UserInfo.AttackCount.ToString();
		}

		if(SFLabels.ContainsKey("PGM_TeamName"))
		{
			SFLabels["PGM_TeamName"].Text = UserInfo.TeamName;
		}
		if(SFLabels.ContainsKey("PGM_OwnerName"))
		{
			SFLabels["PGM_OwnerName"].Text = UserInfo.OwnerName;
		}
	}

	/// <summary>
	/// Thanksボタンを表示したまま選択不可状態にする
	/// </summary>
	public void DisableThanksButton()
	{
		if(Buttons.ContainsKey("ThanksButton"))
		{
			Buttons["ThanksButton"].SetEnable(false);
		}
	}


	/// <summary>
	/// Thanksボタンを非表示にする
	/// </summary>
	public void HideThanksButton()
	{
		if(Buttons.ContainsKey("ThanksButton"))
		{
			Buttons["ThanksButton"].gameObject.SetActive(false);
		}
	}


	#region -
	#region Event

	void DidTapUserPage()
	{
	}

	/// <summary>
	/// Does nothing when the item was set up with the one-argument Init, since no callback was
	/// stored.
	/// </summary>
	void DidTapThanks()
	{
		if(m_didTapThanks != null)
		{
			m_didTapThanks(this);
		}
	}
	#endregion
	#endregion

	#region - 

	Action<ListItem_RaidJoinedUser> m_didTapThanks;

	#endregion -
}
