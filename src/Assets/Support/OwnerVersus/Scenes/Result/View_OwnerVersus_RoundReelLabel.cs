/*
 * Counts a label up to a target value over Duration seconds for a slot-reel effect. Play resets
 * the timer and shows 0. Update then shows the proportional value with its last digit spinning
 * each frame, and Stop shows the exact target once the time is up.
 */
using UnityEngine;

/// <summary>
/// 数字をリールのように回しながら目標の値まで数え上げるラベル(獲得ファン数の演出).
/// </summary>
public class View_OwnerVersus_RoundReelLabel : MonoBehaviour
{
    public UILabel Label;
    public float Duration = 1.0f;

    private int m_target;
    private float m_time;
    private bool m_bPlaying;
    private int m_reel;

    public bool IsPlaying { get { return m_bPlaying; } }

    /// <summary>0 から value まで回し始める</summary>
    public void Play(int value)
    {
        if (Label == null)
        {
            Label = GetComponentInChildren<UILabel>();
        }
        m_target = value;
        m_time = 0f;
        m_bPlaying = true;
        Label.text = "0";
    }

    /// <summary>回転を止めて最終の値を出す</summary>
    public void Stop()
    {
        m_bPlaying = false;
        if (Label != null)
        {
            Label.text = m_target.ToString();
        }
    }

    private void Update()
    {
        if (!m_bPlaying)
        {
            return;
        }

        m_time += Time.deltaTime;
        // A Duration of zero or less shows the target on the first frame.
        if (Duration <= 0f || m_time >= Duration)
        {
            Stop();
            return;
        }

        // 上の桁は進み具合どおり、一番下の桁だけはリールのように毎フレーム回す
        int value = Mathf.FloorToInt(m_target * (m_time / Duration));
        m_reel = (m_reel + 1) % 10;
        // For example, with target 1234 at half time, value is 617 and the tens part is 610. A
        // reel digit of 3 then shows 613.
        int reel = (value / 10) * 10 + m_reel;
        // The cap keeps the spinning digit from overshooting. For example, with target 5, a reel
        // value of 7 shows 5.
        Label.text = Mathf.Min(reel, m_target).ToString();
    }
}
