/*
 * Shows a card detail popup with extra labels for the back number, full name and rarity, and
 * allows only one instance at a time. Create loads the prefab and hands off to Init, which stores
 * the close callback, builds a View_CardDetail under CardAnchor and fills the labels. OnDestroy
 * resets the static flag, and a close tap destroys the object before it calls the callback.
 */
using UnityEngine;
using PELDETRO;

public class Screen_CardDetailWithGet : MCView
{

    public GameObject CardAnchor;

    private Screen_CardDetailWithGet(){}

    private static bool m_bExistInstance = false;


    private System.Action m_didClose;

    public static Screen_CardDetailWithGet Create(PELDETRO.OwnPlayerCard player, System.Action didClose=null)
    {
        // Returns null while a previous screen is still alive; the flag is reset only in
        // OnDestroy.
        if (m_bExistInstance == true)
        {
            return null;
        }
        m_bExistInstance = true;

        GameObject instance = GameObject.Instantiate(
            Resources.Load("_Common/_Card/Screen_CardDetailWithGet")) as GameObject;
        Screen_CardDetailWithGet screen = instance.GetComponent<Screen_CardDetailWithGet>();
        // Init does all of the setup, including storing the callback, so the screen is complete
        // when Create returns.
        screen.Init(player, didClose);

        return screen;
    }

    private void Init(PELDETRO.OwnPlayerCard player, System.Action didClose)
    {
        m_didClose = didClose;

        // Label
        InitInternalLabel();;

        // カード詳細ビュー生成
        View_CardDetail view = View_CardDetail.Create(player);
        MCUIManager.AddChild(CardAnchor, view.gameObject);


        // These lookups depend on InitInternalLabel having filled Labels above.
        this.Labels["PGM_BackNo"].text = player.PlayerNumber;
        this.Labels["PGM_PlayerName"].text = player.FullName;
        // The rarity's full name is wrapped in parentheses, so a name N is shown as "(N)".
        this.Labels["PGM_Rarity"].text = string.Format("({0})", player.Rarity.GetFullName());


    }

    protected override void OnDestroy()
    {
        m_bExistInstance = false;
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
        // Destroy is deferred to the end of the frame, so the callback still runs with this object
        // present.
        this.Dispose();
        if(this.m_didClose != null)
        {
            this.m_didClose();
        }
    }

}
