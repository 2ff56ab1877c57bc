/*
 * Checks the Animation on this object every frame. m_bPlaying latches to true while it plays, so
 * the first frame the animation is found stopped calls AnimStop once.
 */
using UnityEngine;

/// <summary>
/// 同じオブジェクトの Animation の再生が終わったら、自分と親たちへ MessageName("DidAnimEnd")を送る.
/// 終わりは クリップ末尾のアニメーションイベント(AnimStop)か、再生中→停止 の変化で知る.
/// </summary>
public class MCAnimStopMessage : MonoBehaviour
{
	public string MessageName = "DidAnimEnd";

	bool m_bPlaying;

	void Update()
	{
		Animation anim = animation;
		if (anim == null)
		{
			return;
		}
		if (anim.isPlaying)
		{
			m_bPlaying = true;
		}
		else if (m_bPlaying)
		{
			AnimStop();
		}
	}

	/// <summary>
	/// アニメーション終了(クリップ末尾のアニメーションイベントから呼ばれる).
	/// </summary>
	public void AnimStop()
	{
		m_bPlaying = false;
		// The message goes to this object first and then to each parent up to the root, and no
		// receiver is required.
		for (Transform t = transform; t != null; t = t.parent)
		{
			t.gameObject.SendMessage(MessageName, SendMessageOptions.DontRequireReceiver);
		}
	}
}
