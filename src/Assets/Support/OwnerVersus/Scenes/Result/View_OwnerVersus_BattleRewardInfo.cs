/*
 * Slides this panel in from the left, plays the prefab for the overall result, then stamps each
 * reward in turn; DispStart runs these steps in sequence. The tap handlers slide the panel out to
 * the right and back with input locked. The didSlide action they store runs when the slide tween
 * finishes and reopens input.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.OwnerVersus.Result;

public class View_OwnerVersus_BattleRewardInfo : YTSView
{
    public GameObject ResultAnchor;
    public GameObject[] RewardAnchorArray;
    public float SlideAnimTime = 0.3f;

    private PELDETRO.OwnerVersus.Result.OwnerVersusResultData data = null;

    private Action didSlide;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init(PELDETRO.OwnerVersus.Result.OwnerVersusResultData data)
    {
        this.data = data;
        InitInternalLabel();
        InitInternalButton();

        InitInternalSprite();
        InitInternalSFLabel();

        // The secretary sprite is chosen from the result type through ToSecretaryLookType.
        Sprites["Secretary"].spriteName = this.data.ResultTypeDetail.ToSecretaryLookType().ToSpriteName();
    }

    public IEnumerator DispStart()
    {
        // Cleared so that the finish callback of the entry slide does nothing.
        didSlide = null;
        yield return StartCoroutine(SlideAnimation(-640f, 0f));

        yield return StartCoroutine(DispResultAnimation());

        yield return StartCoroutine(DispRewardAnimation());
    }

    private IEnumerator DispResultAnimation()
    {
        YTSSoundControl.SharedInstance.PlaySE(data.ResultTypeDetail.ToSEType(), false);

        GameObject go = MCUIManager.CreateChild(ResultAnchor, data.ResultTypeDetail.CreateResultObject());

        MCSimpleView simpleView = go.GetComponent<MCSimpleView>();
        if (simpleView != null)
        {
            simpleView.InitSprite();
            // Only a prefab with an MCSimpleView gets combo text: multiples up to 120 show
            // ComboText120, and higher ones show ComboText150.
            simpleView.Sprites["ComboText"].spriteName = data.NextBonusMultiple <= 120 ? "ComboText120" : "ComboText150";
        }

        Animation anim = go.GetComponent<Animation>();
        anim.Play();

        // Polls every frame until the clip ends, so the reward stamps start only afterwards.
        while (anim.isPlaying)
        {
            yield return null;
        }
    }

    private IEnumerator DispRewardAnimation()
    {
        for(int i = 0; i < data.RewardTypeList.Count; ++i)
        {
            YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_Stamp);
            
            // RewardAnchorArray needs at least as many entries as RewardTypeList, which holds up
            // to four.
            GameObject go = MCUIManager.CreateChild(RewardAnchorArray[i], data.RewardTypeList[i].CreateRewardObject());
            Animation anim = go.GetComponent<Animation>();
            anim.Play();

            while (anim.isPlaying)
            {
                yield return null;
            }
        }
    }

    private void DidTapSlideOut()
    {
        MCUIManager.SharedInstance.LockInput = true;

        // The button is shown before sliding out; DidTapSlideIn hides it only after the slide back
        // ends.
        Buttons["Button_SlideIn"].gameObject.SetActive(true);
        didSlide = () =>
        {
            MCUIManager.SharedInstance.LockInput = false;
        };
        StartCoroutine(SlideAnimation(0f, 640f));
    }

    private void DidTapSlideIn()
    {
        MCUIManager.SharedInstance.LockInput = true;
        didSlide = () =>
        {
            Buttons["Button_SlideIn"].gameObject.SetActive(false);
            MCUIManager.SharedInstance.LockInput = false;
        };
        StartCoroutine(SlideAnimation(640f, 0f));
    }

    private IEnumerator SlideAnimation(float fromPosX, float toPosX)
    {
        this.gameObject.transform.localPosition = new Vector3(fromPosX, 0, this.gameObject.transform.localPosition.z);
        TweenPosition tweener = TweenPosition.Begin(gameObject, SlideAnimTime, new Vector3(toPosX, 0, gameObject.transform.localPosition.z));
        // NGUI calls DidSlide on this object when the tween ends. The wait below only paces
        // DispStart.
        tweener.eventReceiver = gameObject;
        tweener.callWhenFinished = "DidSlide";

        yield return new WaitForSeconds(SlideAnimTime);
    }

    /// <summary>
    /// Runs whichever action the last tap stored, or nothing after DispStart cleared it.
    /// </summary>
    private void DidSlide(UITweener teweener)
    {
        if(didSlide != null)
        {
            didSlide();
        }
    }
}
