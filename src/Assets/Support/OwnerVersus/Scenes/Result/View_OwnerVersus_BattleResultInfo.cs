/*
 * Fills a five-game result board from an OwnerVersusResultData and then reveals it. Init stores
 * the data and calls InitDisp. InitDisp writes every score, icon and starter name, hides the
 * scores and icons, and resets the win, lose and draw counters to "0". StartAnimation is a
 * coroutine that goes game by game: it pops each score, bounces in the icon, colours the winner's
 * score, lights a star and bumps a counter. SkipAnimation ends that and writes the same final
 * board at once, and the fan-gain methods then swap in the event panel.
 */
using UnityEngine;
using System;
using System.Collections;

public class View_OwnerVersus_BattleResultInfo : YTSView
{
    /// <summary>
    /// Final icon scale, used both as the bounce tween's target and as the scale SkipAnimation sets
    /// directly, so both paths end at the same size.
    /// </summary>
    private readonly Vector3 ICON_SIZE = new Vector3(85f, 51f, 1f);
    public GameObject GoNormalResult;
    public GameObject GoEventResult;
    public Color BonusColor;
    /// <summary>
    /// Set only by Init and read by every other method, so Init has to run first.
    /// </summary>
    private PELDETRO.OwnerVersus.Result.OwnerVersusResultData data = null;

    /// <summary>
    /// Resting scale taken from PGM_MyScore1 and applied to all score labels. ScoreLabelAnimation
    /// shrinks back to it and SkipAnimation restores it.
    /// </summary>
    private Vector3 labelOriginScale;

    /// <summary>
    /// Used both as every tween's duration and as every pause, so it scales the whole reveal.
    /// </summary>
    public float WaitAnimTime = 0.2f;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    
    public void Init(PELDETRO.OwnerVersus.Result.OwnerVersusResultData data)
    {
        this.data = data;
        // These calls come before InitDisp, which reads named entries from Labels, Sprites and
        // SFLabels.
        InitInternalLabel();
        InitInternalSprite();
        InitInternalButton();
        InitInternalSFLabel();
        GoEventResult.SetActive(false);

        InitDisp();
    }

    private void InitDisp()
    {
        // Counters start at "0" because UpdateVODLabel parses the current text and adds one to it.
        Labels["PGM_Win"].text = "0";
        Labels["PGM_Lose"].text = "0";
        Labels["PGM_Drow"].text = "0";

        // UI names run from 1 to MaxGameNum while data arrays are 0-based, hence i - 1 on every
        // array read.
        for(int i = 1; i <= PELDETRO.OwnerVersus.Result.OwnerVersusResultData.MaxGameNum; ++i)
        {
            // 星の初期状態を変更
            Sprites[string.Format("MyStar_{0}", i)].spriteName = "OwnerStats_Off";
            Sprites[string.Format("OpponentStar_{0}", i)].spriteName = "OwnerStats_Off";

            // 先発ラベルの差し替え
            SFLabels[string.Format("PGM_MyTeamName{0}", i)].Text = new PELDETRO.PlayerCard(data.MyStartingPitcherName[i - 1]).FullName;
            // Both starter labels show the FullName of a PlayerCard built from that game's ulong
            // entry.
            SFLabels[string.Format("PGM_OpponentTeamName{0}", i)].Text = new PELDETRO.PlayerCard(data.OpponentStartingPitcherName[i - 1]).FullName;

            UILabel myScoreLabel = Labels[string.Format("PGM_MyScore{0}", i)];
            UILabel opponentScoreLabel = Labels[string.Format("PGM_OpponentScore{0}", i)];

            // The text is set now, but the label stays hidden until ScoreLabelAnimation or
            // SkipAnimation enables it.
            myScoreLabel.enabled = false;
            myScoreLabel.text = data.MyScore[i - 1].ToString();

            opponentScoreLabel.enabled = false;
            opponentScoreLabel.text = data.OpponentScore[i - 1].ToString();

            UISprite icon = Sprites[string.Format("ResultIcon{0}", i)];
            var vod = data.VodPerGame[i - 1];

            icon.enabled = false;
            // For example, a 3–1 game gives VOD.Win and "Pennant_WinIcon"; the icon stays hidden
            // until it is revealed.
            icon.spriteName = data.GetVodIconSpriteName(vod);
        }

        // Read before any animation has scaled a label.
        labelOriginScale = Labels["PGM_MyScore1"].gameObject.transform.localScale;
    }

