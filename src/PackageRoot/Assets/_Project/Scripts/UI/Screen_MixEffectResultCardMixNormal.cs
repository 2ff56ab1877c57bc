/*
 * Shows the result of a normal card mix: the base card is displayed large while the experience bar
 * moves from the base card's progress to the result card's, filling completely and playing a
 * level-up tween for each level gained. Init loads the card, and the bar starts moving only after
 * the card finishes its own setup. A tap during the animation jumps to the final state, and a tap
 * in the waiting state destroys the screen and calls the completion callback.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Screen_MixEffectResultCardMixNormal : MCView {
  // Public

  public GameObject ResultCardAnchor;
  public UISlider ExpBar;
  public float ExpBarSpeed = 1.5f;
  public TweenPosition LevelUpFrontTween;
  public Color ExpBarMaxColor;

  // Private

  private System.Action m_didEnd;
  /// <summary>
  /// True while an iTween value tween runs; TweenExpBar polls it and CompleteExpBarHandler clears
  /// it.
  /// </summary>
  private bool m_isPlayingExpBarTween = false;
  private PELDETRO.OwnPlayerCard m_baseCard;
  private PELDETRO.OwnPlayerCard m_resultCard;
  private CardLarge m_cardLarge;
  /// <summary>
  /// Level shown on the card when the current full-bar tween completes.
  /// </summary>
  private int m_dispLevel;
  /// <summary>
  /// None before Init and after closing, Anim while the bar moves, Wait once the bar has reached
  /// its final value.
  /// </summary>
  private enum State{
    None, Anim, Wait
  }
  /// <summary>
  /// Set once the card has been attached; taps before that are ignored.
  /// </summary>
  private bool m_bStarted;

  // Method

  private State m_state = State.None;

  protected override void OnDestroy() {
    base.OnDestroy();
  }

  /// <summary>
  /// The state becomes Anim at once, before the card load completes, so a tap after the card
  /// attaches but before the bar starts still jumps to the end.
  /// </summary>
  public void Init(PELDETRO.OwnPlayerCard baseCard, PELDETRO.OwnPlayerCard resultCard, System.Action didEnd){
    m_didEnd = didEnd;
    m_baseCard = baseCard;
    m_resultCard = resultCard;
    m_state = State.None;

    CardLarge.Create(baseCard, (obj) => {
      if(IsDestroyed) {
        GameObject.Destroy(obj.gameObject);
        return;
      }
      // The bar starts only after the card has finished initializing, so UpdateDispLevel has a
      // card to update.
      obj.DidEndInit += () => { 
        m_cardLarge = obj;
        StartCoroutine(StartExpBarTween(baseCard, resultCard));
      };
      MCUIManager.AddChild(ResultCardAnchor, obj.gameObject);
      m_bStarted = true;
    });

    m_state = State.Anim;
  }

  /// <summary>
  /// Example: base level 3 at 0.4 and result level 5 at 0.25. The bar fills 0.4 to 1 showing level
  /// 4, then 0 to 1 showing level 5, then 0 to 0.25. At max level the last fill is skipped and the
  /// bar is recolored instead.
  /// </summary>
  IEnumerator StartExpBarTween(PELDETRO.OwnPlayerCard baseCard, PELDETRO.OwnPlayerCard resultCard){
    // 経験値バーのレベルアップをシミュレート
    int lvUpCount = resultCard.Level - baseCard.Level;
    if(lvUpCount != 0){
      m_dispLevel = baseCard.Level + 1;
      yield return StartCoroutine(TweenExpBar(baseCard.ExpPercent, 1));
      for (int i = 0; i < lvUpCount - 1; ++i ){
        m_dispLevel = baseCard.Level + i + 2;
        yield return StartCoroutine(TweenExpBar(0, 1));
      }

      if(resultCard.IsLevelMax)
        ExpBar.foreground.GetComponent<UISprite>().color = ExpBarMaxColor;
      else
        yield return StartCoroutine(TweenExpBar(0, resultCard.ExpPercent));
    }
    else{
      yield return StartCoroutine(TweenExpBar(baseCard.ExpPercent, resultCard.ExpPercent));
    }
    m_state = State.Wait;
  }

  /// <summary>
  /// iTween sends the update and complete messages to this object by method name, and the loop
  /// waits until the complete handler clears the flag.
  /// </summary>
  IEnumerator TweenExpBar(float start, float end){
    m_isPlayingExpBarTween = true;
    Hashtable hash = iTween.Hash("from", start, "to", end, "speed", ExpBarSpeed, "onupdate", "UpdateExpBarHandler","oncomplete", "CompleteExpBarHandler");
    iTween.ValueTo(gameObject, hash);
    while(m_isPlayingExpBarTween){
      yield return null;
    }
  }

  void UpdateExpBarHandler(float value){
    ExpBar.sliderValue = value;
  }

  void CompleteExpBarHandler(){
    // A level-up is shown only when a tween ends at exactly 1.
    if(ExpBar.sliderValue == 1){
      StartLvUpTween();
      if(m_cardLarge != null) {
        m_cardLarge.UpdateDispLevel(m_dispLevel);
      }
    }
    m_isPlayingExpBarTween = false;
  }

  void StartLvUpTween(){
    LevelUpFrontTween.Reset();
    LevelUpFrontTween.Play(true);
    // SE
    YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_Success, false);
  }

  /// <summary>
  /// In Anim, stops tweens and coroutines and snaps the bar, level and color to the result; in
  /// Wait, closes the screen.
  /// </summary>
  void DidTap() {
    if(!m_bStarted){
      return;
    }

    if(m_state == State.Anim) {
      if(m_isPlayingExpBarTween){
        iTween.Stop(gameObject);
      }
      StopAllCoroutines();
      ExpBar.sliderValue = m_resultCard.ExpPercent;
      // However many levels were gained, a single level-up tween plays and the card jumps straight
      // to the result level.
      if(m_baseCard.Level != m_resultCard.Level ) {
        StartLvUpTween();
        if(m_cardLarge != null) {
          m_cardLarge.UpdateDispLevel(m_resultCard.Level);
        }
      }

      if(m_resultCard.IsLevelMax)
        ExpBar.foreground.GetComponent<UISprite>().color = ExpBarMaxColor;

      m_state = State.Wait;
    }
    else if(m_state == State.Wait) {
      m_state = State.None;
      m_bStarted = false;
      GameObject.Destroy(gameObject);
      if(m_didEnd != null) {
        m_didEnd();
      }
    }
  }
}
