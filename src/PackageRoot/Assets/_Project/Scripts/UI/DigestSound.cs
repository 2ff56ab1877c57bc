/*
 * Plays a sound effect either through NGUITools at full volume and pitch or through the shared
 * YTSSoundControl.
 */
using UnityEngine;

public class DigestSound : MonoBehaviour
{

    void PlaySE(AudioClip seFile)
    {
        NGUITools.PlaySound(seFile, 1f, 1f);
    }

    void PlaySE2(YTSSoundClip SoundClip)
    {
        YTSSoundControl.SharedInstance.PlaySE(SoundClip, false);
    }
}