    /// <summary>
    /// Each step lasts WaitAnimTime. At 0.2, a won or lost game takes 1.0 s (pause, two score pops,
    /// pause, star pause) and a drawn game takes 0.8 s.
    /// </summary>
    public IEnumerator StartAnimation()
    {
        for (int i = 1; i <= PELDETRO.OwnerVersus.Result.OwnerVersusResultData.MaxGameNum; ++i)
        {
            yield return new WaitForSeconds(WaitAnimTime);

            UILabel myScoreLabel = Labels[string.Format("PGM_MyScore{0}", i)];
            // Started by name so that SkipAnimation's StopCoroutine("ScoreLabelAnimation") can
            // stop it. Yielding makes the opponent score wait for this one.
            yield return StartCoroutine("ScoreLabelAnimation", myScoreLabel);

            UILabel opponentScoreLabel = Labels[string.Format("PGM_OpponentScore{0}", i)];
            yield return StartCoroutine("ScoreLabelAnimation", opponentScoreLabel);

            var vod = data.VodPerGame[i - 1];

            
            UISprite icon = Sprites[string.Format("ResultIcon{0}", i)];
            icon.enabled = true;
            var tweenScale = TweenScale.Begin(icon.gameObject, WaitAnimTime, ICON_SIZE);
            tweenScale.method = UITweener.Method.BounceOut;

            if (vod == VOD.Win)
            {
                myScoreLabel.color = PELDETRO.PennantDefine.WINNERS_SCORE_COLOR;
            }
            else if (vod == VOD.Lose)
            {
                opponentScoreLabel.color = PELDETRO.PennantDefine.WINNERS_SCORE_COLOR;
            }

            yield return new WaitForSeconds(WaitAnimTime);

            // A draw lights no star, so the stars count each side's wins.
            if (vod != VOD.Draw)
            {
                UpdateWinningStar(vod);
                yield return new WaitForSeconds(WaitAnimTime);
            }

            UpdateVODLabel(vod);
        }
    }
    
    /// <summary>
    /// Tweens are destroyed before scales are set, so a bounce still running cannot move a label or
    /// icon after this method has placed it.
    /// </summary>
    public void SkipAnimation()
    {
        StopCoroutine("StartAnimation");
        StopCoroutine("ScoreLabelAnimation");

        foreach(TweenScale scale in this.gameObject.GetComponentsInChildren<TweenScale>())
        {
            GameObject.Destroy(scale);
        }
                
        // The running totals also pick the star to light: a side's nth win lights its star n.
        int winCount = 0;
        int loseCount = 0;

        for (int i = 1; i <= PELDETRO.OwnerVersus.Result.OwnerVersusResultData.MaxGameNum; ++i)
        {
            var vod = data.VodPerGame[i - 1];

            UISprite icon = Sprites[string.Format("ResultIcon{0}", i)];
            icon.transform.localScale = ICON_SIZE;
            icon.enabled = true;

            UILabel myScoreLabel = Labels[string.Format("PGM_MyScore{0}", i)];
            myScoreLabel.transform.localScale = labelOriginScale;
            myScoreLabel.enabled = true;

            UILabel opponentScoreLabel = Labels[string.Format("PGM_OpponentScore{0}", i)];
            opponentScoreLabel.transform.localScale = labelOriginScale;
            opponentScoreLabel.enabled = true;

            if (vod == VOD.Win)
            {
                myScoreLabel.color = PELDETRO.PennantDefine.WINNERS_SCORE_COLOR;
            }
            else if (vod == VOD.Lose)
            {
                opponentScoreLabel.color = PELDETRO.PennantDefine.WINNERS_SCORE_COLOR;
            }

            if (vod == VOD.Win) 
                ++winCount;
            else if (vod == VOD.Lose) 
                ++loseCount;
        

            if (vod != VOD.Draw)
            {
                // For example, games Win, Lose, Win, Draw, Draw light MyStar_1, OpponentStar_1 and
                // MyStar_2. Setting stars by index gives the same result even if StartAnimation
                // had already lit some.
                var count = vod == VOD.Win ? winCount : loseCount;
                UpdateWinningStarSkip(vod, count);
            }
        }

        // These totals overwrite any partial counts the animation wrote.
        Labels["PGM_Win"].text = winCount.ToString();
        Labels["PGM_Lose"].text = loseCount.ToString();
        // Draws are derived rather than counted: 2 wins and 1 loss give 5 - 3 = 2.
        Labels["PGM_Drow"].text = (PELDETRO.OwnerVersus.Result.OwnerVersusResultData.MaxGameNum - (winCount + loseCount)).ToString();
    }

