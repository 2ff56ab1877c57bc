/*
 * Shows YP, YC and level on the mission HUD. It stays in sync with the static player sync change
 * event, and it can count YP up toward the current value. The displayed YP lives in `m_nowDispYP`.
 * The change handler, `UpdateDispYP` and `FixedUpdate` all write to it, and the handler stops any
 * running count-up.
 */
using UnityEngine;

/// <summary>
/// ミッションHUD
/// </summary>
public class View_Mission_HUD : MCView
{
	public UIButton MyPageButton;

	//--------------------------------------------------------
	/// <summary>
	/// デストラクタ
	/// </summary>
	protected override void OnDestroy ()
	{
		// The event is static, so unsubscribing keeps it from calling a destroyed view.
		PELDETRO.Net.RocPlayerSync.DidChangeEvent -= this.DidChangePlayerSync;
		base.OnDestroy ();
	}

	//--------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		this.InitInternalLabel();

		// イベント
		PELDETRO.Net.RocPlayerSync.DidChangeEvent += this.DidChangePlayerSync;
		
		// 事前に動的情報を更新しておく
		this.DidChangePlayerSync( YTSApp.SharedInstance.MyUser.Info.Static );

		// This runs after the handler, so the YP label ends up showing the full `Yp`, without the
		// `AutoSellYp` subtraction.
		UpdateDispYP(false);
	}

	//--------------------------------------------------------
	/// <summary>
	/// プレイヤーの動的情報が更新されたタイミングで呼ばれるイベント
	/// </summary>
	/// <param name="ro">更新後の動的情報</param>
	private void DidChangePlayerSync(PELDETRO.Net.RocPlayerSync ro)
	{	
		m_nowDispYP = ro.Yp;
		m_bPlayCountUp = false;

		// ミッションの表示賞金データがあれば更新
		var rocFowardInning = ((PELDETRO.Net.RocFowardInning)YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocFowardInning]);
		// A pending auto-sell amount is held back, so a later count-up can show it. For example,
		// `Yp` 5000 with `AutoSellYp` 300 displays "4,700".
		if(rocFowardInning != null && rocFowardInning.AutoSellYp > 0) {
			m_nowDispYP -= rocFowardInning.AutoSellYp;
		}

		// The "#,0" format adds group separators, so 4700 becomes "4,700" in cultures that use
		// commas.
		Labels["PGM_YP"].text = m_nowDispYP.ToString("#,0");
		Labels["PGM_YC"].text = ro.Yc.ToString("#,0");
		Labels["PGM_Level"].text  = (ro.Level > 0 ) ? ro.Level.ToString() : "-";
	}

	/// <summary>
	/// 現在の所持YPをHUDに反映する(カード売却用)
	/// </summary>
	public void UpdateDispYP(bool bWithAnimation = false)
	{
		if (bWithAnimation == false) {
			m_nowDispYP  = YTSApp.SharedInstance.MyUser.Info.Static.Yp;
			Labels["PGM_YP"].text = m_nowDispYP.ToString("#,0");
		} else {
			// The count-up starts from the currently displayed value, which may be below `Yp`
			// after the auto-sell subtraction.
			m_bPlayCountUp = true;
		}
	}
	
	int m_nowDispYP;
	bool m_bPlayCountUp;
	
	private void FixedUpdate()
	{
		if (m_bPlayCountUp == false) {
			return;
		}

		// The display rises by 3 per fixed step, so going from 4,700 to 5,000 takes 100 steps.
		const int CountUpValue = 3;
		m_nowDispYP += CountUpValue;
		// When the display reaches or passes `Yp`, it is set to `Yp` exactly and the count-up
		// stops. If the display was already above `Yp`, this drops it to `Yp` on the first step.
		if (YTSApp.SharedInstance.MyUser.Info.Static.Yp <= m_nowDispYP) {
			m_bPlayCountUp = false;
			m_nowDispYP = YTSApp.SharedInstance.MyUser.Info.Static.Yp;
		}
		Labels["PGM_YP"].text = m_nowDispYP.ToString("#,0");
	}
}
