using PELDETRO;
using UnityEngine;
using PELDETRO.Net;
using PELDETRO.Raid;

/// <summary>
/// 討伐ボス戦闘終了通知ダイアログ.
/// </summary>
public class Dialog_RaidBattleAlreadyFinished : YTSView
{
	//
	// Private variables.
	//

	/// <summary>
	/// 終了時に呼び出すメソッド
	/// </summary>
	private System.Action m_didEnd = null;

	//
	// Public methods.
	//

	/// <summary>
	/// Constructor.
	/// </summary>
	public Dialog_RaidBattleAlreadyFinished()
	{
		// DO NOTHING.
	}

	/// <summary>
	/// クラスのインスタンスを作成する.
	/// </summary>
	/// <returns>The create.</returns>
	/// <remarks>クラスの実装が変わっても、呼出し側に影響が出ないようにするため</remarks>
	public static Dialog_RaidBattleAlreadyFinished Create()
	{
		// The prefab must carry this component; the instance is taken from the clone, not from the
		// loaded asset.
		var _resource = Resources.Load("_Raid/_Battle/Dialog_RaidBattleAlreadyFinished") as GameObject;
		return ((GameObject)Instantiate(_resource)).GetComponent<Dialog_RaidBattleAlreadyFinished>();
	}

	/// <summary>
	/// OnDestroy event.
	/// </summary>
	protected override void OnDestroy()
	{
		// クラス変数の破棄・初期化
		m_didEnd = null;

		//親クラスのプロパティ
		base.OnDestroy();
	}

	/// <summary>
	/// データの初期化
	/// </summary>
	/// <param name="info"></param>
	/// <param name="didEnd"></param>
	public void Init(RaidInfo info, System.Action didEnd = null)
	{
		// コールバックメソッドの定義
		m_didEnd = didEnd;

		// UIオブジェクトの初期化
		base.InitInternalLabel();
		// The label and button maps must be filled before the lookups below index them.
		base.InitInternalSFLabel();
		base.InitInternalButton();

		// ラベルの初期化
		Labels["PGM_TargetNameLevel"].text = info.RivalTeamName;
		// The localized text is a format string whose placeholder receives the owner name.
		string _label = Localization.instance["RAID_DETAIL_FINISHED_DIALOG_0"];
		SFLabels["PGM_OwnerName"].Text = string.Format(_label, info.OwnerName);
	}

	//
	// Private methods.
	//

	/// <summary>
	/// 閉じるボタンのタップイベント
	/// </summary>
	private void DidTapClose()
	{
		// コールバックメソッド呼出し
		if (m_didEnd != null)
		{
			// The dialog never closes itself; whoever passed didEnd must destroy it, and
			// Screen_RaidBattle does so only after its mode change succeeds.
			m_didEnd();
		}
	}
}
