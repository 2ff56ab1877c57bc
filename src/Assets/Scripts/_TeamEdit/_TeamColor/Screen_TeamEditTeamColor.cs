/*
 * Team color selection screen that lists the team's color items and shows details of the selected
 * one. Init supplies the common data, and Start waits each frame until it is set before building
 * the labels and the list. Each row calls DidSelectItem when tapped; this refreshes the detail
 * labels and the rank panel and marks as selected only the rows whose Color equals the item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// M008: 編成画面/SS_チームカラー選択画面.
/// </summary>
public class Screen_TeamEditTeamColor : MCView
{
    /// <summary>
    /// コントロールするリスト.
    /// </summary>
    public UIList List;

    /// <summary>
    /// ランクパネル配列（サイズは実装者で決めて構いません）.
    /// </summary>
    public UIPanel[] RankPanels;

    /// <summary>
    /// 編成共通情報.
    /// </summary>
    TeamEditData m_commonData;

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="commonData">Common data.</param>
    public void Init(TeamEditData commonData)
    {
        m_commonData = commonData;
    }
    
    /// <summary>
    /// Called when the loading is done.
    /// </summary>
    /// <returns>The loading.</returns>
    IEnumerator Start()
    {
        // Init may come after Start begins, so the loop polls each frame until the data arrives.
        while (m_commonData == null)
        {
            yield return null;
        }

        InitInternalLabel();
        // A rank of -1 matches no index, so every rank panel starts hidden.
        SetDispRank(-1);

        InitList();
    }

    /// <summary>
    /// 画面を表示する.
    /// </summary>
    void InitList()
    {
        PELDETRO.TeamColorItem[] items = m_commonData.TeamColor.Items;

        Labels["PGM_ColorNum"].text = items.Length.ToString();
        // With no items, the count label shows 0, the list stays empty and LabelNotes keeps its
        // state.
        if (items.Length <= 0)
        {
            return;
        }

        // The prefab is chosen with Category as an index, so Category must be 0 to 3, mapping in
        // order to Special, Common, Fielder and Pitcher.
        GameObject[] itemPrefabs = {
            Resources.Load("_TeamEdit/_TeamColor/Listitem_Teamcolor_Special", typeof(GameObject)) as GameObject,
            Resources.Load("_TeamEdit/_TeamColor/ListItem_Teamcolor_Common", typeof(GameObject)) as GameObject,
            Resources.Load("_TeamEdit/_TeamColor/ListItem_Teamcolor_Fielder", typeof(GameObject)) as GameObject,
            Resources.Load("_TeamEdit/_TeamColor/ListItem_Teamcolor_Pitcher", typeof(GameObject)) as GameObject,
        };

        foreach (PELDETRO.TeamColorItem item in items)
        {
            GameObject obj = List.CreateItem(itemPrefabs[(int)item.Category]).gameObject;
            View_ListItem_TeamColor view = obj.GetComponent<View_ListItem_TeamColor>();
            view.Init(item, DidSelectItem);
        }

        List.Reposition(true);
        Labels["LabelNotes"].enabled = false;

        if (items.Length > 0)
        {
            // The first item is selected at the start, so the details and row selection are set
            // before any tap.
            DidSelectItem(items[0]);
        }
    }

    /// <summary>
    /// リスト項目が選択された.
    /// </summary>
    /// <param name="item">選択されたアイテム.</param>
    void DidSelectItem(PELDETRO.TeamColorItem item)
    {
        UpdateDispDetail(item);

        // Only IsSelected is set here; each row's repeating UpdateSelectCursor reads it and
        // switches its sprite.
        foreach (UIListItem i in List.Items)
        {
            View_ListItem_TeamColor view = i.GetComponent<View_ListItem_TeamColor>();
            view.IsSelected = (view.Color == item);
        }
    }

    /// <summary>
    /// 詳細表示の更新を行う.
    /// </summary>
    /// <param name="item">Item.</param>
    void UpdateDispDetail(PELDETRO.TeamColorItem item)
    {
        Labels["PGM_Name"].text = item.Name;
        Labels["PGM_Text"].text = item.Description;
        Labels["PGM_Percent"].text = string.Format("{0}%", item.InvocationRate);
        SetDispRank(item.Rank);
    }

    /// <summary>
    /// ランク表示を設定する.
    /// </summary>
    /// <param name="rank">Rank.</param>
    void SetDispRank(int rank)
    {
        // Enables only the panel at index rank and skips null slots; for example, rank 2 enables
        // RankPanels[2] and disables the rest.
        for (int i = 0; i < RankPanels.Length; i++)
        {
            if (RankPanels[i] != null)
            {
                RankPanels[i].enabled = (i == rank);
            }
        }
    }
}
