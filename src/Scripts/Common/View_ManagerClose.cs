/*
 * Dialog that shows a text plus a manager line played through UILabelChangeSpeedExtension, then
 * runs an optional callback and destroys itself when tapped.
 */
using System;
using UnityEngine;

/// <summary>
/// 監督クローズダイアログ
/// </summary>
public class View_ManagerClose : MCView {
	
	Action m_didTapDelegate;

	protected override void OnDestroy() {
		base.OnDestroy();
	}

	public void Init(string dialogText, string managerText, Action didTap=null) {
		InitInternalLabel();
		InitInternalButton();
		
		Labels["PGM_Dialog"].text = dialogText;
		var changeSpeed = Labels["PGM_Manager"].GetComponent<UILabelChangeSpeedExtension>();
		changeSpeed.Play(managerText);

		m_didTapDelegate = didTap;
	}

	private void DidTap() {
		// The callback runs before Destroy.
		if (m_didTapDelegate != null) m_didTapDelegate();
		Destroy(gameObject);
	}
}
