/*
 * Moves a switch knob between LeftPosition and RightPosition, either snapping there or sliding
 * linearly over a given time. A tap on the knob is passed to the UISwitch above it.
 */
using UnityEngine;

/// <summary>
/// UISwitch のつまみ. スイッチの側に合わせて左右の位置へ動く.
/// タップされたら親のスイッチを切り替える.
/// </summary>
public class UISwitchObject : MonoBehaviour
{
	/// <summary>左側の時の位置(ローカル)</summary>
	public Vector3 LeftPosition = new Vector3(-40f, 0f, 0f);

	/// <summary>右側の時の位置(ローカル)</summary>
	public Vector3 RightPosition = new Vector3(40f, 0f, 0f);

	Vector3 m_from;
	Vector3 m_to;
	float m_duration;
	float m_time;

	/// <summary>置かれた側が左か</summary>
	public bool IsLeft { get; private set; }

	/// <summary>一度でも置かれたか</summary>
	public bool IsPlaced { get; private set; }

	/// <summary>
	/// 指定の側へ置く.
	/// </summary>
	/// <param name="bLeft">左側か</param>
	/// <param name="duration">動く時間(秒). 0 ならすぐ置く</param>
	public void Place(bool bLeft, float duration)
	{
		IsLeft = bLeft;
		IsPlaced = true;

		// Starts from wherever the knob currently is, so a Place during a slide continues from
		// there without a jump.
		m_from = transform.localPosition;
		m_to = bLeft ? LeftPosition : RightPosition;
		m_duration = duration;
		m_time = 0f;

		if (duration <= 0f)
		{
			transform.localPosition = m_to;
		}
	}

	void Update()
	{
		// A zero duration means idle; it is set after a snap or when a slide finishes.
		if (m_duration <= 0f)
		{
			return;
		}

		m_time += Time.deltaTime;
		// E.g. a duration of 0.15 with 0.075 s elapsed gives t 0.5, which puts a knob moving from
		// (-40,0,0) to (40,0,0) at the origin.
		float t = Mathf.Clamp01(m_time / m_duration);
		transform.localPosition = new Vector3(
			m_from.x + (m_to.x - m_from.x) * t,
			m_from.y + (m_to.y - m_from.y) * t,
			m_from.z + (m_to.z - m_from.z) * t);

		if (t >= 1f)
		{
			m_duration = 0f;
		}
	}

	void OnClick()
	{
		UISwitch sw = NGUITools.FindInParents<UISwitch>(gameObject);
		if (sw != null)
		{
			sw.Toggle();
		}
	}
}
