/*
 * A player list item that switches between two display modes. SetDetailDisp enables the labels
 * under DetailOn_Root or the sprites under DetailOff_Root and remembers the choice, and UpdateDisp
 * reapplies that choice after each base refresh. The prefab is loaded once from Resources and
 * cached statically.
 */
using UnityEngine;

[RequireComponent(typeof(View_PlayerInfo))]
/// <summary>
/// ユーザ登録選手一覧・チーム登録選手一覧の項目
/// </summary>
public class View_ListItem_Player : View_ListItem_Player_Base
{
    /// <summary>
    /// 片端情報表示切り替わる前のみ表示タグ配下
    /// </summary>
    public GameObject DetailOn_Root;
    /// <summary>
    /// 片端情報表示切り替わった後のみ表示タグ配下
    /// </summary>
    public GameObject DetailOff_Root;
    /// <summary>
    /// 片端情報表示か否か
    /// </summary>
    bool m_bDetailDisp = false;

    /// <summary>
    /// Cached after the first load. ClearCaches drops the reference, so the next Prefab access
    /// loads it again.
    /// </summary>
    static GameObject InnerPrefab;
    public static GameObject Prefab
    {
        get
        {
            if (InnerPrefab == null)
            {
                InnerPrefab = Resources.Load ("_Common/_Card/ListItem_Player") as GameObject;
            }
            return InnerPrefab;
        }
    }

    public static void ClearCaches()
    {
        InnerPrefab = null;
    }

    public override void Init(PELDETRO.OwnPlayerCard player)
    {
        base.Init(player);

        // 表示切り替え制御
        UpdateDisp();
    }

    public override void UpdateDisp() {
        base.UpdateDisp();

        // Skipped before a player is set or after destruction. m_bDetailDisp starts false, so
        // items begin with the off layout.
        if (m_player == null || IsDestroyed) {
            return;
        }
        // 片端情報表示切り替え制御
        SetDetailDisp(m_bDetailDisp);
    }
    
    /// <summary>
    /// 片端情報表示切替
    /// </summary>
    /// <param name="bOn"></param>
    public void SetDetailDisp(bool bOn)
    {
        // Only UILabels under DetailOn_Root and UISprites under DetailOff_Root are toggled.
        // GetComponentsInChildren skips inactive objects by default, so components on inactive
        // objects keep their state.
        foreach (UILabel label in DetailOn_Root.GetComponentsInChildren<UILabel>())
        {
            label.enabled = bOn;
        }

        foreach (UISprite sprite in DetailOff_Root.GetComponentsInChildren<UISprite>())
        {
            sprite.enabled = !bOn;
        }

        m_bDetailDisp = bOn;
    }
}
