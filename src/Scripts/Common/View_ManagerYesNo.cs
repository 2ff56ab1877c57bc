/*
 * Yes/no dialog with a manager line played through UILabelChangeSpeedExtension. It only raises
 * events on taps and stays open until the caller disposes it.
 */
using System;
using UnityEngine;

/// <summary>
/// 監督YesNoダイアログ
/// </summary>
public class View_ManagerYesNo : MCView, IDisposable {

	public event Action DidTapYesEvent;
	public event Action DidTapNoEvent;

	/// <summary>
	/// Clears both events before destroying the object, so handlers attached by callers are
	/// released with the dialog.
	/// </summary>
	public void Dispose() {
		DidTapYesEvent = null;
		DidTapNoEvent = null;
		Destroy(gameObject);
	}

	protected override void OnDestroy() {
		base.OnDestroy();
	}

	public void Init(string dialogText, string managerText) {
		InitInternalLabel();
		InitInternalButton();
		
		Labels["PGM_Dialog"].text = dialogText;
		var changeSpeed = Labels["PGM_Manager"].GetComponent<UILabelChangeSpeedExtension>();
		changeSpeed.Play(managerText);
	}

	private void DidTapYes() {
		if (DidTapYesEvent != null) DidTapYesEvent();
	}

	private void DidTapNo() {
		if (DidTapNoEvent != null) DidTapNoEvent();
	}
}
