/*
 * Displays a result card large and plays a success sound on start; a tap after the card has loaded
 * destroys the screen and calls the completion callback.
 */
using UnityEngine;

public class Screen_MixEffectResultTapClose : MCView {
  // Public

  public GameObject ResultCardAnchor;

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

  public void Init(PELDETRO.OwnPlayerCard resultCard, System.Action didEnd){
    m_didEnd = didEnd;
    CardLarge.Create(resultCard, (obj) => {
      if(IsDestroyed) {
        GameObject.Destroy(obj.gameObject);
        return;
      }
      MCUIManager.AddChild(ResultCardAnchor, obj.gameObject);
      m_bStarted = true;
    });
  }

  /// <summary>
  /// Taps that arrive before the card is attached do nothing.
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
