// Stand-in for the Noah reward/ad SDK plug-in (NoahHandler): written from the calls in src/ (YTSNetManager, Screen_Title);
// not the SDK's code. An ad SDK: it shows no banner and never sends an ID; it only keeps whether the banner is enabled.
public class NoahHandler
{
	static NoahHandler instance;

	public static NoahHandler SharedInstance { get { return instance ?? (instance = new NoahHandler()); } }

	/// <summary>Whether the game allows the banner now (nothing is shown).</summary>
	public bool IsBannerViewEnabled { get; private set; }

	/// <summary>The stand-in holds no ID to send.</summary>
	public bool IsNeedSendID { get { return false; } }

	public void SetEnableBannerView(bool enable) { IsBannerViewEnabled = enable; }

	/// <summary>Sending the ID to the SDK server: the stand-in has none and sends nothing.</summary>
	public void ConnectToSendID() { }
}
