/*
 * Web page screen built from a Resources prefab, with a WebViewObject component added at run time.
 * Open creates the view and Init sets it up, and InitView places the native web view inside
 * margins taken from the UI camera. Messages from the page arrive through CallbackEvent:
 * WebViewClose ends the view, and SslError hides it behind an error dialog until that dialog is
 * closed. Closing through the button or the message runs the didEnd callback once and then
 * destroys the object.
 */
using PELDETRO;
using System;
using UnityEngine;

/// <summary>
/// WebViewのコンポーネントを挿入してサイズを調整して表示する
/// </summary>

public class Screen_WebView : MCView, IDisposable
{
    /// <summary>
    /// クッキーのキャッシュをクリアする
    /// </summary>
    public static void ClearCache()
    {
        WebViewObject.ClearCache();
    }

    /// <summary>
    /// WVビューを開く
    /// </summary>
    public static void Open(string url, string title, System.Action didEnd = null)
    {
        GameObject go = MCUIManager.CreateChild(null, Resources.Load("_Common/Screen_WebView") as GameObject);

        Screen_WebView view = go.AddComponent<Screen_WebView>();
        view.Init(url, title, didEnd);
    }

    //====================================================================================================================================
    #region 設定

    //--------------------------------------------
    private void Awake()
    {
        // AddComponent runs Awake before Open calls Init, so this handler is in place before the
        // web view can forward any message.
        this.CallbackEvent += delegate(string msg)
        {
            if (msg == "WebViewClose")
            { 
                // webview終了
                this.Dispose();
            }
            else if(msg.Equals("SslError"))
            {
                // The position is captured for each error so the dialog's close callback can put
                // the view back.
                Vector3 originPos = this.gameObject.transform.localPosition;

                // The view is moved aside and the native web view hidden while the error dialog
                // shows; the dialog's close callback undoes both.
                this.gameObject.transform.localPosition = new Vector3(10, 10, 0);
                m_webViewObject.SetVisibility(false);

                CommonDialogFactory.CreateSystemErrorWithClose().Init(
                    Localization.instance["SSL_ERROR_NET_CONNECT"], () =>
                    {
                         this.gameObject.transform.localPosition = originPos;
                         m_webViewObject.SetVisibility(true);
                    });
            }
        };
    }

    protected override void OnDestroy()
    {
        // Because the callbacks are cleared here, destroying the object any other way than through
        // Dispose never runs didEnd.
        m_didEnd = null;
        this.CallbackEvent = null;

        base.OnDestroy();
    }

    /// <summary>
    /// 処理終了
    /// </summary>
    public void Dispose()
    {
        RunDestroy();
    }

    /// <summary>
    /// 処理終了、内部処理
    /// </summary>
    void RunDestroy()
    {
        // didEnd runs before Destroy is requested, while the view still exists; Open passes null
        // unless a callback is given.
        if (m_didEnd != null)
        {
            m_didEnd();
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Init(string url, string title, System.Action didEnd)
    {
        m_didEnd = didEnd;
        InitView(url);

        InitInternalLabel();
        InitInternalButton();

        // The close button is wired by method name, so DidTapClose must keep that exact name.
        this.Buttons["CloseButton"].target = this.gameObject;
        this.Buttons["CloseButton"].functionName = "DidTapClose";
    }

    /// <summary>
    /// WebViewの初期化
    /// </summary>
    void InitView(string url)
    {
        // WebViewObject コンポーネントを挿入
        m_webViewObject = this.gameObject.AddComponent<WebViewObject>();

        // 初期化
        m_webViewObject.Init(Localization.instance["SYSTEM_ERROR_NET_CONNECT"], string.Empty, delegate(string msg)
        {
            // Every native message is passed on to CallbackEvent, which is set up in Awake.
            this.CallbackEvent(msg);
        });

        // Without a UI camera no margins are set.
        UnityEngine.Camera cam = UICamera.mainCamera;
        if (cam != null)
        {
            // Viewport y 0.11875 becomes the second margin in pixels; for a camera 1136 pixels
            // tall that is 134.9, which the cast truncates to 134.
            Vector3 leftTop = cam.ViewportToScreenPoint(new Vector3(0, 0.11875f, 0));
            // Viewport (1,1) is the camera's top-right corner, so the right and last margins are
            // zero when the camera covers the whole screen.
            Vector3 rightBottom = cam.ViewportToScreenPoint(new Vector3(1, 1, 0));

            // webview座標指定
            m_webViewObject.SetMargins(
                (int)leftTop.x, (int)leftTop.y,
                (int)(Screen.width - rightBottom.x), (int)(Screen.height - rightBottom.y)
                );
        }

        m_webViewObject.LoadURL(url);
        m_webViewObject.SetVisibility(true);

        // MIDDLEタッチでスクリプト実行させたいため、ボタン非表示
        m_webViewObject.SetVisibilityButton(false);

        // Unityからのスクリプト実行
        switch(Application.platform)
        {
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.IPhonePlayer:
                // Only on macOS and iOS: after the page loads, this defines window.Unity.call,
                // which passes a message by briefly inserting an iframe whose src is unity:
                // followed by the message. Other platforms get no such bridge from here.
                m_webViewObject.EvaluateJS("window.addEventListener('load', function() {" +
                    "    window.Unity = {" +
                    "        call:function(msg) {" +
                    "            var iframe = document.createElement('IFRAME');" +
                    "            iframe.setAttribute('src', 'unity:' + msg);" +
                    "            document.documentElement.appendChild(iframe);" +
                    "            iframe.parentNode.removeChild(iframe);" +
                    "            iframe = null;" +
                    "        }" +
                    "    }}, false);");
            break;
        }

    }

    #endregion

    //--------------------------------------------
    // 終了ボタンタップ
    private void DidTapClose()
    {
        Dispose();
    }

    // コールバック
    public System.Action<string> CallbackEvent;

    // webviewのクラス
    WebViewObject m_webViewObject;

    // コールバックメッセージ
    string m_callbackMessage; 

    // 処理終了時
    System.Action m_didEnd;
}
