/*
 * Runs the logo screen: it starts the BGM, moves itself 600 units right on Awake and back when the
 * logo animation starts 0.1 seconds later. After the animation ends it waits for the app to be
 * ready, for the BGM to stop and then m_endIntervalSec seconds, and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Screen_Logo : MCView
{
    void Awake()
    {
        transform.Translate(new Vector3(600, 0, 0));
    }

    void Start()
    {
        YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Dorbetor, false);

        Invoke("PlayAnim", 0.1f);

    }

    void PlayAnim()
    {
        var logoAnim = gameObject.GetComponentInChildren<MCAnimStopMessage>().animation;
        logoAnim.Play(logoAnim.clip.name);
        transform.Translate(new Vector3(-600, 0, 0));
    }

    void DidAnimEnd()
    {
        StartCoroutine(GoNext());
    }

    public float m_endIntervalSec;

    IEnumerator GoNext()
    {
        while (!YTSApp.IsReady) yield return null;

        while (YTSSoundControl.SharedInstance.IsPlayBGM) yield return null;

        yield return new WaitForSeconds(m_endIntervalSec);

        Destroy(gameObject);
    }
}
