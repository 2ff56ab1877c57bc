using System;
using UnityEngine;

/// <summary>
/// 左右2択のスイッチ.
/// タップ(スイッチ本体か、つまみの UISwitchObject)で反対側へ切り替わり DidChangeEvent を送る.
/// つまみ(子の UISwitchObject)は今の側の位置へ動く.
/// </summary>
public class UISwitch : MonoBehaviour
{
	/// <summary>タップで切り替わった時</summary>
	public event Action<UISwitch> DidChangeEvent;

	/// <summary>つまみが動く時間(秒)</summary>
	public float Duration = 0.15f;

	/// <summary>置いた時は右側(カード強化の素材はカード側、ペナントはBリーグ側: 呼び元は左へ SwitchImmediately で切り替える)</summary>
	bool m_bLeft = false;

	/// <summary>
	/// 左側になっているか.
	/// </summary>
	public bool IsLeft
	{
		get { return m_bLeft; }
	}

	/// <summary>
	/// 指定の側にする. DidChangeEvent は送らない.
	/// </summary>
	/// <param name="bLeft">左側にするか</param>
	/// <param name="bAnimate">つまみを動かして見せるか(false ならすぐ置く)</param>
	public void Switch(bool bLeft, bool bAnimate)
	{
		m_bLeft = bLeft;
		foreach (UISwitchObject obj in GetComponentsInChildren<UISwitchObject>(true))
		{
			obj.Place(bLeft, bAnimate ? Duration : 0f);
		}
	}

	/// <summary>
	/// つまみを今と反対側へすぐに置く(初期表示用). DidChangeEvent は送らない.
	/// </summary>
	/// <param name="switchObject">動かすつまみ(UISwitchObject のオブジェクト)</param>
	public void SwitchImmediately(GameObject switchObject)
	{
		UISwitchObject knob = (switchObject != null) ? switchObject.GetComponent<UISwitchObject>() : null;
		bool bLeft = (knob != null && knob.IsPlaced) ? !knob.IsLeft : !m_bLeft;
		Switch(bLeft, false);
	}

	void Start()
	{
		// つまみを今の側に置く
		foreach (UISwitchObject obj in GetComponentsInChildren<UISwitchObject>(true))
		{
			if (!obj.IsPlaced)
			{
				obj.Place(m_bLeft, 0f);
			}
		}
	}

	void OnClick()
	{
		Toggle();
	}

	/// <summary>
	/// タップで反対側へ切り替える.
	/// </summary>
	public void Toggle()
	{
		if (!enabled)
		{
			return;
		}

		Switch(!m_bLeft, true);
		if (DidChangeEvent != null)
		{
			DidChangeEvent(this);
		}
	}
}
