/*
 * Base list item for event quests, shared by parent and child rows. It fills the title, prize,
 * background and new icon from QuestData and handles reward receipt. A successful receipt shows
 * the prize dialog and, on close, reports this row through DidReceivedPrizeDelegate. An expired or
 * out-of-term reward instead asks the shared SecretaryWishData to switch to the Event category.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.SecretaryWish;


public class View_Listitem_SecretaryWishEvent : MCView 
{
	public QuestData Data { get; private set; }
	protected SecretaryWishData CommonData;

	public System.Action<View_Listitem_SecretaryWishEvent> DidReceivedPrizeDelegate;	// 親子共にここを通る

	protected override void OnDestroy()
	{
		Data = null;
		DidReceivedPrizeDelegate = null;
		base.OnDestroy();
	}

	/// <summary>
	/// Subclasses call this first. It runs the base InitDisp, after which their own same-named
	/// private InitDisp adds the parent or child parts.
	/// </summary>
	protected void InitInternal(QuestData data, SecretaryWishData commonData)
	{
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();
		Data = data;
		CommonData = commonData;
		InitDisp();
	}
	
	void InitDisp()
	{
		Sprites["MainBg"].spriteName = GetBgName();
		Labels["PGM_QuestTitle"].text = Data.Title;
		Labels["PGM_PrizeName"].text = Data.Prize.NameWithCount;
        var sprite = Sprites["Icon_Item"];
        sprite.enabled = false;
		if(Data.Prize.Category == PELDETRO.ItemCategory.SupervisorCard)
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
                    sprite.spriteName = PELDETRO.SecretaryWish.QuestData.GetPrizeSpriteName(Data.Prize.ID);
                }
            });

		}
		else
		{
			if(Data.Prize.Category.IsKindCoach())
			{
				sprite.atlas = YTSApp.SharedInstance.CardAssets.GetCoachCardSmall(Data.Prize.ID);
			}
			sprite.spriteName= PELDETRO.SecretaryWish.QuestData.GetPrizeSpriteName(Data.Prize.ID);
		}
        sprite.enabled = true;

		Sprites["Icon_New"].gameObject.SetActive(Data.IsNew);
	}

	/// <summary>
	/// Parent rows use BgDay1 or BgEv1 and child rows use BgDay2 or BgEv2, with the Day variant
	/// chosen for daily event quests.
	/// </summary>
	string GetBgName()
	{
		if(Data.IsParent)
		{
			return Data.Type == QuestType.DailyEvent ? "BgDay1" : "BgEv1";
		}
		else
		{
			return Data.Type == QuestType.DailyEvent ? "BgDay2" : "BgEv2";
		}
	}

	/// <summary>
	/// Input stays locked until the server answers. The expiration and out-of-term codes are
	/// checked before IsDestroyed, so the category switch is requested even if this row is gone,
	/// and its result is ignored.
	/// </summary>
	protected void DidTapReceiveReward()
	{
		MCUIManager.SharedInstance.LockInput = true;
		var request = Data.ToReceiveRewardRequest ();
		request.ConnectToServer((res) => {
			MCUIManager.SharedInstance.LockInput = false;
			if(res.ResultCode == ServerResultCode.ERR_QUEST_RECEIVE_REWARD_EXPIRATION ||
				res.ResultCode == ServerResultCode.ERR_QUEST_QUEST_NOT_TERM)
			{
				CommonData.ChangeCategory(PELDETRO.SecretaryWish.QuestCategory.Event, bSuccess => {
					// do nothing
				});
			}
			else if(!IsDestroyed && !res.IsError)
			{
				// When the response carries no RocQuestReceiveReward, the invalid-result error
				// dialog is shown instead of the prize.
				var recvRo = res.ResultObjects.Find(o => o.Key == ServerClassCode.RocQuestReceiveReward).Value as RocQuestReceiveReward;
				if(recvRo == null)
				{
					YTSNetManager.DispInvalidROErrorDialog();
				}
				else
				{
					DispReceivePrizeDialog(recvRo);
				}
			}
		});
	}
	
	/// <summary>
	/// The row is reported before the dialog is destroyed, and the report passes this row itself.
	/// </summary>
	void DispReceivePrizeDialog(RocQuestReceiveReward ro)
	{
		var dlg = View_Dialog_SecretaryWishPrize.Create();
		dlg.Init(ro.RewardItemList);
		dlg.CloseDelegate = () => {
			if(DidReceivedPrizeDelegate != null)
				DidReceivedPrizeDelegate(this);
			Destroy(dlg.gameObject);
		};
	}
}
