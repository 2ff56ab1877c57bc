/*
 * Shows a popup for one owned player card by wrapping a View_CardDetail, and allows only one such
 * screen at a time. Create loads the screen prefab from Resources, stores the close callback,
 * builds the detail view and parents it under CardAnchor. CreateForRoot does the same and also
 * makes the screen its own UI root. A static flag blocks a second Create until OnDestroy clears
 * it, and a close tap destroys the screen before the callback runs.
 */
using UnityEngine;
using System;

/// <summary>
/// カード表示の共通パーツ 
///   要素：アビリティ, フレーム, B/H/F  
/// </summary>
public class Screen_CardDetail : MCView
{
    public GameObject CardAnchor;

    // ----[ プロパティ ]-----------------------------------------------
    private View_CardDetail m_view;

    public View_CardDetail ViewDetail
    {
        get { return this.m_view; }
    }

    // ----[ メソッド ]--------------------------------------------------
    private static bool m_bExistInstance = false;

    private System.Action m_didClose;

    // ----------------------------------------------------------------
    private Screen_CardDetail() {}


    public static Screen_CardDetail Create(PELDETRO.OwnPlayerCard player, System.Action didClose=null)
    {
        // While another screen is alive this returns null, so callers must check the result; the
        // flag is cleared only in OnDestroy.
        if (m_bExistInstance == true)
        {
            return null;
        }
        m_bExistInstance = true;

        GameObject instance = GameObject.Instantiate(
            Resources.Load("_Common/_Card/Screen_CardDetail")) as GameObject;
        Screen_CardDetail screen = instance.GetComponent<Screen_CardDetail>();

        screen.m_didClose = didClose;

        // カード詳細ビュー生成
        screen.m_view = View_CardDetail.Create(player);
        MCUIManager.AddChild(screen.CardAnchor, screen.m_view.gameObject);
        
        return screen;
    }

    /// <summary>
    /// 起動時に選手詳細を表示といったケース用
    /// </summary>
    /// <param name="player"></param>
    /// <param name="didClose"></param>
    /// <returns></returns>
    public static Screen_CardDetail CreateForRoot(PELDETRO.OwnPlayerCard player, System.Action didClose = null)
    {
        Screen_CardDetail screen = Create(player, didClose);
        // ルートになる場合の作成
        var gameRoot = screen.gameObject.AddComponent<UIRoot>();
        gameRoot.automatic = false;
        gameRoot.manualHeight = 960;
        screen.gameObject.AddComponent<DestroyWhenSceneWillLoad>();

        return screen;
    }


    public void Init(PELDETRO.OwnPlayerCard player)
    {
        // Reuses the view built in Create, so Create must have run first; only the view's content
        // is replaced.
        this.m_view.Reset(player);
    }

    protected override void OnDestroy()
    {
        // Clearing the flag here is what lets the next Create succeed.
        m_bExistInstance = false;
        GameObject.Destroy(this.CardAnchor);
        base.OnDestroy();
    }

    // ----------------------------------------------------------------
    private void Dispose()
    {
        GameObject.Destroy(base.gameObject);
        System.GC.Collect();
    }


    // ----[ タップイベント系 ]----------------------------------------
    private void DidTapClose()
    {
        // Unity's Destroy removes the object at the end of the frame, so the callback still runs
        // while this object exists.
        this.Dispose();
        if(m_didClose != null)
        {
            m_didClose();
        }
    }
}
