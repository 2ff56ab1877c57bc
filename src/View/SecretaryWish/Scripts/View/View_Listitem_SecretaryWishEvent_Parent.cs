/*
 * Parent event quest row that can expand to show its child quest rows. Tapping it builds the child
 * items on demand and hands itself and DidExpansionProc to DidTapQuestChildDelegate. The expanded
 * flag only flips when DidExpansionProc is called. Child quests whose reward was already received
 * are filtered out on every read. A child that receives its reward leaves ChildrenList and
 * refreshes this row.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using PELDETRO;
using PELDETRO.SecretaryWish;

public class View_Listitem_SecretaryWishEvent_Parent : View_Listitem_SecretaryWishEvent
{
	public List<GameObject> ChildrenList { get; private set; }
	public GameObject ListitemChild;
	public GameObject GOProgress;
	public bool IsExpansionChild { get { return bExpansion; } }
	public System.Action<View_Listitem_SecretaryWishEvent_Parent, System.Action> DidTapQuestChildDelegate;
	
	/// <summary>
	/// Expanded state, set by Init, Reset, DidExpansionProc and the forced close in UpdateDisp.
	/// </summary>
	bool bExpansion;
	
	protected override void OnDestroy()
	{
		DidTapQuestChildDelegate = null;
		base.OnDestroy();
	}

	public void Init(QuestData data, SecretaryWishData commonData)
	{
		InitInternal(data, commonData);
		
		ChildrenList = new List<GameObject>();
		
		bExpansion = false;
		
		InitDisp();
	}
	
	void InitDisp()
	{
		Labels["PGM_Limit"].text = Data.TimeLimitStr;
		Sprites["QuestTitle"].spriteName = Data.Type == QuestType.DailyEvent ? "QuestTitle_Daily" : "QuestTitle_Event";
		UpdateDisp();
	}
	
	public void UpdateDisp()
	{
		bExpansion = IsExistChildQuest ? bExpansion : false;	// 子クエストが存在していない時は強制的に閉じる
		
		UpdateQuestButton(bExpansion);
		var achievement = (Data.State == QuestState.Achieved);
		Buttons["PrizeButton"].gameObject.SetActive(achievement);
		GOProgress.SetActive(!achievement);
		if(!achievement)
			Labels["PGM_Progress"].text = string.Format("{0}", Data.MaxAchievementNum - Data.CurrentAchievementNum);
		Sprites["Icon_Cleared"].gameObject.SetActive(achievement);
	}
	
	/// <summary>
	/// Has four looks: disabled when no unreceived child quest remains, expanded, collapsed with an
	/// achieved child (arrow hidden), and plain collapsed. The parameter shadows the field, and
	/// DidTapChildQuest passes the coming state while bExpansion is still unchanged.
	/// </summary>
	void UpdateQuestButton(bool bExpansion)
	{
		if(IsExistChildQuest)
		{
			Buttons["QuestButton"].SetEnable(true);
			if(bExpansion)
			{
				Sprites["ViewAllow0"].gameObject.SetActive(true);
				Sprites["Bg_QuestButton"].spriteName = "Quest_ViewBtn";
				Labels["PGM_QuestButton"].text = Localization.instance["SECRETARY_WISH_EVENT_QUESTBUTTON_1"];
			}
			else if(IsExistAchievedChild)
			{
				Sprites["ViewAllow0"].gameObject.SetActive(false);
				Sprites["Bg_QuestButton"].spriteName = "Quest_ViewBtn1";
				Labels["PGM_QuestButton"].text = Localization.instance["SECRETARY_WISH_EVENT_QUESTBUTTON_3"];
			}
			else
			{
				Sprites["ViewAllow0"].gameObject.SetActive(true);
				Sprites["Bg_QuestButton"].spriteName = "Quest_ViewBtn";
				Labels["PGM_QuestButton"].text = Localization.instance["SECRETARY_WISH_EVENT_QUESTBUTTON_0"];
			}
		}
		else
		{
			Buttons["QuestButton"].SetEnable(false);
			Sprites["ViewAllow0"].gameObject.SetActive(false);
			Sprites["Bg_QuestButton"].spriteName = "Quest_ViewBtn2";
			Labels["PGM_QuestButton"].text = Localization.instance["SECRETARY_WISH_EVENT_QUESTBUTTON_2"];
		}
	}
	
	bool IsExistChildQuest { get { return ChildQuestDataList.Count > 0; } }
	bool IsExistAchievedChild { get { return ChildQuestDataList.Where(i => i.State == QuestState.Achieved).Count () > 0; } }

	/// <summary>
	/// When collapsed, children are built only if none exist, and the arrow and button already take
	/// the expanded look while the field waits for DidExpansionProc. When expanded, the tap is only
	/// forwarded.
	/// </summary>
	void DidTapChildQuest()
	{
		if (!bExpansion) 
		{	
			if(ChildrenList.Count <= 0)
			{
				CreateChildren();
			}
			
			ChangeArrow(!bExpansion);
			
			UpdateQuestButton(!bExpansion);
		}
		
		if(DidTapQuestChildDelegate != null)
			DidTapQuestChildDelegate(this, DidExpansionProc);
	}
	
	/// <summary>
	/// Children start with a vertical scale of 0 and are not parented here; they are only collected
	/// in ChildrenList. When a child receives its reward, this row forwards it to its own
	/// DidReceivedPrizeDelegate, drops the child from the list, and UpdateDisp closes the row if no
	/// child quest remains.
	/// </summary>
	void CreateChildren()
	{
		var list = ChildQuestDataList;

		for(int i = 0; i < list.Count; i++) 
		{
			var data = list[i];
			if(CommonData.LocalEventData.IsNewState(data.ID))
			{
				data.EnableNewState();
			}
			var obj = Instantiate(ListitemChild) as GameObject;
			obj.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
			var item = obj.GetComponent<View_Listitem_SecretaryWishEvent_Child> ();
			item.Init(data, CommonData);
			item.DidReceivedPrizeDelegate = (childListItem) => {		// 報酬受取イベントのハンドル
				DidReceivedPrizeDelegate(childListItem);
				ChildrenList.Remove(obj);
				UpdateDisp();
			};
			ChildrenList.Add(obj);
		}
	}
	
	/// <summary>
	/// Collapsing only clears the list of references; the child objects are not destroyed here.
	/// </summary>
	void DidExpansionProc()
	{
		bExpansion = !bExpansion;
		
		if(bExpansion)
		{
			// do nothing
		}
		else
		{
			ChildrenList.Clear();
			
			ChangeArrow(bExpansion);
			
			UpdateQuestButton(bExpansion);
		}
	}
	
	void ChangeArrow(bool bExpansion)
	{
		Sprites["ViewAllow0"].spriteName = bExpansion ? "Quest_ViewAllow1" : "Quest_ViewAllow0";
	}
	
	/// <summary>
	/// Forces the collapsed state and look without going through the delegate.
	/// </summary>
	public void Reset()
	{
		bExpansion = false;
		ChildrenList.Clear();
		ChangeArrow(bExpansion);
		UpdateQuestButton(bExpansion);
	}
	
	/// <summary>
	/// Rebuilt from Data on every access, so each check sees current quest states.
	/// </summary>
	List<QuestData> ChildQuestDataList { get { return Data.ChildQuestDataList.Where(i => i.State != PELDETRO.SecretaryWish.QuestState.ReceivedReward).ToList(); } }
}
