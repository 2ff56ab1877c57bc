/*
 * Counts PGM_Num up from 1 to the given count, restarting the animation each step and waiting
 * PlayOnceTimeSec between steps.
 */
using UnityEngine;
using System.Collections;

public class View_SecretScoutMulti_Success : MCView {
    public float PlayOnceTimeSec;

    int? m_count;

    protected override void OnDestroy() {
        base.OnDestroy();
    }

    public void Init(int count) {
        m_count = count;
    }

    IEnumerator Start() {
        // Waits for Init. Example: count 3 at 0.5 s shows 1, 2, 3 over 1.5 s; count 0 only stops
        // the animation.
        while(m_count.HasValue == false) { yield return null; }

        InitInternalLabel();
        for(int i = 0; i < m_count.Value; i++) {
            Labels["PGM_Num"].text = (i + 1).ToString();
            animation.Stop();
            animation.Play();
            yield return new WaitForSeconds(PlayOnceTimeSec);
        }
        animation.Stop();
    }
}
