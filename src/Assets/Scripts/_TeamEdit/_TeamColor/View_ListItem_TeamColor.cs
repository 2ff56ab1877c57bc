using System;
using UnityEngine;

/// <summary>
/// M008: 編成画面/チームカラーリスト項目ビュー.
/// </summary>
public class View_ListItem_TeamColor : MCView
{
    /// <summary>
    /// ボタン本体.
    /// </summary>
    public UIImageButton ButtonBody;

    /// <summary>
    /// 本体スプライト.
    /// </summary>
    public UISprite BodySprite;

    /// <summary>
    /// NEWスプライト.
    /// </summary>
    public UISprite NewSprite;

    /// <summary>
    /// ランクパネル配列（サイズは実装者で決めて構いません）.
    /// </summary>
    public UIPanel[] RankPanels;

    /// <summary>
    /// チームカラー情報.
    /// </summary>
    public PELDETRO.TeamColorItem Color;

    /// <summary>
    /// 選択状態かどうか.
    /// </summary>
    [HideInInspector] public bool IsSelected;

    /// <summary>
    /// 自分がタップされたときに呼ばれるメソッド.
    /// </summary>
    Action<PELDETRO.TeamColorItem> m_didTap;

    /// <summary>
    /// Raises the start event.
    /// </summary>
    void Start()
    {
        // The button's own sprite switching is disabled; UpdateSelectCursor drives the sprite from
        // IsSelected instead.
        ButtonBody.enabled = false;
        // The cursor is refreshed every 0.1 s after a 0.5 s delay. The method is looked up by
        // name.
        InvokeRepeating("UpdateSelectCursor", 0.5f, 0.1f);
    }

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
    /// <param name="item">Item.</param>
    /// <param name="didTap">Function.</param>
    public void Init(PELDETRO.TeamColorItem item, Action<PELDETRO.TeamColorItem> didTap)
    {
        Color = item;
        m_didTap = didTap;

        InitInternalLabel();
        Labels["PGM_Name"].text = item.Name;
        Labels["PGM_Percent"].text = string.Format("{0}%", item.InvocationRate);

        NewSprite.enabled = item.IsNew;
        SetDispRank(item.Rank);
    }

    /// <summary>
    /// ランク表示を設定する.
    /// </summary>
    /// <param name="rank">Rank.</param>
    void SetDispRank(int rank)
    {
        for (int i = 0; i < RankPanels.Length; i++)
        {
            if (RankPanels[i] != null)
            {
                // Only the panel at index rank is enabled; an out-of-range rank disables them all.
                RankPanels[i].enabled = (i == rank);
            }
        }
    }

    /// <summary>
    /// 選択状態による更新を行う.
    /// </summary>
    void UpdateSelectCursor()
    {
        // Shows the pressed sprite while the item is selected.
        BodySprite.spriteName = IsSelected ? ButtonBody.pressedSprite : ButtonBody.normalSprite;
    }

    /// <summary>
    /// このビューがタップされた.
    /// </summary>
    void DidTapBody()
    {
        // Taps before Init are ignored.
        if (m_didTap == null)
        {
            return;
        }

        m_didTap(Color);
    }
}
