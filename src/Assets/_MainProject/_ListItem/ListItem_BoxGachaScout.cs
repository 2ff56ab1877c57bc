/*
 * A scout tab entry for one scout type, offering single and ten-draw buttons priced in EP. Init
 * picks two control records from Screen_BoxGacha by type, sets the texts and the scout image, and
 * wires the buttons. Update enables or disables each button every frame from the player's current
 * EP. A tap checks EP again before passing the chosen record to PlayGacha.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// ガチ還元タブ viewBoxGachaTop
/// </summary>
public class ListItem_BoxGachaScout : MCView
{
	/// <summary>
	/// タイプ
	/// </summary>
	public int m_type;
	
	/// <summary>
	/// 価格
	/// </summary>
	public int m_value;
	
	/// <summary>
	/// スカウトデータ１回
	/// </summary>
	public PELDETRO.Net.Tm_box_gacha_get_card_control_list m_info0;
	
	/// <summary>
	/// スカウトデータ１０回
	/// </summary>
	public PELDETRO.Net.Tm_box_gacha_get_card_control_list m_info1;
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init (int type)
	{
		m_type = type;
		InitInternalLabel ();
		InitInternalSprite ();
		InitInternalButton ();

		//情報取得
		var mgr = Screen_BoxGacha.SharedInstance;
		var version = mgr.TmBoxGachaManagement().version;
		// Type 0 uses control entries 0 and 1, and any other type uses 2 and 3; m_info0 is the
		// single draw and m_info1 the ten-draw.
		m_info0 = (type == 0) ? mgr.TmBoxGachaCardControl (version, 0) : mgr.TmBoxGachaCardControl (version, 2);
		m_info1 = (type == 0) ? mgr.TmBoxGachaCardControl (version, 1) : mgr.TmBoxGachaCardControl (version, 3);

		//タイトル情報設定
		Labels["PGM_Title"].text = Localization.instance["BOX_GACHA_SCOUT_TITLE_" + type];
		// The localization keys are built by appending the type number, so each type needs its own
		// entries.
		Labels["PGM_Info"].text = Localization.instance["BOX_GACHA_SCAUT_INFO_" + type];
		//価格
		Labels["PGM_EPCost"].text = m_info0.use_value.ToString () + "EP";
		//スカウトマン画像
		if (type == 0) {
			Sprites["Scoutman"].spriteName = "Skill_veteran";
		} else {
			Sprites["Scoutman"].spriteName = "Skill_rookie";
		}
		
		//ボタン
		if (IsButton01 ()) {
			Labels["PGM_Count1"].text = Localization.instance ["BOX_GACHA_BUTTON_COUNT_1"];
		} else {
			Labels["PGM_Count1"].text = Localization.instance ["BOX_GACHA_BUTTON_COUNT_1"];
			Buttons["1timesButton"].SetEnable (false);
		}
		if (IsButton10 ()) {
			Labels["PGM_Count10"].text = Localization.instance ["BOX_GACHA_BUTTON_COUNT_10"];			
		} else {
			Labels["PGM_Count10"].text = Localization.instance ["BOX_GACHA_BUTTON_COUNT_10"];
			Buttons["10timesButton"].SetEnable (false);
		}
		Buttons ["1timesButton"].target = gameObject;
		Buttons ["1timesButton"].functionName = "DidTapButton01";
		Buttons ["10timesButton"].target = gameObject;
		Buttons ["10timesButton"].functionName = "DidTapButton10";
	}

	/// <summary>
	/// アップデート
	/// </summary>
	private void Update ()
	{
		//ボタンの活性化
		if (IsButton01 ()) {
			// This runs every frame, so a change of EP made elsewhere updates both buttons with no
			// outside call.
			Buttons ["1timesButton"].SetEnable (true);
		} else {
			Buttons["1timesButton"].SetEnable (false);
		}
		if (IsButton10 ()) {
			Buttons ["10timesButton"].SetEnable (true);
		} else {
			Buttons["10timesButton"].SetEnable (false);
		}
	}
	
	/// <summary>
	/// ボタンが押せるか？
	/// </summary>
	/// <returns><c>true</c>, if the button can be pressed, <c>false</c> otherwise.</returns>
	private bool IsButton01 ()
	{
		PlayerInfoData myUser = YTSApp.SharedInstance.MyUser.Info;
		// Example: with a use_value of 300, the button is available from 300 EP upward.
		return (myUser.Static.Ep >= m_info0.use_value);
	}
	private bool IsButton10 ()
	{
		PlayerInfoData myUser = YTSApp.SharedInstance.MyUser.Info;
		return (myUser.Static.Ep >= m_info1.use_value);
	}
	
	/// <summary>
	/// １回スカウト
	/// </summary>
	private void DidTapButton01 ()
	{
		// Checked again at tap time so that no draw is requested without enough EP, whatever state
		// the button is in.
		if (!IsButton01 ()) {
			return;	
		}
		Screen_BoxGacha.SharedInstance.PlayGacha (m_info0);
	}
	
	/// <summary>
	/// 10回スカウト
	/// </summary>
	private void DidTapButton10 ()
	{
		if (!IsButton10 ()) {
			return;			
		}
		Screen_BoxGacha.SharedInstance.PlayGacha (m_info1);
	}

}
