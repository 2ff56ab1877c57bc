/*
 * Child event quest row. After the shared base setup, it shows the prize button and cleared icon
 * only when the quest is achieved, and always shows current against maximum progress.
 */
using PELDETRO;
using UnityEngine;
using PELDETRO.SecretaryWish;

public class View_Listitem_SecretaryWishEvent_Child : View_Listitem_SecretaryWishEvent
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init(QuestData data, SecretaryWishData commonData)
	{
		InitInternal(data, commonData);
		
		InitDisp();
	}
	
	void InitDisp()
	{
		var achievement = (Data.State == QuestState.Achieved);
		
		Buttons["PrizeButton"].gameObject.SetActive(achievement);
		Sprites["Icon_Cleared"].gameObject.SetActive(achievement);
		Labels["PGM_Progress"].text = string.Format(Localization.instance ["SECRETARY_WISH_ACHIEVEMENT"], Data.CurrentAchievementNum, Data.MaxAchievementNum);
	}
}
