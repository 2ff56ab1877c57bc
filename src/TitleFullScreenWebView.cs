/*
 * Adds a WebViewObject in Awake. Init shows it on the given url with an error message, an empty
 * second argument and a callback that ignores messages, and on macOS and iOS it installs a
 * JavaScript bridge.
 */
using UnityEngine;

class TitleFullScreenWebView : MonoBehaviour {

	WebViewObject webViewObject = null;

	void Awake(){
		webViewObject = this.gameObject.AddComponent<WebViewObject>();
		webViewObject.name = this.name+"WebViewObject";
	}

	public void Init(string url,WebViewObject parentWebView){
		webViewObject.Init(
			"ネットワークの接続が出来ませんでした。\n通信環境の良い状況で再度お試しください。",
			string.Empty,
			(msg) => {
			});
		webViewObject.LoadURL(url);
		webViewObject.SetVisibility(true);
		// Only the macOS and iOS players and the macOS editor get the window.Unity.call bridge,
		// which sends a message by loading a short-lived iframe with a unity: URL.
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
