/*
 * Shows the outcome of one raid attack as a timed sequence. Init fills labels and sets the rival
 * point bar to its value before the attack. PlayResultAnimation then slides the view in, shows the
 * damage and tweens the bar down to the current points. On elimination it plays the win icon, then
 * the point and contribution icons, then the winning set. While this runs, a screen-sized collider
 * sends a release to DidTapAnimSkip, which stops every coroutine and puts each element in its
 * final state. The bar tween and its iTween callback share the isPlayBarAnimation flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class View_RaidScore : MCView
{
    public GameObject ResultAnchor;
    public GameObject[] WinLoseIcon;
    public GameObject WinningSet;
    public UISlider RivalTeamPointBar;
    public GameObject PointGetIconAnchor;
    public GameObject ContributionGetIconAnchor;
    public GameObject GoGet;
    public GameObject GoBonus;
    public Animation AnimGainBonus;
    public Color BonusColor;
    public float BarAnimSpeed = 1f;

    /// <summary>
    /// Run by DidSlide when a slide tween finishes. DidTapSlideIn sets it to hide the slide-in
    /// button, and DidTapSlideOut clears it.
    /// </summary>
    private Action didSlide = null;
    private Action didSkip = null;
    /// <summary>
    /// Set just before the bar tween starts and cleared by CompleteExpBarHandler;
    /// TweenRivalTeamPointBar polls it every frame.
    /// </summary>
    private bool isPlayBarAnimation = false;
    private PELDETRO.Raid.RaidAttackInfo attackInfo;
    private GameObject m_skipBtn = null;
    /// <summary>
    /// Non-null once the win icon has been created, so DidTapAnimSkip knows not to create a second
    /// one.
    /// </summary>
    private GameObject m_icon = null;

    // MARK: - Lifecycle

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    // MARK: - Public Methods
	
    public void Init(PELDETRO.Raid.RaidAttackInfo attackInfo, Action didSkip)
    {
        // These run before any Labels, Buttons or Sprites lookup below.
        InitInternalLabel();
        InitInternalButton();
        InitInternalSprite();

        this.attackInfo = attackInfo;
        this.didSkip = didSkip;

        // The bar starts at the points before the attack, for example current 300 plus damage 200
        // over max 1000 gives 0.5.
        float per = (float)(this.attackInfo.RivalPointNow + this.attackInfo.AttackDamage) /
            (float)this.attackInfo.RivalPointMax;
        RivalTeamPointBar.sliderValue = per;

        WinningSet.SetActive(false);

        // Event attacks show the EP sprite; all others show SP.
        Sprites["SP_mini"].spriteName = attackInfo.IsEvent ? "Item_EP_mini" : "Item_SP_mini";

        // Hidden until the view has been slid out.
        Buttons["Button_SlideIn"].gameObject.SetActive(false);
        Labels["PGM_MaxTeamPt"].text = this.attackInfo.RivalPointMax.ToString();
    }

    public IEnumerator PlayResultAnimation()
    {
        // The skip button goes in first so a tap at any later step can skip. If a skip happens,
        // the RemoveSkipBtn at the end is never reached, so DidTapAnimSkip removes the button
        // itself.
        AddSkipBtn();

        // Slides in from x -640 to 0 over 0.3 s, with input locked during the slide.
        yield return StartCoroutine(SlideAnimation(-640f, 0f));

        yield return StartCoroutine("DispDamage");

        // ゲージのアニメーション
        int beforePt = attackInfo.RivalPointNow + attackInfo.AttackDamage;
        if (beforePt > attackInfo.RivalPointMax)
            beforePt = attackInfo.RivalPointMax;
        float beforePer = (float)beforePt / (float)attackInfo.RivalPointMax;
        float nowPer = (float)attackInfo.RivalPointNow / (float)attackInfo.RivalPointMax;
        yield return StartCoroutine(TweenRivalTeamPointBar(beforePer, nowPer));

        if (attackInfo.IsEliminate)
        {
            yield return StartCoroutine("PlayResultIconAnim");
        }

        yield return StartCoroutine("PlayPointGetAnim");
        yield return StartCoroutine("PlayContributionGetAnim");

        // 勝利状態の花表示
        if (attackInfo.IsEliminate)
        {
            WinningSet.SetActive(true);
            // 中央のメダルが派手に出るアニメーション再生
            yield return StartCoroutine(PlayAnim(AnimGainBonus, "View_RaidScore_Result2"));
        }

        RemoveSkipBtn();
    }

    private IEnumerator DispDamage()
    {
        // 長め
        yield return new WaitForSeconds(0.2f);

        Labels["PGM_Damege"].text = attackInfo.AttackDamage.ToString();
        yield return null;
    }

    private IEnumerator TweenRivalTeamPointBar(float from, float to)
    {
        // Waits one frame before touching the bar.
        yield return null;

        // When the value does not go down, for example with zero damage, the bar is set directly
        // and no tween runs.
        if (to >= from)
        {
            UpdateRivalPtBarHandler(to);
            Labels["PGM_RestTeamPt"].text = attackInfo.RivalPointNow.ToString();
            yield break;
        }

        isPlayBarAnimation = true;

        //----- Step.1 カウント
        Hashtable hash = iTween.Hash(
            "from", from,
            "to", to,
            "speed", BarAnimSpeed,
            "onupdate", "UpdateRivalPtBarHandler",
            "oncomplete", "CompleteExpBarHandler");
        iTween.ValueTo(gameObject, hash);

        // 完了を待つ
        while (isPlayBarAnimation)
        {
            yield return null;
        }

        Labels["PGM_RestTeamPt"].text = attackInfo.RivalPointNow.ToString();
    }
    private void UpdateRivalPtBarHandler(float value)
    {
        RivalTeamPointBar.sliderValue = value;
    }
    private void CompleteExpBarHandler()
    {
        isPlayBarAnimation = false;
    }

    private IEnumerator PlayResultIconAnim()
    {
        // The first WinLoseIcon entry is always used. Storing it in m_icon tells the skip path the
        // icon already exists.
        m_icon = WinLoseIcon[0];

        var go = MCUIManager.CreateChild(ResultAnchor, m_icon);
        go.SetActive(true);
        var anim = go.GetComponent<Animation>();
        anim.Play();
        while (anim.isPlaying)
        {
            yield return null;
        }
    }

    private IEnumerator PlayPointGetAnim()
    {
        // Shows the EP/SP count and plays the plain get icon. On a point bonus it swaps that icon
        // for a bonus icon, tints the label and plays the bonus animation.
        Labels["PGM_GetSPNum"].text = attackInfo.EpSp.ToString();

        var getIcon = MCUIManager.CreateChild(PointGetIconAnchor, GoGet);
        yield return StartCoroutine(PlayAnim(getIcon.GetComponent<Animation>()));

        if (attackInfo.IsPointBonus)
        {
            // The plain icon is destroyed before the bonus icon is created, so the anchor holds
            // one icon.
            MCUIManager.SafeDestroy(ref getIcon);

            var icon = MCUIManager.CreateChild(PointGetIconAnchor, GoBonus);
            var viewBonus = icon.GetComponent<View_RaidScore_BonusIcon>();
            viewBonus.Init(attackInfo.PointBonusItemID);

            Labels["PGM_GetSPNum"].color = BonusColor;
            yield return StartCoroutine(PlayAnim(viewBonus.BonusAnimation));
        }
    }
    /// <summary>
    /// Same steps as PlayPointGetAnim, applied to the contribution points, their anchor and their
    /// bonus item.
    /// </summary>
    private IEnumerator PlayContributionGetAnim()
    {
        Labels["PGM_Contribute"].text = attackInfo.ContributionPoint.ToString();

        var getIcon = MCUIManager.CreateChild(ContributionGetIconAnchor, GoGet);
        yield return StartCoroutine(PlayAnim(getIcon.GetComponent<Animation>()));

        if (attackInfo.IsContributionBonus)
        {
            MCUIManager.SafeDestroy(ref getIcon);

            var icon = MCUIManager.CreateChild(ContributionGetIconAnchor, GoBonus);
            var viewBonus = icon.GetComponent<View_RaidScore_BonusIcon>();
            viewBonus.Init(attackInfo.ContributionBonusItemID);

            Labels["PGM_Contribute"].color = BonusColor;
            yield return StartCoroutine(PlayAnim(viewBonus.BonusAnimation));
        }
    }
    
    /// <summary>
    /// An empty name plays the default clip; otherwise the named clip plays. The coroutine returns
    /// once the animation stops playing.
    /// </summary>
    private IEnumerator PlayAnim(Animation anim, string name = "")
    {
        if (name == string.Empty)
            anim.Play();
        else
            anim.Play(name);

        while (anim.isPlaying)
        {
            yield return null;
        }
    }

    /// <summary>
    /// The slide-in button is shown first, and didSlide is cleared so nothing runs when the slide
    /// out to x 640 finishes.
    /// </summary>
    private void DidTapSlideOut()
    {
        Buttons["Button_SlideIn"].gameObject.SetActive(true);
        didSlide = null;
        StartCoroutine(SlideAnimation(0f, 640f));
    }
    private void DidTapSlideIn()
    {
        // The slide-in button is hidden only after the slide back to x 0 finishes, through
        // DidSlide.
        didSlide = () =>
        {
            Buttons["Button_SlideIn"].gameObject.SetActive(false);
        };

        StartCoroutine(SlideAnimation(640f, 0f));
    }

    private IEnumerator SlideAnimation(float fromPosX, float toPosX)
    {
        // Input is unlocked after a fixed 0.3 s wait that matches the tween duration, not from the
        // finish callback.
        LockInput();

        gameObject.transform.localPosition = new Vector3(
            fromPosX, 0f, gameObject.transform.localPosition.z);

        float duration = 0.3f;

        var tweener = TweenPosition.Begin(gameObject, duration,
            new Vector3(toPosX, 0f, gameObject.transform.localPosition.z));
        // TweenPosition calls DidSlide by name on this GameObject when it finishes.
        tweener.eventReceiver = gameObject;
        tweener.callWhenFinished = "DidSlide";

        yield return new WaitForSeconds(duration);

        UnlockInput();
    }

    private void DidSlide(UITweener teweener)
    {
        if (didSlide != null)
        {
            didSlide();
        }
    }

    private void DidTapAnimSkip()
    {
        // Stops the result sequence, any slide and the bar wait loop. Every child Animation is
        // then jumped to its end.
        StopAllCoroutines();

        var anims = GetComponentsInChildren<Animation>();

        foreach (var anim in anims)
        {
            AnimationSkip(anim);
        }

        Labels["PGM_RestTeamPt"].text = attackInfo.RivalPointNow.ToString();

        // Stopping iTween keeps UpdateRivalPtBarHandler from overwriting the final bar value set
        // next.
        iTween.Stop(this.gameObject);
        float per = (float)attackInfo.RivalPointNow / (float)attackInfo.RivalPointMax;
        RivalTeamPointBar.sliderValue = per;

        Labels["PGM_Damege"].text = attackInfo.AttackDamage.ToString();

        Labels["PGM_GetSPNum"].text = attackInfo.EpSp.ToString();
        // All icons under the anchor are cleared, whether plain, bonus or half-played, and the
        // final one is created again. The result is the same however far the sequence had got.
        foreach (Transform child in PointGetIconAnchor.transform)
        {
            if (child != null && child.gameObject != null)
            {
                Destroy(child.gameObject);
            }
        }
        if (attackInfo.IsPointBonus)
        {
            GameObject icon = MCUIManager.CreateChild(PointGetIconAnchor, GoBonus);
            var viewBonus = icon.GetComponent<View_RaidScore_BonusIcon>();
            viewBonus.Init(attackInfo.PointBonusItemID);

            Labels["PGM_GetSPNum"].color = BonusColor;
            // The clip is started and then set to its last frame in the same call, so it shows its
            // end state at once.
            StartCoroutine(PlayAnim(viewBonus.BonusAnimation));
            AnimationSkip(viewBonus.BonusAnimation);
        }
        else
        {
            GameObject icon = MCUIManager.CreateChild(PointGetIconAnchor, GoGet);
        }

        Labels["PGM_Contribute"].text = attackInfo.ContributionPoint.ToString();
        foreach (Transform child in ContributionGetIconAnchor.transform)
        {
            if (child != null && child.gameObject != null)
            {
                Destroy(child.gameObject);
            }
        }
        if (attackInfo.IsContributionBonus)
        {
            GameObject icon = MCUIManager.CreateChild(ContributionGetIconAnchor, GoBonus);
            var viewBonus = icon.GetComponent<View_RaidScore_BonusIcon>();
            viewBonus.Init(attackInfo.ContributionBonusItemID);

            Labels["PGM_Contribute"].color = BonusColor;
            StartCoroutine(PlayAnim(viewBonus.BonusAnimation));
            AnimationSkip(viewBonus.BonusAnimation);
        }
        else
        {
            GameObject icon = MCUIManager.CreateChild(ContributionGetIconAnchor, GoGet);
        }

        // A non-null m_icon means PlayResultIconAnim already made the icon, and the loop above has
        // already moved its animation to the end.
        if (attackInfo.IsEliminate && m_icon == null)
        {
            // 勝利状態の花表示
            m_icon = WinLoseIcon[0];
            var go = MCUIManager.CreateChild(ResultAnchor, m_icon);
            go.SetActive(true);
            var anim = go.GetComponent<Animation>();
            anim.Play();
            AnimationSkip(anim);
        }

        // An active WinningSet means the medal animation has already started, and the loop above
        // has already moved it to the end.
        if (attackInfo.IsEliminate && !WinningSet.activeSelf)
        {
            WinningSet.SetActive(true);
            // 中央のメダルが派手に出るアニメーション再生
            StartCoroutine(PlayAnim(AnimGainBonus, "View_RaidScore_Result2"));
            AnimationSkip(AnimGainBonus);
        }

        // The skip callback from Init runs after every element is in its final state.
        if (didSkip != null)
        {
            didSkip();
        }

        RemoveSkipBtn();
        // アニメーションの処理中にスキップされたら、Viewが画面外へ移動してしまうので
        // 強制アンロック
        MCUIManager.SharedInstance.ForceUnlockInput();
    }

    /// <summary>
    /// Setting each state's time to its length puts the clip on its final frame.
    /// </summary>
    private void AnimationSkip(Animation animation)
    {
        foreach (AnimationState state in animation)
        {
            state.time = state.length;
        }
    }

    private void AddSkipBtn()
    {
        // Removing any existing button first keeps repeated calls from leaving two skip buttons.
        RemoveSkipBtn();

        m_skipBtn = new GameObject(this.gameObject.name + "_SkipBtn");
        m_skipBtn.transform.localPosition = new Vector3(0f, -0f, -100f);
        // Parented to the root object at z -100. The 640 by 960 collider sends DidTapAnimSkip to
        // this view when a tap is released.
        MCUIManager.AddChild(transform.root.gameObject, m_skipBtn);
        var collider = m_skipBtn.AddComponent<BoxCollider>();
        collider.size = new Vector3(640f, 960f, 0f);
        var message = m_skipBtn.AddComponent<UIButtonMessage>();
        message.target = this.gameObject;
        message.functionName = "DidTapAnimSkip";
        message.trigger = UIButtonMessage.Trigger.OnRelease;
    }

    private void RemoveSkipBtn()
    {
        if (m_skipBtn != null)
        {
            Destroy(m_skipBtn);
            m_skipBtn = null;
        }
    }

    /// <summary>
    /// Both methods set the shared MCUIManager flag, so they affect input for the whole UI and not
    /// only this view.
    /// </summary>
    private void LockInput()
    {
        MCUIManager.SharedInstance.LockInput = true;
    }
    private void UnlockInput()
    {
        MCUIManager.SharedInstance.LockInput = false;
    }
}
