/*
 * Green header row for a rank range, with a title label and an anchor under which an arrow marker
 * can be attached.
 */
using UnityEngine;
using System.Collections;
using PELDETRO.RankBonus;

[AddComponentMenu("YTS/YangBoard/View_ListItem_InfoDataIndex_Green")]
public class View_ListItem_InfoDataIndex_Green : MCView
{
	public GameObject ArrowAnchorGO;

	public void Init(string textTitle)
	{
		this.InitInternalLabel();
		Labels["PGM_Data"].text = textTitle;
	}

	public IEnumerator SetArrowIcon(GameObject arrowObject)
	{
		// The arrow is created only after a 0.1 second wait, and only if the coroutine is still
		// running then.
		yield return new WaitForSeconds(0.1f);
		MCUIManager.CreateChild(ArrowAnchorGO, arrowObject);
	}
}
