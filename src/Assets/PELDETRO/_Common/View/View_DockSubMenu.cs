/*
 * Sub-menu panel that builds one row for each configured mode and then slides into view. Awake
 * parks MoveRoot at y -930. Start then finds a UITable if none is assigned, fills it, waits 0.2
 * seconds and tweens MoveRoot to y 0 over MoveAnimDuration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class View_DockSubMenu : MCView {

	// リスト表示順
	public View_ListItem_DockSubMenu.Mode[] ModeItems;
	
	// リストの配置用
	public UITable ListGrid;
	
	// リスト項目
	public GameObject ListItemPrefab;
    public GameObject MoveRoot;
    public float MoveAnimDuration = 0.3f;

	#region 基本処理

	//--------------------------------------------
    void Awake()
    {
        MoveRoot.transform.localPosition = new Vector3(0, -930, -39);
    }
	
	//--------------------------------------------
	IEnumerator Start()
	{
		if(ListGrid == null)
		{
            ListGrid = gameObject.GetComponentInChildren<UITable>();

            if (ListGrid == null)
            {
                // Without a table the list isn't built and the panel stays at its parked position.
                yield break;
            }
		}
		InitList();

        yield return new WaitForSeconds(0.2f);

        TweenPosition.Begin(this.MoveRoot, MoveAnimDuration, new Vector3(0, 0, -39));
    }

    //--------------------------------------------
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

	//--------------------------------------------
	// リスト初期化
	void InitList()
	{
        // Rows are created from the last mode back to the first, and the SNS mode is skipped when
        // the user's SnsFlag is 0.
        for (int i = ModeItems.Length - 1; i >= 0; --i)
        {
            if (YTSApp.SharedInstance.MyUser.Info.Static.SnsFlag == 0 && ModeItems[i] == View_ListItem_DockSubMenu.Mode.SNS)
            {
                continue;
            }

            GameObject go = MCUIManager.CreateChild(ListGrid.gameObject, ListItemPrefab);
            View_ListItem_DockSubMenu menu = go.GetComponent<View_ListItem_DockSubMenu>();
            menu.Init(ModeItems[i]);
        }

		ListGrid.Reposition();
	}
	#endregion
}
