/*
 * Shows the card after a workout limit-up, playing a success sound and one of two limit-up
 * animations chosen by bFinal. A tap after the card has loaded closes the screen and calls the
 * completion callback.
 */
using UnityEngine;
using System.Collections;

public class Screen_WorkoutLimitUpEffect : MCView {
  // Public

  public GameObject ResultCardAnchor;
  public Animation LimitUpAnimation;

  // Private

  private System.Action m_didEnd;
  private bool m_bStarted;

  // method

  void Start() {
    // SE
    YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_Success, false);
  }

  protected override void OnDestroy() {
    base.OnDestroy();
  }

  public void Init(PELDETRO.OwnPlayerCard resultCard, bool bFinal, System.Action didEnd){
    m_didEnd = didEnd;
    CardLarge.Create(resultCard, (obj) => {
      if(IsDestroyed) {
        GameObject.Destroy(obj.gameObject);
        return;
      }
      MCUIManager.AddChild(ResultCardAnchor, obj.gameObject);
      m_bStarted = true;
    });

    // The animation starts at once, alongside the card load, so it may already be running before
    // the card appears.
    StartCoroutine(PlayLimitUp(bFinal));
  }

  IEnumerator PlayLimitUp(bool bFinal){
    string animName = bFinal ? "Screen_WorkoutResultLimitUp2" : "Screen_WorkoutResultLimitUp1";
    LimitUpAnimation.Play(animName);
    while(LimitUpAnimation.isPlaying){
      yield return null;
    }
  }

  /// <summary>
  /// A tap closes the screen even while the animation is still playing.
  /// </summary>
  void DidTap() {
    if(!m_bStarted){
      return;
    }

    GameObject.Destroy(gameObject);
    if(m_didEnd != null) {
      m_didEnd();
    }
  }
}
