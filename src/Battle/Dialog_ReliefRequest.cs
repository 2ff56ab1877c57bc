using UnityEngine;
using PELDETRO.Raid;

/// <summary>
/// 協力申請ダイアログ.
/// </summary>
public class Dialog_ReliefRequest : MCView
{
	//
	// Private variables.
	//

	/// <summary>
	/// 協力申請時に呼び出すメソッド
	/// </summary>
	System.Action didReliefRequest = null;

	/// <summary>
	/// 協力申請をキャンセルした時に呼び出すメソッド
	/// </summary>
	System.Action didCancel = null;

	//
	// Public methods.
	//

	/// <summary>
	/// Constructor.
	/// </summary>
	public Dialog_ReliefRequest()
	{
		// DO NOTHING.
	}

	/// <summary>
	/// クラスのインスタンスを作成する.
	/// </summary>
	/// <returns>The create.</returns>
	/// <remarks>クラスの実装が変わっても、呼出し側に影響が出ないようにするため</remarks>
	public static Dialog_ReliefRequest Create()
	{
		var _resource = Resources.Load("_Raid/_Battle/Dialog_ReliefRequest") as GameObject;
		// The prefab must carry this component; the instance is taken from the clone.
		return ((GameObject)Instantiate(_resource)).GetComponent<Dialog_ReliefRequest>();
	}

	/// <summary>
	/// OnDestroy event.
	/// </summary>
	protected override void OnDestroy()
	{
		// クラス変数の破棄・初期化
		didReliefRequest = null;
		// Dropping the callbacks releases the closures and whatever they capture once the view is
		// gone.
		didCancel = null;

		//親クラスのプロパティ
		base.OnDestroy();
	}

	/// <summary>
	/// データの初期化
	/// </summary>
	/// <param name="didReliefRequest"></param>
	/// <param name="didCancel"></param>
	public void Init(System.Action didReliefRequest, System.Action didCancel)
	{
		// コールバックメソッドの定義
		this.didReliefRequest = didReliefRequest;
		// Either callback may be null; its button then does nothing, and the dialog stays open
		// because it never destroys itself.
		this.didCancel = didCancel;
	}

	//
	// Private methods.
	//

	/// <summary>
	/// 協力申請ボタンのタップイベント
	/// </summary>
	private void DidTapReliefRequest()
	{
		// コールバックメソッド呼出し
		if (didReliefRequest != null)
		{
			// Closing the dialog is the callback's job; the relief flow destroys it once the
			// server replies.
			didReliefRequest();
		}
	}

	/// <summary>
	/// 協力申請をやめるボタンのタップイベント
	/// </summary>
	private void DidTapCancel()
	{
		// コールバックメソッド呼出し
		if (didCancel != null)
		{
			didCancel();
		}
	}
}
