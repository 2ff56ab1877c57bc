/*
 * Reward dialog shown after a quest reward is received. It displays the first reward item's name
 * with count and its icon, and plays a level-up sound. The close tap is only reported through
 * CloseDelegate, leaving destruction to the caller.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class View_Dialog_SecretaryWishPrize : MCView
{
	public static View_Dialog_SecretaryWishPrize Create()
	{
		var tmp = Instantiate(Resources.Load("_SecretaryWish/Dialog_SecretaryWishPrize") as GameObject) as GameObject;
		return tmp.GetComponent<View_Dialog_SecretaryWishPrize>();
	}
	
	protected override void OnDestroy()
	{
		CloseDelegate = null;
		base.OnDestroy();
	}

	/// <summary>
	/// rewardList must hold at least one entry, and only rewardList[0] is shown. The icon is
	/// disabled while its atlas and name are chosen and re-enabled right away. A supervisor-card
	/// atlas arrives later through the callback, which does nothing if the dialog has been
	/// destroyed meanwhile.
	/// </summary>
	public void Init(RocQuestReceiveRewardItem[] rewardList)
	{
		InitInternalLabel();
		InitInternalSprite();
		var rewardItemId = rewardList[0].RewardItemId;
		var rewardItemCount = rewardList[0].RewardItemCount;
		var prize = new PELDETRO.Item(rewardItemId, rewardItemCount);
		Labels["PGM_ItemName"].text = prize.NameWithCount;
        var sprite = Sprites["Icon_Item"];
        sprite.enabled = false;
		if(prize.Category == PELDETRO.ItemCategory.SupervisorCard)
		{
            YTSApp.SharedInstance.CardAssets.SetSupervisorCardSmall((atlas) =>
            {
                if (IsDestroyed)
                {
                    return;
                }
                if (atlas != null)
                {
                    sprite.atlas = atlas;
                    sprite.spriteName = PELDETRO.SecretaryWish.QuestData.GetPrizeSpriteName(prize.ID);
                }
            });
		}
		else
		{
			// Coach cards take their own atlas. Other kinds keep the prefab's atlas and only
			// change the sprite name.
			if(prize.Category.IsKindCoach())
			{
				sprite.atlas = YTSApp.SharedInstance.CardAssets.GetCoachCardSmall(prize.ID);
			}
			sprite.spriteName= PELDETRO.SecretaryWish.QuestData.GetPrizeSpriteName(prize.ID);
		}
        sprite.enabled = true;

        YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_LevelUp);
	}
	
	public System.Action CloseDelegate;
	
	void DidTapClose()
	{
		if(CloseDelegate != null)
		{
			CloseDelegate();
		}
	}
}
