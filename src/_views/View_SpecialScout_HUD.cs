/// <summary>
/// Shows the player's Yc and Sp amounts with thousands separators, refreshing them on each
/// RocPlayerSync change event from Init until the view is destroyed.
/// </summary>
public class View_SpecialScout_HUD : MCView
{
	/// <summary>
	/// 閉じる.
	/// </summary>
	protected override void OnDestroy()
	{
		PELDETRO.Net.RocPlayerSync.DidChangeEvent -= UpdateLabel;
		
		base.OnDestroy();
	}
	
	public void Init()
	{
		InitInternalLabel();
		PELDETRO.Net.RocPlayerSync.DidChangeEvent += UpdateLabel;
		UpdateLabel(YTSApp.SharedInstance.MyUser.Info.Static);
	}
	
	private void UpdateLabel(PELDETRO.Net.RocPlayerSync ro)
	{
		Labels["PGM_YcNum"].text = ro.Yc.ToString("#,0");
		Labels["PGM_SpNum"].text = ro.Sp.ToString("#,0");
	}
}
