/*
 * Confirmation dialog with OK and Cancel. Init stores one action for each button. Each button runs
 * its action, if set, and then destroys the dialog, and OnDestroy clears both actions.
 */
using UnityEngine;
using System;

//機能：スキップするか最終チェックを行う
public class View_Dialog_PennantMatchListSkipCheck : MCView {
	private Action didTapOk;
	private Action didTapCancel;

	protected override void OnDestroy() {
		this.didTapOk = null;
		this.didTapCancel = null;
		base.OnDestroy();
	}

	public void Init(Action didTapOk,Action didTapCancel) {
		this.didTapOk = didTapOk;
		this.didTapCancel = didTapCancel;
	}

	//消す
	private void DidTapCancel() {
		if( this.didTapCancel != null ) {
			// The action runs before the dialog is destroyed, on Cancel and OK alike.
			this.didTapCancel();
		}
		DestroySelf();
	}

	//スキップする
	private void DidTapOk() {
		if( this.didTapOk != null ) {
			this.didTapOk();
		}
		DestroySelf();
	}
	
	private void DestroySelf() {
		Destroy(this.gameObject);
	}
}
