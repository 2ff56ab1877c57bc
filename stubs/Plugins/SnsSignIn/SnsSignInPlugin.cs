// Stand-in for the device's SNS sign-in plug-ins (the Java classes com.dorbetor.yts.twitterplugin.TwitterPlugin and
// com.dorbetor.yts.facebookplugin.FacebookPlugin that YTSTwitter / YTSFacebook call through AndroidJavaClass): written from
// those calls; not the plug-ins' code. There is no SNS page to sign in on: a login goes as the plug-in goes after the user
// has signed in there: it keeps the account's tokens, isLogin answers true, and it sends DidLoginSuccess to its control
// ("TwitterControl" / "FacebookControl"), as its UnitySendMessage does. logout forgets the tokens.
using UnityEngine;

public static class SnsSignInPlugin
{
	public const string TwitterClass = "com.dorbetor.yts.twitterplugin.TwitterPlugin", FacebookClass = "com.dorbetor.yts.facebookplugin.FacebookPlugin";

	/// <summary>Sets up both plug-ins as on a device where nobody has signed in yet.</summary>
	public static void Install()
	{
		Install(TwitterClass, "TwitterControl", "tw");
		Install(FacebookClass, "FacebookControl", "fb");
	}

	static void Install(string javaClass, string control, string sns)
	{
		string token = null, secret = null;
		int signIns = 0;
		AndroidJavaObject.Answer(javaClass, (method, args) =>
		{
			switch (method)
			{
				case "login":
					signIns++;
					token = sns + "-access-token-" + signIns;
					secret = sns + "-access-secret-" + signIns;
					var go = GameObject.Find(control);
					if (go != null) go.SendMessage("DidLoginSuccess", "", SendMessageOptions.DontRequireReceiver);
					return null;
				case "logout":
					token = secret = null;
					return null;
				case "isLogin":
					return token != null;
				case "getAccessToken":
					return token ?? "";
				case "getAccessSecret":
					return secret ?? "";
			}
			return null;
		});
	}
}
