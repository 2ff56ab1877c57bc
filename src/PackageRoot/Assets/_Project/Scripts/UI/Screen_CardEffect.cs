/*
 * Runs a one-shot effect screen in which up to ten material cards or item icons are laid out in a
 * circle around a large base card and tinted by effect type, then an animation plays and the
 * screen destroys itself and calls the completion callback. Begin starts a coroutine that waits
 * for Start, frees unused assets, positions the anchors and requests asynchronous card loads.
 * m_loadCount tracks the outstanding loads, and DidLoacCard reveals the anchors and starts the
 * animation when the last one arrives. Once Start has run, a tap can skip straight to completion.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class Screen_CardEffect : MCView {
  // Public

  public GameObject BaseCardAnchor;
  /// <summary>
  /// Indexed by card position, so it needs at least as many entries as the capped card count, which
  /// is up to ten.
  /// </summary>
  public GameObject[] CardAnchors;
  public GameObject CardAnchorsParent;
  public float RadiusIn = 116;
  public float RadiusOut = 232;
  public Animation CardAnim;
  public GameObject ItemCardPrefab;
  public UISprite[] ChangeColorSprites;
  public ParticleSystem[] ChangeColorParticles;
  public Color ColorCardMix;
  public Color ColorCardLimit;
  public Color ColorCardSpecial;
  public Color ColorSkillGrant;
  public Color ColorSkillUp;
  public Color ColorSkillExpand;
  public Color ColorSpecialToUltra;

  // Private

  private int m_loadCount;
  /// <summary>
  /// Completion callback, called right after Destroy is requested, whether the animation ends on
  /// its own or is skipped.
  /// </summary>
  private System.Action m_didEnd;
  /// <summary>
  /// When false, taps never cut the effect short.
  /// </summary>
  public bool SkipEnable = true;
  /// <summary>
  /// Set in Start. StartEffect waits on it, and DidTap ignores taps until it is true.
  /// </summary>
  private bool m_bStarted;

  /// <summary>
  /// Chooses which color field ChangeColor applies to the tint sprites and particles.
  /// </summary>
  public enum ColorType {
    CardMixNormal,
    CardMixLimit,
    CardMixSpecial,
    SkillGrant,
    SkillUp,
    SkillExpand,
    WorkoutSpecialToUltra,
  } 

  // Method

  protected override void OnDestroy() {
    base.OnDestroy();
  }

  void Start() {
    m_bStarted = true;
  }

  /// <summary>
  /// The coroutine waits for Start itself, so Begin may be called before Start has run.
  /// </summary>
  public void Begin(PELDETRO.OwnPlayerCard baseCard, PELDETRO.OwnPlayerCard[] cards, ColorType colorType, System.Action didEnd){
    m_didEnd = didEnd;
    StartCoroutine(StartEffect(baseCard, cards, colorType));
  }

  IEnumerator StartEffect(PELDETRO.OwnPlayerCard baseCard, PELDETRO.OwnPlayerCard[] cards, ColorType colorType){
    while(!m_bStarted){
      yield return null;
    }

    // Only the first ten cards are shown; twelve cards become ten, and m_loadCount below then
    // becomes 11.
    if(10 < cards.Length){
      cards = cards.Take(10).ToArray();
    }

    // Frees unused assets and forces a full collection before new card sprites are loaded; the
    // yield waits for the unload to finish.
    yield return Resources.UnloadUnusedAssets();
    System.GC.Collect(); 
    System.GC.WaitForPendingFinalizers();
    System.GC.Collect();
    yield return null;

    // One load for each small card plus one for the base card; DidLoacCard reveals everything only
    // when this count reaches zero.
    m_loadCount = cards.Length + 1;
    var count = cards.Length;
    UpdatePosition(count);
    // Anchors stay hidden until every card has loaded, so a partly filled layout is never shown.
    CardAnchorsParent.SetActive(false);

    // One load is requested per frame, and anchor is declared inside the loop, so each callback
    // attaches its card to its own slot.
    for(int i = 0; i < count; i++){
      yield return null;
      var anchor = CardAnchors[i];
      CardSmall.CreateForSprite(cards[i], (obj) => {
        // If the screen was destroyed before the load finished, the new card is thrown away and
        // the load count is left alone.
        if(IsDestroyed) {
          GameObject.Destroy(obj.gameObject);
          return;
        }
        MCUIManager.AddChild(anchor, obj.gameObject);
        DidLoacCard();
      });
    }

    yield return null;

    CardLarge.Create(baseCard, (obj) => {
      if(IsDestroyed) {
        GameObject.Destroy(obj.gameObject);
        return;
      }
      MCUIManager.AddChild(BaseCardAnchor, obj.gameObject);
      DidLoacCard();
    });

    yield return null;
    // The color is applied right after the load requests are made, without waiting for them to
    // complete.
    ChangeColor(colorType);
  }

  /// <summary>
  /// Item variant that shows count copies of one item icon instead of material cards.
  /// </summary>
  public void Begin(PELDETRO.OwnPlayerCard baseCard, PELDETRO.Item item, int count, ColorType colorType, System.Action didEnd) {
    m_didEnd = didEnd;
    StartCoroutine(StartEffect(baseCard, item, count, colorType));
  }

  IEnumerator StartEffect(PELDETRO.OwnPlayerCard baseCard, PELDETRO.Item item, int count, ColorType colorType){
    while(!m_bStarted){
      yield return null;
    }

    yield return Resources.UnloadUnusedAssets();
    System.GC.Collect(); 
    System.GC.WaitForPendingFinalizers();
    System.GC.Collect();
    yield return null;

    // Only the base card loads asynchronously, because the item icons below are created
    // synchronously.
    m_loadCount = 1;
    // Caps the count at ten. A count of 0 creates no icons, and UpdatePosition then places
    // nothing.
    count = count > 10 ? 10 : count;
    UpdatePosition(count);
    CardAnchorsParent.SetActive(false);

    for(int i = 0; i < count; i++){
      GameObject cardGO = MCUIManager.CreateChild(CardAnchors[i], ItemCardPrefab);
      cardGO.GetComponent<View_ListItem_ItemInfo>().InitForSupervisor(item);
    }

    yield return null;

    CardLarge.Create(baseCard, (obj) => {
      if(IsDestroyed) {
        GameObject.Destroy(obj.gameObject);
        return;
      }
      MCUIManager.AddChild(BaseCardAnchor, obj.gameObject);
      DidLoacCard();
    });

    yield return null;
    ChangeColor(colorType);

  }

  /// <summary>
  /// Called once per finished load; the last call shows the anchors and starts the animation
  /// coroutine by name.
  /// </summary>
  private void DidLoacCard(){
    m_loadCount--;
    if(m_loadCount <= 0){
      CardAnchorsParent.SetActive(true);
      StartCoroutine("StartCardAnimation");
    }
  }

  /// <summary>
  /// Waits half a second, plays the animation, polls each frame until it stops, then runs the
  /// shared end path.
  /// </summary>
  IEnumerator StartCardAnimation() {
    // アニメーション開始まで少し待つ
    yield return new WaitForSeconds(0.5f);
    CardAnim.Play();
    // SE
    YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_EffectStart, false);
    while(CardAnim.isPlaying){ 
      yield return null;
    }
    OnCompleteAnimation();
  }

  /// <summary>
  /// Shared end of both the natural and the skipped path; Unity removes the object at the end of
  /// the frame, after the callback has run.
  /// </summary>
  private void OnCompleteAnimation() {
    GameObject.Destroy(gameObject);
    if(m_didEnd != null){
      m_didEnd();
    }

  }

  /// <summary>
  /// Places count anchors evenly on a circle, starting at the top and going counterclockwise, with
  /// a radius of 120 plus 12 per extra card and every position shifted by (-57, +57). For count 4,
  /// r = 156 and the angles are 90°, 180°, 270° and 0°, so the first anchor sits at (-57, 213).
  /// </summary>
  private void UpdatePosition(int count){
    if(count == 1){
      float x = 0f;
      float y = 0f;
      // A single card sits at the offset center instead of on the circle.
      CardAnchors[0].transform.localPosition = new Vector3(x - 57f, y + 57f);
    }
    else{
      float unit = (1f/count)*(Mathf.PI*2);
      float r = (count-1) * 12f + 120f;  
      float rad = 0f;
      for (int index = 0; index < count; ++index) {
        rad = unit * index + Mathf.PI/2;
        float x = Mathf.Cos(rad) * r;
        float y = Mathf.Sin(rad) * r;
        CardAnchors[index].transform.localPosition = new Vector3(x - 57f, y + 57f);
      }
    }
  }

  /// <summary>
  /// A value outside the enum matches no case and leaves the colors unchanged.
  /// </summary>
  private void ChangeColor(ColorType type){
    switch (type) {
    case ColorType.CardMixNormal:
      SetParticleColor(ColorCardMix);
      break;
    case ColorType.CardMixLimit:
      SetParticleColor(ColorCardLimit);
      break;
    case ColorType.CardMixSpecial:
      SetParticleColor(ColorCardSpecial);
      break;
    case ColorType.SkillGrant:
      SetParticleColor(ColorSkillGrant);
      break;
    case ColorType.SkillUp:
      SetParticleColor(ColorSkillUp);
      break;
    case ColorType.SkillExpand:
      SetParticleColor(ColorSkillExpand);
      break;
    case ColorType.WorkoutSpecialToUltra:
      SetParticleColor(ColorSpecialToUltra);
      break;
    }
  }

  /// <summary>
  /// Gives every listed sprite the same color and uses it as each particle system's start color.
  /// </summary>
  private void SetParticleColor(Color color){
    foreach (var sprite in ChangeColorSprites) {
      sprite.color = color;
    }
    foreach (var particle in ChangeColorParticles) {
      particle.startColor = color;
    }
  }

  /// <summary>
  /// Ignored until Start has run. When skipping, all coroutines are stopped, including a load loop
  /// that has not finished, and the end path runs at once.
  /// </summary>
  void DidTap() {
    if(!m_bStarted){
      return;
    }

    if(SkipEnable){
      StopAllCoroutines();
      if(CardAnim.isPlaying) CardAnim.Stop();
      OnCompleteAnimation();
    }
  }

}
