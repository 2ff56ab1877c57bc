/*
 * List row for a normal quest. It shows the title, prize, progress, state icons and a new mark,
 * can open the detail dialog, and handles reward receipt. After a received reward's prize dialog
 * is closed, ReloadDelegate is asked to reload, and the dialog is destroyed once that reload
 * reports back. The detail dialog sets ReloadDelegate to its own Reload.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class View_Listitem_SecretaryWishNormal : MCView
{
    public GameObject ProgressPanel;
	
	public System.Action<PELDETRO.SecretaryWish.QuestData> DidTapDetailDelegate;
	public System.Action<System.Action> ReloadDelegate;
	
	PELDETRO.SecretaryWish.QuestData data;
	public PELDETRO.SecretaryWish.QuestData Data { get { return data; } }

    Animation iconAnimation;

	protected override void OnDestroy ()
	{
		DidTapDetailDelegate = null;
		ReloadDelegate = null;
		base.OnDestroy ();
	}
	
	/// <summary>
	/// Stores the quest; InitDisp then sets up the lookups and fills every field.
	/// </summary>
	public void Init(PELDETRO.SecretaryWish.QuestData data)
	{
		this.data = data;
		InitDisp();
	}
	
	void InitDisp()
	{
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();
		Labels["PGM_QuestTitle"].text = data.Title;
		Labels["PGM_PrizeName"].text = data.Prize.NameWithCount;
        var sprite = Sprites["Icon_Item"];
        sprite.enabled = false;
		// Supervisor-card atlases arrive through a callback that ignores results after
		// destruction. Coach cards get their atlas directly, and other kinds keep the prefab's
		// atlas. The icon is re-enabled at once in every case.
		if(data.Prize.Category == PELDETRO.ItemCategory.SupervisorCard)
		{
            YTSApp.SharedInstance.CardAssets.SetSupervisorCardSmall((atlas)=>
            {
                if (IsDestroyed)
                {
                    return;
                }
                if (atlas != null)
                {
                    sprite.atlas = atlas;
                    sprite.spriteName = PELDETRO.SecretaryWish.QuestData.GetPrizeSpriteName(data.Prize.ID);
                }
            });
		}
		else
		{
			if(data.Prize.Category.IsKindCoach())
			{
				sprite.atlas = YTSApp.SharedInstance.CardAssets.GetCoachCardSmall(data.Prize.ID);
			}
			sprite.spriteName= PELDETRO.SecretaryWish.QuestData.GetPrizeSpriteName(data.Prize.ID);
		}
        sprite.enabled = true;
		
		Buttons["PrizeButton"].gameObject.SetActive(data.State == PELDETRO.SecretaryWish.QuestState.Achieved);		// 報酬受取ボタン表示
		// The cleared icon shows for every state except ReceivedOrder. ReceivedOrder is the only
		// state that shows progress text; all others hide the progress panel.
		Sprites["Icon_Cleared"].gameObject.SetActive(!(data.State == PELDETRO.SecretaryWish.QuestState.ReceivedOrder));		// 報酬受取済みアイコン表示
	
		if(data.State == PELDETRO.SecretaryWish.QuestState.ReceivedOrder)
		{
			Labels["PGM_Progress"].text = string.Format(Localization.instance["SECRETARY_WISH_ACHIEVEMENT"], data.CurrentAchievementNum, data.MaxAchievementNum);
		}
		else
		{
			HideProgress();
		}

		if(data.IsDispIcon)
			Sprites["Icon_Ball"].spriteName = data.GetQuestIconSpriteName();
		else
			Sprites["Icon_Ball"].gameObject.SetActive(false);

        // The new mark is limited to non-event quests whose reward is not yet received.
        bool bDispNewIcon = (!data.IsEvent && data.State != PELDETRO.SecretaryWish.QuestState.ReceivedReward && data.IsNew);
        Sprites["Icon_New"].gameObject.SetActive(bDispNewIcon);
	}
	
	public void DisableDetailButton()
	{
		// A DetailButton without a collider is left as it is.
		var collider = Buttons["DetailButton"].collider;
		if(collider == null)
			return;
		collider.enabled = false;
	}
	
	public void PlayAnimation()
	{
		// Caches the first Animation found on this row or its children. IsPlayAnimation reports
		// false until one has been found here.
		iconAnimation = GetComponentInChildren<Animation>();
		if(iconAnimation == null)
			return;
		
		iconAnimation.Play();
	}
	
	public bool IsPlayAnimation()
	{
		if(iconAnimation == null)
			return false;
		
		return iconAnimation.isPlaying;
	}
	
	void HideProgress()
	{
        ProgressPanel.SetActive(false);
        Labels["PGM_Progress"].gameObject.SetActive(false);
	}
	
	void DidTapDetail()
	{
		if(DidTapDetailDelegate != null)
			DidTapDetailDelegate(data);
	}
	
	/// <summary>
	/// Error codes get no special handling here; an error response only unlocks input.
	/// </summary>
	void DidTapReceiveReward()
	{
		MCUIManager.SharedInstance.LockInput = true;
		var request = data.ToReceiveRewardRequest ();
		request.ConnectToServer((res) => {
			MCUIManager.SharedInstance.LockInput = false;
			if(!IsDestroyed && !res.IsError)
			{
				var recvRo = res.ResultObjects.Find(o => o.Key == ServerClassCode.RocQuestReceiveReward).Value as RocQuestReceiveReward;
				if(recvRo == null)
				{
					YTSNetManager.DispInvalidROErrorDialog();
				}
				else
				{
					DispReceivePrizeDiualog(recvRo);
				}
			}
		});
	}
	
	void DispReceivePrizeDiualog(RocQuestReceiveReward ro)
	{
		var dlg = View_Dialog_SecretaryWishPrize.Create();
		dlg.Init(ro.RewardItemList);
		// The prize dialog is destroyed inside the reload callback, so it stays up until the
		// reload completes.
		dlg.CloseDelegate = () => {
			if(ReloadDelegate != null)
			{
				ReloadDelegate(()=> { 
					Destroy(dlg.gameObject);
				});
			}
		};
	}
}
