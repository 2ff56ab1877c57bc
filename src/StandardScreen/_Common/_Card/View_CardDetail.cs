/*
 * Shows a card's front, a CardLarge that loads asynchronously, and its back, a
 * View_CardDetailBack, and flips between them. Create instantiates the prefab and runs Init, which
 * sets up buttons and labels, requests the front card, builds a back view, and then restores the
 * saved face and back tab from the static LastDispState when it is enabled. m_bReverse records
 * which face is showing; DidTapReverse toggles it, hides or shows the card anchor through a
 * coroutine, and switches the back view on or off. OnDestroy writes the current face and tab back
 * into LastDispState.
 */
using UnityEngine;
using System;
using System.Collections;
using PELDETRO;

public class View_CardDetail : MCView
{
    public GameObject CardAnchor;

    public GameObject BackAnchor;

    public GameObject DetailBackPrefab;

    // ----[ プロパティ ]----

    // 最後に表示された情報を保持しておく シーン遷移で入れ替わるので、静的にのつもり
    private static CardDetailState m_lastDispState;
    /// <summary>
    /// The shared state is created on the first read, so callers never get null, and the same
    /// object outlives individual views.
    /// </summary>
    public static CardDetailState LastDispState 
    {
        get
        {
            if(m_lastDispState == null){m_lastDispState = new CardDetailState();}
            return m_lastDispState;
        }
    }


    // 裏面クラス参照
    private View_CardDetailBack m_backView;
    public View_CardDetailBack CardBack
    {
        get{ return m_backView;}
    }

    // 裏面状態
    private bool m_bReverse = false;



    //----------------------------------------------------------------
    //-- 作成
    //----------------------------------------------------------------
    // ----[ メソッド ]----
    // インスタンス取得
    public static View_CardDetail Create(PELDETRO.OwnPlayerCard player)
    {
        GameObject instance = 
            GameObject.Instantiate(Resources.Load("_Common/_Card/View_CardDetail")) as GameObject;
        View_CardDetail view = instance.GetComponent<View_CardDetail>();

        // ビュー初期化
        view.Init(player);

        return view;
    }

    public void Reset(PELDETRO.OwnPlayerCard player)
    {
        // The view returns to the front first because Init's restore step toggles with
        // DidTapReverse and would otherwise flip a reversed view back to the front.
        if (m_bReverse == true)
        {
            DidTapReverse();
        }

        this.Init(player);
        m_backView.Reset(player);

        return;
    }

    //----------------------------------------------------------------
    private void Init(PELDETRO.OwnPlayerCard player)
    {
        // Button
        InitInternalButton();

        // Label
        InitInternalLabel();;

        InitCard(player);
        InitBack(player);

        // 状態を保持している場合は、裏面を表示
        if(LastDispState.IsEnable == true && LastDispState.IsFront == false)
        {
            // The tab is stored before the flip, because activating the back view through IsActive
            // applies whatever tab is stored.
            this.m_backView.NowTab = LastDispState.BackTab;
            this.DidTapReverse();
        }


    }
    // ----------------------------------------------------------------
    private void InitCard(PELDETRO.OwnPlayerCard player)
    {
        // Buttons stay disabled until the asynchronous card creation calls back.
        this.IsEnableButton = false;
        var instanceList = this.CardAnchor.GetComponentsInChildren<CardLarge>(true);
        // Only the first existing CardLarge under the anchor is removed before a new one is
        // requested.
        if(instanceList.Length > 0)
        {
            // Prev
            GameObject.Destroy(instanceList[0].gameObject);
        }
        // The callback may arrive after this view was destroyed; in that case the new card is
        // destroyed instead of being attached.
        CardLarge.Create(player, delegate(CardLarge card)
        {
            // 処理中に領域が破棄されていた場合は処理を中断
            if(this.IsDestroyed ==true)
            {
                GameObject.Destroy(card.gameObject);
                return;
            }
            IsEnableButton = true;
            MCUIManager.AddChild(CardAnchor, card.gameObject);
            // If the user flipped to the back while the card was loading, the card that was just
            // attached is hidden.
            if (m_bReverse == true)
            {
                SetIsVisibleCard(false);
            }
        });

    }
    

    // ----------------------------------------------------------------
    private void InitBack(PELDETRO.OwnPlayerCard player)
    {
        this.m_backView = 
            MCUIManager.CreateChild(this.BackAnchor, this.DetailBackPrefab).GetComponent<View_CardDetailBack>();
        m_backView.Init(player);
    }

    // 裏面ボタンを削除
    public void DisposeReverseButton()
    {
        // The button and label entries are also removed from the dictionaries, so later lookups
        // cannot reach the destroyed objects.
        GameObject.Destroy(this.Buttons["Reverse"].gameObject);
        this.Buttons.Remove("Reverse");
        this.Labels.Remove("PGM_TesxtReverse");
        return;
    }

    //----------------------------------------------------------------
    //-- 削除
    //----------------------------------------------------------------
    protected override void OnDestroy()
    {

        // カード破棄
        if(this.CardAnchor != null)
        {
            GameObject.Destroy(this.CardAnchor);
            this.CardAnchor = null;
        }

        // State is saved only while tracking is enabled; m_bReverse is true when the back is
        // showing, so IsFront stores its inverse.
        if (LastDispState.IsEnable == true)
        {
            LastDispState.IsFront = !this.m_bReverse;
            LastDispState.BackTab = this.m_backView.NowTab;
        }
        base.OnDestroy();

    }

    // ----------------------------------------------------------------
    private void Dispose()
    {

        GameObject.Destroy(base.gameObject);
        System.GC.Collect();
    }

    //----------------------------------------------------------------
    //-- View制御
    //----------------------------------------------------------------

    // カードの表示を制御
    private void SetIsVisibleCard(bool bVisible)
    {
        StopCoroutine("CardVisibleProc");
        StartCoroutine(CardVisibleProc(bVisible));
    }

    // リソースロードがあるので、コルチンにて制御
    private IEnumerator CardVisibleProc(bool bVisible)
    {
        // Acts on the first CardLarge under the anchor; if there is none, the anchor is left as it
        // is.
        var card = this.CardAnchor.GetComponentsInChildren<CardLarge>(true);
        if( card.Length == 0)
        {
            yield break;
        }

        // 一回サイズを０にして、参照可能圏内にユニットをすっ飛ばして、効果終了時に戻るのを防ぐ
        this.CardAnchor.transform.localScale = Vector3.zero;
        // Polls once per frame until the card reports that it is initialized, keeping the anchor
        // at zero scale until then.
        while(card[0].IsInitialized == false)
        {
            yield return null;
        }

        this.CardAnchor.transform.localScale = Vector3.one;
        // Scale is restored before SetActive, so the anchor is back at full size whether it ends
        // up shown or hidden.
        this.CardAnchor.SetActive(bVisible);
    }

    // ----------------------------------------------------------------
    //-- イベント制御
    //----------------------------------------------------------------

    // ----[ タップイベント系 ]----------------------------------------
    public void DidTapReverse()
    {
        // A reversed view shows the front and turns the back off; otherwise the front is hidden
        // and the back turned on, which resets its panels through IsActive.
        if(this.m_bReverse == true)
        {
            SetIsVisibleCard(true);
            this.m_backView.IsActive = false;
        }
        else
        {
            SetIsVisibleCard(false);
            this.m_backView.IsActive = true;
        }

        this.m_bReverse = !this.m_bReverse;

    }

}
