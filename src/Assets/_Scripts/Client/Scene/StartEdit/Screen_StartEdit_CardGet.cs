/*
 * Runs the card-get screen of the start edit flow: init fills every player slot from the user's
 * main team set, and after the title animation the rows are revealed one by one while input stays
 * locked. A tap on the get-card button shows a secretary message, then a white-out, hides the rows
 * and background, loads one large card and plays its reveal and then the title logo, unlocking
 * input at the end. The next button plays a sound and calls the callback given to init; the owner
 * shows or hides the attention card through SetEnableAttentionCard.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;
using PELDETRO;

public class Screen_StartEdit_CardGet : MCView
{
    public StartEdit_OneLinePlayersControl[] OneLinePlayers;

    public Animation AnimationCardGetTitle;
    public GameObject BGCardGet;
    public GameObject TitleLogo;

    public GameObject AttentionCardAnchor;
    public GameObject GoAttentionCard;

    System.Action didTapNext;

    void Awake()
    {
        // Kept hidden until AttentionCardProc turns it on.
        GoAttentionCard.SetActive(false);
    }

    protected override void OnDestroy()
    {
        didTapNext = null;
        base.OnDestroy();
    }

    public void init(System.Action didTapNext)
    {
        this.didTapNext = didTapNext;
        MCUIManager.SharedInstance.LockInput = true;

        // Members are handed out in order across all rows, so the main set needs at least as many
        // members as there are player views in total.
        var regulars = YTSApp.SharedInstance.MyUser.GetTeamSet(PELDETRO.OrderSetInfo.SetType.Main).MemberList;
        var regIndex = 0;

        foreach (var oneLine in OneLinePlayers)
        {
            oneLine.Init();
            foreach (var player in oneLine.Players)
            {
                player.Init(regulars[regIndex++]);
            }
        }

        // Input stays locked until ScreenInPlayersProc has seen every row finish its animation.
        StartCoroutine(ScreenInCardGetTitle());
    }

    IEnumerator ScreenInCardGetTitle()
    {
        while (AnimationCardGetTitle.isPlaying)
        {
            yield return null;
        }
        StartCoroutine(ScreenInPlayersProc());
    }

    IEnumerator ScreenInPlayersProc()
    {
        bool bStarted = false;
        foreach (var oneLine in OneLinePlayers)
        {
            // Each row waits 0.4 seconds, then until all its cards have loaded, before it animates
            // in; later rows can start while earlier ones are still playing.
            yield return new WaitForSeconds(0.4f);

            while (!oneLine.IsDispComplete)
            {
                yield return null;
            }
            oneLine.ScreenIn();

            // The sound plays once, when the first row appears.
            if (!bStarted)
            {
                bStarted = true;
                YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_RouletteGet);
            }
        }

        //END判定
        while (OneLinePlayers.Any((p) => !p.IsEndAnimation))
        {
            yield return null;
        }

        MCUIManager.SharedInstance.LockInput = false;
    }

    void SecretaryProc()
    {
        var getSecretary = View_TutorialSecretaryMessage.Create(gameObject);
        getSecretary.Disp(SecretaryLookType.Smile, Localization.instance["SEDIT_SECRETARY_MESSAGE"],
            () => {
                if (getSecretary != null)
                {
                    Destroy(getSecretary.gameObject);
                    getSecretary = null;
                }
                StartCoroutine(AttentionCardProc());
            });
    }

    IEnumerator AttentionCardProc()
    {
        MCUIManager.SharedInstance.LockInput = true;
        GoAttentionCard.SetActive(true);

        yield return StartCoroutine(WhiteOut());

        ExitRegularsAndBG();

        // Picks the owned card whose Index is 25; CardLarge creation is asynchronous, so the
        // coroutine polls isLoad until the callback runs.
        var card = Array.Find(YTSApp.SharedInstance.MyUser.CardList.List, i => i.Index == 25);
        bool isLoad = true;
        CardLarge.Create(card, (ret) =>
        {
            // If the screen was destroyed while loading, the new card is discarded instead of
            // attached.
            if (IsDestroyed)
            {
                Destroy(ret.gameObject);
                return;
            }
            MCUIManager.AddChild(AttentionCardAnchor, ret.gameObject);
            isLoad = false;
        });
        while (isLoad) yield return null;

        yield return StartCoroutine(DispAttentionCard());

        // ScreenInTitle releases the input lock taken at the start of this sequence.
        yield return StartCoroutine(ScreenInTitle());
    }

    void ExitRegularsAndBG()
    {
        foreach (var oneLine in OneLinePlayers)
        {
            oneLine.gameObject.SetActive(false);
        }
        BGCardGet.SetActive(false);
    }

    IEnumerator WhiteOut()
    {
        var anim = GoAttentionCard.GetComponent<Animation>();
        anim.Play("StartEdit_LargeCardGet1");
        while (anim.isPlaying) yield return null;
    }

    IEnumerator DispAttentionCard()
    {
        var anim = GoAttentionCard.GetComponent<Animation>();
        anim.Play("StartEdit_LargeCardGet2");
        while (anim.isPlaying) yield return null;
    }

    IEnumerator ScreenInTitle()
    {
        var anim = TitleLogo.GetComponent<Animation>();
        anim.Play();
        while (anim.isPlaying) yield return null;
        MCUIManager.SharedInstance.LockInput = false;
    }

    #region Events

    void DidTapGetCard()
    {
        SecretaryProc();
    }

    void DidTapNextButton()
    {
        YTSSoundControl.SharedInstance.PlaySE(YTSSoundClip.SE_PlayBall);

        if (didTapNext != null) didTapNext();
    }

    #endregion

    public void SetEnableAttentionCard(bool bEnabled)
    {
        GoAttentionCard.SetActive(bEnabled);
    }
}
