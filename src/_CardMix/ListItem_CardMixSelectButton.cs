/*
 * Row with all-select, all-deselect and mix buttons. Init points all three at one target object
 * that receives their messages, and each setter then enables or disables one button. Init must run
 * first because it fills the button table.
 */
using UnityEngine;

public class ListItem_CardMixSelectButton : MCView {

	protected override void OnDestroy() {
		base.OnDestroy();
	}

	public void Init(GameObject buttonTarget) {
		InitInternalButton();

		Buttons["AllSelectButton"].target = buttonTarget;
		Buttons["AllDeselectButton"].target = buttonTarget;
		Buttons["MixButton"].target = buttonTarget;
	}

	public void SetEnableAllSelectButton(bool enable) {
		Buttons["AllSelectButton"].SetEnable(enable);
	}
	public void SetEnableAllDeselectButton(bool enable) {
		Buttons["AllDeselectButton"].SetEnable(enable);
	}
	public void SetEnableMixButton(bool enable) {
		Buttons["MixButton"].SetEnable(enable);
	}
}
