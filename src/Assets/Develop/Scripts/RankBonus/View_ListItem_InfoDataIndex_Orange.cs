/*
 * Sets a list heading's title label and, when an icon is given, passes it to
 * MCUIManager.CreateChild with AchievementAnchorGO.
 */
using UnityEngine;
using PELDETRO;

public class View_ListItem_InfoDataIndex_Orange : MCView 
{
	public GameObject AchievementAnchorGO;

	public void Init(string textTitle, GameObject icon = null)
	{
		InitInternalLabel();

		Labels["PGM_Data"].text = textTitle;

		if(icon != null)
		{
			MCUIManager.CreateChild(this.AchievementAnchorGO, icon);
		}
	}
}
