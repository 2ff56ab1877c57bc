/*
 * Asks the user whether they are a child or an adult before a purchase and reports the answer
 * through callbacks set by Init. Every tap runs the matching callback if one was set, then
 * destroys the dialog.
 */
using UnityEngine;

/// この年齢で課金して大丈夫かを問うダイアログ
public class Dialog_AgeCheck : MCView {
	/// <summary>
	/// Receives true from the child button and false from the adult button.
	/// </summary>
	private System.Action<bool>	didTapIsChild;
	/// <summary>
	/// Runs only from the close button; the answer callback is not called in that case.
	/// </summary>
	private System.Action		didTapClose;

	/// インスタンス生成
	public static Dialog_AgeCheck Create() {
		var obj		= (GameObject)Object.Instantiate( Resources.Load( "_Common/_Purchase/Dialog_AgeCheck" ) );
		return obj.GetComponent<Dialog_AgeCheck>();
	}

	/// <summary>
	/// 削除
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( System.Action _didTapClose, System.Action<bool> _didTapIsChild ) {
		didTapIsChild = _didTapIsChild;
		didTapClose = _didTapClose;
	}

	/// <summary>
	/// 前のダイアログに戻る
	/// </summary>
	private void DidTapClose() {
		if( didTapClose != null ) didTapClose();
		Close();
	}

	/// <summary>
	/// 課金へ
	/// </summary>
	private void DidTapAdult() {
		if( didTapIsChild != null ) didTapIsChild( false );
		Close();
	}

	/// <summary>
	/// 課金しない
	/// </summary>
	private void DidTapChild() {
		if( didTapIsChild != null ) didTapIsChild( true );
		Close();
	}

	/// <summary>
	/// 削除
	/// </summary>
	private void Close() {
		Destroy( this.gameObject );
	}
}
