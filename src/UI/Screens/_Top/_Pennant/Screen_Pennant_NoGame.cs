/*
 * Screen with a message label. Start finds the label's UILabelChangeSpeedExtension. A tap opens My
 * Page through Dock only when that component was found and IsPageEnd is false.
 */
using UnityEngine;

public class Screen_Pennant_NoGame : MCView {
	private UILabelChangeSpeedExtension m_label;

	private void Awake() {
	}
	private void Start() {
		InitInternalLabel();
		m_label = Labels["Message"].GetComponent<UILabelChangeSpeedExtension>();
	}

	protected override void OnDestroy() {
		base.OnDestroy();
	}

	private void DidTap() {
		if (m_label == null) {
			return;
		}

		if (m_label.IsPageEnd) {
			return;
		}

		Dock.SharedInstance.DidTapMyPage();
	}

}
