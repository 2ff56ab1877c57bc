using UnityEngine;
using PELDETRO.Net;
using PELDETRO.Raid;

/// <summary>
/// 協力申請通知ダイアログ.
/// </summary>
public class Dialog_ReliefRequestFinish : MCView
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
	public Dialog_ReliefRequestFinish()
	{
		// DO NOTHING.
	}

	/// <summary>
	/// クラスのインスタンスを作成する.
	/// </summary>
	/// <returns>The create.</returns>
	/// <remarks>クラスの実装が変わっても、呼出し側に影響が出ないようにするため</remarks>
	public static Dialog_ReliefRequestFinish Create()
	{
		var _resource = Resources.Load("_Raid/_Battle/Dialog_ReliefRequestFinish") as GameObject;
		// The prefab must carry this component; the instance is taken from the clone.
		return ((GameObject)Instantiate(_resource)).GetComponent<Dialog_ReliefRequestFinish>();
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
	/// <param name="didEnd"></param>
	public void Init(System.Action didEnd = null)
	{
		// コールバックメソッドの定義
		m_didEnd = didEnd;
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
			// The callback runs while the dialog still exists; unlike the other dialogs, this one
			// then destroys itself.
			m_didEnd();
		}

		// 自分を破棄する
		Destroy(gameObject);
	}
}
