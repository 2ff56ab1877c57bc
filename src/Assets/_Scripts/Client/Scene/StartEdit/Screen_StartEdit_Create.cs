/*
 * Shows the team-creation intro screen, plays a cheer one second after start and hands the next
 * tap to the callback given to init.
 */
using UnityEngine;

public class Screen_StartEdit_Create : MonoBehaviour
{
    System.Action m_didTapNext;

    void Start()
    {
        // Invoke finds the method by its name string, so renaming PlaySE silently breaks this
        // call.
        Invoke("PlaySE", 1f);
    }

    void PlaySE()
    {
        YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_Cheer);
    }

    public void init(System.Action didTapNext)
    {
        m_didTapNext = didTapNext;
    }

    void DidTapNextButton()
    {
        if(m_didTapNext != null) m_didTapNext();
    }
}
