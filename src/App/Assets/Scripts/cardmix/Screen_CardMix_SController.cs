/*
 * Controls the card enhancement screen. OnInit fetches the warehouse list when it is not yet held.
 * When display starts, a coroutine waits for Start and wires the menu and HUD to the shared
 * CardMixData. It then either hands control to a tutorial controller or subscribes GoNextScreen
 * and fires the first mode change. Each later mode or screen change destroys the current page
 * GameObject and instantiates the prefab chosen by mode and screen, passing it the same
 * CardMixData. Pages and views talk to each other only through that object's methods and its
 * DidChangeMode event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELDETRO.Net;

/// <summary>
/// カード強化画面コントローラー.
/// </summary>
public class Screen_CardMix_SController : MCScreenController
{
    /// <summary>HUDVIEW.</summary>
    public View_CardMix_HUD ViewHUD { get; private set; }
    /// <summary>メニュービュー.</summary>
    public View_CardMixMenu ViewMenu { get; private set; }
    /// <summary>画面起動時のモード指定用（画面側から設定してもらうのが前提）.</summary>
    public CardMixData.Mode BootMode { get; set; }
    /// <summary>
    /// When set before display starts, boot goes straight to normal-mix material selection for this
    /// card instead of BootMode's base selection.
    /// </summary>
    public PELDETRO.OwnPlayerCard BootBaseCard { get; set; }
    /// <summary>各画面間で受け渡しするデータ.</summary>
    public CardMixData CommonData { get { return m_commonData; } }
    /// <summary>現在ページのゲームオブジェクト.</summary>
    public GameObject NowScreenGo { get { return m_nowScreenGo; } }

    /// <summary>
    /// Forwarded into CardMixData only on the BootBaseCard boot path.
    /// </summary>
    public System.Action<System.Action<bool>> JumpBackDelegate { get; set; }


    private GameObject m_nowScreenGo = null;
    /// <summary>
    /// Set in Start; InitDispProc polls it so view setup never runs before this component's Start.
    /// </summary>
    private bool m_bStarted = false;
    /// <summary>
    /// One instance for the controller's whole lifetime; ChangeMode clears its contents, but the
    /// object and its event subscribers stay.
    /// </summary>
    private readonly CardMixData m_commonData = new CardMixData();

    private void Awake()
    {
        // Default mode; a caller may overwrite it after Awake and before display starts.
        BootMode = CardMixData.Mode.MixNormal;
    }

    private void Start()
    {
        m_bStarted = true;
    }

    /// <summary>
    /// Turns off the saved card detail state that OnDispStart enabled before the base disposal
    /// runs.
    /// </summary>
    public override void Dispose()
    {
        View_CardDetail.LastDispState.IsEnable = false;
        View_ListItem_ItemInfo.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// Reports true at once when the warehouse is already loaded; otherwise it reports the
    /// request's success as !IsError. If the controller is destroyed before the response arrives,
    /// didEnd is never called.
    /// </summary>
    public override void OnInit(System.Action<bool> didEnd)
    {
        // 倉庫がグローバルで管理されているので、共有化されていなければ先にＡＰＩ
        if (YTSApp.SharedInstance.MyUser.CardList.IsExistWarehouse)
        {
            didEnd(true);
            return;
        }

        var reqWarehouseList = PELDETRO.Net.NetCommand.REQ_API_GET_WAREHOUSE_LIST.ToRequest() as PELDETRO.Net.ReqApiGetWarehouseList;
        reqWarehouseList.ConnectToServer(res =>
        {
            if (IsDestroyed == true) { return; }

            didEnd(!res.IsError);
        });
    }

    public override void OnDispStart()
    {
        // 先にPartsAssetsのキャッシュをクリアしておく
        YTSApp.SharedInstance.PartsAssets.ClearMemCache();

        // カード詳細の前回表示状態を有効にする
        View_CardDetail.LastDispState.IsEnable = true;

        // ＢＧＭ
        YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);

        StartCoroutine(InitDispProc());
    }

    /// <summary>
    /// The views get CommonData before the first DidChangeMode fires, so the menu's subscription is
    /// in place for the initial event. One frame is yielded between view setup and mode start.
    /// </summary>
    private IEnumerator InitDispProc()
    {
        while (!m_bStarted) { yield return null; }

        // menu
        ViewMenu = FindObjectOfType(typeof(View_CardMixMenu)) as View_CardMixMenu;
        if (ViewMenu != null) { ViewMenu.Init(m_commonData); }

        // hud
        ViewHUD = FindObjectOfType(typeof(View_CardMix_HUD)) as View_CardMix_HUD;
        if (ViewHUD != null) { ViewHUD.Init(m_commonData); }

        yield return null;
        // In the tutorial, GoNextScreen is not subscribed here, and page changes are left to the
        // tutorial controller.
        if (YTSApp.SharedInstance.IsTutorial)
        {    
            var tutorial = gameObject.AddComponent<CardMixTutorialSController>();
            tutorial.Init(this);
        }
        else
        {
            InitDispProcNormal();            
        }
    }

    /// <summary>
    /// The subscription must come before the first change call, or the initial page would never be
    /// created.
    /// </summary>
    private void InitDispProcNormal()
    {
        // 画面遷移
        m_commonData.DidChangeMode += GoNextScreen;

        if (BootBaseCard != null)
        {
            // ChangeModeNormalSelectSub keeps the back delegate, while ChangeMode would clear it.
            m_commonData.ChangeModeNormalSelectSub(BootBaseCard, JumpBackDelegate);
        }
        else
        {
            m_commonData.ChangeMode(BootMode);
        }
    }


    /// <summary>
    /// Handler for every DidChangeMode. It closes the Dock if it is open, builds the page for the
    /// mode, then checks the mode's first-time description.
    /// </summary>
    private void GoNextScreen(CardMixData.Mode newMode, CardMixData.Screen newScreen)
    {
        // 開いてたら閉じる
        if (Dock.SharedInstance.IsNowOpen) { Dock.SharedInstance.DidTapOpenClose(); }

        switch (newMode)
        {
            case CardMixData.Mode.MixNormal:
                NextScreenNormal(newScreen);
                PELDETRO.FirstDescriptHelper.CheckDisp(PELDETRO.FirstDescriptType.CardMix, gameObject);
                break;

            case CardMixData.Mode.MixLimit:
                NextScreenLimit(newScreen);
                PELDETRO.FirstDescriptHelper.CheckDisp(PELDETRO.FirstDescriptType.CardMixLimit, gameObject);
                break;

            case CardMixData.Mode.MixSpecial:
                NextScreenSpecial(newScreen);
                PELDETRO.FirstDescriptHelper.CheckDisp(PELDETRO.FirstDescriptType.CardMixSpecial, gameObject);
                break;
        }
    }

    /// <summary>
    /// The old page is destroyed, followed by a collection and Resources.UnloadUnusedAssets, before
    /// the next prefab loads from "_CardMix/" + name. This lets the previous page's assets be
    /// released first.
    /// </summary>
    public void CreateScreen(string prefabName)
    {
        if (m_nowScreenGo != null) 
        {
            Destroy(m_nowScreenGo);
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            m_nowScreenGo = null;
        }

        m_nowScreenGo = MCUIManager.CreateChild(GameObject.FindWithTag("ScreenAnchor"), Resources.Load("_CardMix/"+prefabName) as GameObject);
    }

    /// <summary>
    /// SelectCard and SelectItem share one prefab, while each confirm screen has its own.
    /// </summary>
    private void NextScreenNormal(CardMixData.Screen screen)
    {
        switch (screen)
        {
            case CardMixData.Screen.SelectBase:
                CreateScreen("Screen_CardMixSelectBase");
                m_nowScreenGo.GetComponent<Screen_CardMixSelectBase>().Init(m_commonData);
                break;

            case CardMixData.Screen.SelectCard:
            case CardMixData.Screen.SelectItem:
                CreateScreen("Screen_CardMixSelectSubNormal");
                m_nowScreenGo.GetComponent<Screen_CardMixSelectSubNormal>().Init(m_commonData);
                break;

            case CardMixData.Screen.ConfirmItem:
                CreateScreen("Screen_CardMixConfirmItems");
                m_nowScreenGo.GetComponent<Screen_CardMixConfirmItems>().Init(m_commonData);
                break;

            case CardMixData.Screen.ConfimCard:
                CreateScreen("Screen_CardMixConfirmCards");
                m_nowScreenGo.GetComponent<Screen_CardMixConfirmCards>().Init(m_commonData);
                break;

            case CardMixData.Screen.Result:
                CreateScreen("Screen_CardMixResult");
                m_nowScreenGo.GetComponent<Screen_CardMixResult>().Init(m_commonData);
                break;
        }
    }

    /// <summary>
    /// Same mapping as the normal mode except the base and material selection prefabs; the limit
    /// base prefab still carries the Screen_CardMixSelectBase component.
    /// </summary>
    private void NextScreenLimit(CardMixData.Screen screen)
    {
        switch (screen)
        {
            case CardMixData.Screen.SelectBase:
                CreateScreen("Screen_CardMixSelectBaseLimit");
                m_nowScreenGo.GetComponent<Screen_CardMixSelectBase>().Init(m_commonData);
                break;

            case CardMixData.Screen.SelectCard:
            case CardMixData.Screen.SelectItem:
                CreateScreen("Screen_CardMixSelectSubLimit");
                m_nowScreenGo.GetComponent<Screen_CardMixSelectSubLimit>().Init(m_commonData);
                break;

            case CardMixData.Screen.ConfimCard:
                CreateScreen("Screen_CardMixConfirmCards");
                m_nowScreenGo.GetComponent<Screen_CardMixConfirmCards>().Init(m_commonData);
                break;

            case CardMixData.Screen.ConfirmItem:
                CreateScreen("Screen_CardMixConfirmItems");
                m_nowScreenGo.GetComponent<Screen_CardMixConfirmItems>().Init(m_commonData);
                break;

            case CardMixData.Screen.Result:
                CreateScreen("Screen_CardMixResult");
                m_nowScreenGo.GetComponent<Screen_CardMixResult>().Init(m_commonData);
                break;
        }
    }

    /// <summary>
    /// Special mode has no SelectCard or ConfimCard branch; those screens create no page, and the
    /// current one stays.
    /// </summary>
    private void NextScreenSpecial(CardMixData.Screen screen)
    {
        switch (screen)
        {
            case CardMixData.Screen.SelectBase:
                CreateScreen("Screen_CardMixSelectBaseSpecial");
                m_nowScreenGo.GetComponent<Screen_CardMixSelectBase>().Init(m_commonData);
                break;

            case CardMixData.Screen.SelectItem:
                CreateScreen("Screen_CardMixSelectSubSpecial");
                m_nowScreenGo.GetComponent<Screen_CardMixSelectSubSpecial>().Init(m_commonData);
                break;

            case CardMixData.Screen.ConfirmItem:
                CreateScreen("Screen_CardMixConfirmItems");
                m_nowScreenGo.GetComponent<Screen_CardMixConfirmItems>().Init(m_commonData);
                break;

            case CardMixData.Screen.Result:
                CreateScreen("Screen_CardMixResultSpecial");
                m_nowScreenGo.GetComponent<Screen_CardMixResultSpecial>().Init(m_commonData);
                break;
        }
    }
}
