using PELDETRO;
using UnityEngine;

public class TitleWebView : MonoBehaviour {
	
	WebViewObject webViewObject;
	bool bEnd = false;
	bool bDestroy = false;

	void Awake(){
		webViewObject = this.gameObject.AddComponent<WebViewObject>();
	}
	
	void Start() {
		InitWithUrl(Localization.instance["TITLE_WEBVIEW_URL"]);
	}

	/// <summary>
	/// Public so Screen_Title can remove the WebViewObject without destroying this GameObject;
	/// Unity also calls it when the component is destroyed.
	/// </summary>
	public void OnDestroy()
	{
		GameObject.Destroy(webViewObject);
	}
	
	public void SetVisibility(bool bFlag)
	{
		webViewObject.SetVisibility(bFlag);
	}

	public void InitWithUrl(string url){
		webViewObject.Init(
			Localization.instance["SYSTEM_ERROR_NET_CONNECT"],
			string.Empty, 
			(msg) => {
				if (msg == "WebViewClose") {
					GameObject.Destroy(webViewObject);
				}
				else if (msg.Contains("http://")){
					// The whole message is passed on as the url of the new child full-screen view.
					webViewObject.enabled = false;
					GameObject fsWebViewObject = new GameObject("TitleFullScreenWebView");
					fsWebViewObject.transform.parent = this.transform;
					TitleFullScreenWebView webView = fsWebViewObject.AddComponent<TitleFullScreenWebView>();
					webView.Init(msg,webViewObject);
				}
			});

		UICamera cam = UICamera.FindCameraForLayer(0);
		if (cam!=null){
			var unityCam = cam.cachedCamera;
			if (unityCam!=null){

				// Left and top margins come from viewport point (0, 0.73333335); right and bottom
				// are the screen size minus viewport point (1, 1). For a camera covering a
				// 1000x750 screen this gives left 0, top 550, right 0, bottom 0. Without a camera,
				// no margins are set.
				Vector3 pos = unityCam.ViewportToScreenPoint(new Vector3(0f,0.73333335f,0));

				Vector3 notBottomRightPos = unityCam.ViewportToScreenPoint(new Vector3(1f,1,0));
				webViewObject.SetMargins((int)pos.x,(int)pos.y, (int)(Screen.width-notBottomRightPos.x),(int)(Screen.height-notBottomRightPos.y));
			}
		}

		webViewObject.LoadURL(url);
		webViewObject.SetVisibility(true);
		webViewObject.SetVisibilityButton(false);
		switch (Application.platform) {
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.IPhonePlayer:
			webViewObject.EvaluateJS(
				"window.addEventListener('load', function() {" +
				"    window.Unity = {" +
				"        call:function(msg) {" +
				"            var iframe = document.createElement('IFRAME');" +
				"            iframe.setAttribute('src', 'unity:' + msg);" +
				"            document.documentElement.appendChild(iframe);" +
				"            iframe.parentNode.removeChild(iframe);" +
				"            iframe = null;" +
				"        }" +
				"    }" +
				"}, false);");			
			break;
		}
	}
}
