/*
 * Builds the draw menu top screen. It creates transition entries in a list, fills the point
 * labels, and opens a banner at the anchor. The box entry and the EP display both depend on a
 * raid-control event being active, and the step-up entry depends on the step-up period. The normal
 * entry and the notes entry are always added.
 */
using UnityEngine;

/// <summary>
/// GACHAトップ
/// </summary>
public class Screen_GachaTop : MCView {
	/// <summary>
	/// Height passed to the banner opened in Init.
	/// </summary>
	private const int GACHA_TOP_BANNER_HEIGHT = 300;

	public GameObject BannerAnchor;
	public UIList List;

	public GameObject ListItemGachaTransition_Box;
	public GameObject ListItemGachaTransition_StepUp;
	public GameObject ListItemGachaTransition_Normal;
	public GameObject ListitemNote;
	public GameObject EPCoinIcon;
	public GameObject EPCoinIconEffect;
	public GameObject EPBG;

	
	
	//////////////////////////////////////////////////
	#region event Methods
	
	protected override void OnDestroy() {
		
		base.OnDestroy();
	}
	
	#endregion
	
	
	//////////////////////////////////////////////////
	#region public Methods
	
	public void Init() {
		
		InitInternalLabel();
		InitList();
		InitDispPoints();

		Screen_Banner.Open( BannerAnchor.transform, Screen_Banner.Category.GachaTop, GACHA_TOP_BANNER_HEIGHT );

	}

	private void InitList() {
		PELDETRO.Net.Tm_raid_control_list control = null;
		control = PELDETRO.Net.YTSParams.GetNowRaidCantrolEvent();
		// The box draw entry is listed only while a raid-control event is active.
		if( control != null)
		{
			// BOXガシャ遷移
			List.CreateItem(ListItemGachaTransition_Box);
		}
		if(StepUpGachaHelper.IsStepUpGachaPeriod()){
			List.CreateItem(ListItemGachaTransition_StepUp);
		}

		// スカウト遷移
		List.CreateItem(ListItemGachaTransition_Normal);

		// 注意事項
		List.CreateItem(ListitemNote);
		
		// Lays out the list once, after all entries are created.
		List.Reposition(true);
	}

	private void InitDispPoints() {
		PELDETRO.PlayerInfoData myinfo = YTSApp.SharedInstance.MyUser.Info;
		Labels["PGM_EPNum"].text = myinfo.Static.Ep.ToString("#,0");
		Labels["PGM_SPNum"].text = myinfo.Static.Sp.ToString("#,0");
		Labels["PGM_YCNum"].text = myinfo.Static.Yc.ToString("#,0");
		//マスタ問い合わせ部分
		PELDETRO.Net.Tm_raid_control_list control = null;
		control = PELDETRO.Net.YTSParams.GetNowRaidCantrolEvent();
		// With no event running, the EP icon, its effect and its background are hidden, and the
		// label set just above is cleared.
		if (control == null)
		{
			//イベント実施中以外なので不要
			EPCoinIcon.SetActive(false);
			EPCoinIconEffect.SetActive(false);
			EPBG.SetActive(false);
			Labels["PGM_EPNum"].text = string.Empty;
		}
	}

	#endregion
}
