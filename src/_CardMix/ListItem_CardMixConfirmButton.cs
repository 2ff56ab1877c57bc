/*
 * Footer row exposing a back and a mix button; the lookups only work after Awake has filled the
 * button table.
 */
using UnityEngine;

public class ListItem_CardMixConfirmButton : MCView {

	public UIButtonMessage BackButton {
		get { return Buttons["BackButton"]; }
	}
	public UIButtonMessage OKButtoon {
		get { return Buttons["MixButton"]; }
	}

	protected override void OnDestroy() {
		base.OnDestroy();
	}

	void Awake() {
		InitInternalButton();
	}
}