    /// <summary>
    /// Starts the label at 2.5 times its resting x and y and bounces it back. The wait lets the
    /// caller yield on it as one step.
    /// </summary>
    private IEnumerator ScoreLabelAnimation(UILabel label)
    {
        label.gameObject.transform.localScale = new Vector3(labelOriginScale.x * 2.5f, labelOriginScale.y * 2.5f, labelOriginScale.z);
        label.enabled = true;
        
        TweenScale tweener = TweenScale.Begin(label.gameObject, WaitAnimTime, labelOriginScale);
        tweener.method = UITweener.Method.BounceOut;

        yield return new WaitForSeconds(WaitAnimTime);
    }

    /// <summary>
    /// Any VOD other than Win or Lose counts as a draw. Convert.ToInt32 throws on text that is not
    /// a number, so the counters need InitDisp's "0" first.
    /// </summary>
    private void UpdateVODLabel(VOD vod)
    {
        if(vod == VOD.Win)
        {
            int count = Convert.ToInt32(Labels["PGM_Win"].text);
            Labels["PGM_Win"].text = (++count).ToString();
        }
        else if(vod == VOD.Lose)
        {
            int count = Convert.ToInt32(Labels["PGM_Lose"].text);
            Labels["PGM_Lose"].text = (++count).ToString();
        }
        else
        {
            int count = Convert.ToInt32(Labels["PGM_Drow"].text);
            Labels["PGM_Drow"].text = (++count).ToString();
        }
    }

    /// <summary>
    /// Lights the first unlit star scanning from 1; if every star is already lit, nothing changes.
    /// </summary>
    private void UpdateWinningStar(VOD vod)
    {
        string spriteName = vod == VOD.Win ? "MyStar_{0}" : "OpponentStar_{0}";

        for (int i = 1; i <= PELDETRO.OwnerVersus.Result.OwnerVersusResultData.MaxGameNum; ++i)
        {
            if (Sprites[string.Format(spriteName, i)].spriteName == "OwnerStats_Off")
            {
                Sprites[string.Format(spriteName, i)].spriteName = "OwnerStats_On";
                return;
            }
        }
    }

    /// <summary>
    /// idx is the side's 1-based win count, which matches the star names.
    /// </summary>
    private void UpdateWinningStarSkip(VOD vod, int idx)
    {
        string spriteName = vod == VOD.Win ? "MyStar_{0}" : "OpponentStar_{0}";
        Sprites[string.Format(spriteName, idx)].spriteName = "OwnerStats_On";
    }

    public void StartGainFunNumAnimation()
    {
        this.GoEventResult.SetActive(true);
        this.GoNormalResult.SetActive(false);

        View_OwnerVersus_RoundReelLabel reel = this.GoEventResult.GetComponent<View_OwnerVersus_RoundReelLabel>();
        reel.Play(data.AddFanNum);
    }

    /// <summary>
    /// Forces the same panel state as StartGainFunNumAnimation, so it works even without a prior
    /// start. The final number is shown in BonusColor when IsBonus holds.
    /// </summary>
    public void StopGainFunAnimation()
    {
        View_OwnerVersus_RoundReelLabel reel = this.GoEventResult.GetComponent<View_OwnerVersus_RoundReelLabel>();
        reel.Stop();

        this.GoEventResult.SetActive(true);
        this.GoNormalResult.SetActive(false);
        Labels["PGM_GetFunNum"].text = data.AddFanNum.ToString();

        if(data.IsBonus)
        {
            Labels["PGM_GetFunNum"].color = this.BonusColor;
        }
    }
}
