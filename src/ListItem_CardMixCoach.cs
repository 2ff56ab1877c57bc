/*
 * A list cell that shows a use count. For supervisor-card items it also attaches a small
 * supervisor view to the cell's Item button.
 */
using UnityEngine;

public class ListItem_CardMixCoach : MCView
{
	public ListItem_CardMixCoach()
	{
		
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}


	public void Init(PELDETRO.Item item, int itemCnt) {
		InitInternalLabel ();
		Labels["PGM_UseNum"].text = itemCnt.ToString ();

		if (item.Category == PELDETRO.ItemCategory.SupervisorCard) {
			InitInternalButton ();

			var superVisor = Buttons["Item"].gameObject.AddComponent<View_SupervisorSmall>();
			superVisor.Init (item);
		}
	}

}
