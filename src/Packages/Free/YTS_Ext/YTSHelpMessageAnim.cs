/*
 * Scrolls a label's text leftward in an endless loop like a ticker. Start localizes the label and
 * schedules PlayAnim after 0.8 seconds. PlayAnim places the label at x = 320 and loops a position
 * tween to x = -320 minus the text width. OnLocalize re-localizes and schedules the animation
 * again, and ReStart replays it only after the first run has set m_bStart.
 */
using PELDETRO;
using UnityEngine;

[RequireComponent (typeof(UILabel))]
public class YTSHelpMessageAnim : MonoBehaviour {

	private const float StartWaitTime = 0.8f;

	private UILabel m_label;
	private bool m_bStart;

	// 外部からアニメーションを再開させたい場合に使用
	public void ReStart() {
		if(!m_bStart) return;
		PlayAnim();
	}

	void Start () {	
		var l = GetComponent<UILocalize>();
		if(l != null) l.Localize();
		m_label = GetComponent<UILabel>();
		Invoke("PlayAnim", StartWaitTime);
	}
	
	private void PlayAnim () {
		var initPos = SetInitPos();
		// The printed width is scaled by the label's x scale to get its local width.
		float textWidth = m_label.font.CalculatePrintedSize(m_label.text, m_label.supportEncoding, m_label.symbolStyle).x *
					  m_label.transform.localScale.x;
		var endPos = new Vector3(-320f - textWidth, initPos.y, initPos.z);
		// The duration grows with the text width, e.g. text 400 wide ends at x = -720 and takes 5
		// seconds per loop.
		float moveSpeed = textWidth / 80f;
		// 再生
		transform.localPosition = initPos;
		var tween = UITweener.Begin<TweenPosition>(gameObject, moveSpeed);
		tween.from = initPos;
		tween.to = endPos;
		tween.style = UITweener.Style.Loop;
		m_bStart = true;
	}
	
	private Vector3 SetInitPos () {
		var currentPos = transform.localPosition;
		currentPos = new Vector3(320f, currentPos.y, currentPos.z);
		transform.localPosition = currentPos;
		return currentPos;
	}
	
	private void OnLocalize(Localization loc) {
		var l = GetComponent<UILocalize>();
		if(l != null) {
			l.Localize();
			Invoke("PlayAnim", StartWaitTime);
		}
	}
}
