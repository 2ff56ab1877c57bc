/*
 * Plays a match digest. Open loads the digest atlas, then instantiates the screen, whose Init
 * fills both team headers and starts PlayBall. PlayBall walks the scenes in order: it updates the
 * HUD, loads card art asynchronously and waits on a chain of animation prefabs chosen from the
 * matchup pattern m_vs and the digest info of the scene's first Pbp entry. The digest, scenes,
 * callback and spawned objects are kept in static fields. GameSet, reached after the last scene or
 * by Skip, calls the callback and destroys the screen, and OnDestroy then clears those statics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class Screen_Digest : YTSView
{
    /// <summary>
    /// The first team's card goes under VisitorCardAnchor and the last team's card under
    /// HomeCardAnchor.
    /// </summary>
    public GameObject HomeCardAnchor;
    public GameObject VisitorCardAnchor;
    public GameObject StartAnchor;

    /// <summary>
    /// Single shared slot for the current scene animation. AnimePlay destroys the previous object
    /// before spawning the next, so only one scene animation exists at a time.
    /// </summary>
    private static GameObject animeObject;
    /// <summary>
    /// Matchup pattern from GetVsPattern: the high nibble is the pitcher's hand (0 right, 1
    /// otherwise) and the low nibble is the batter's side (0 right, 1 otherwise). It selects the
    /// scene prefab ids.
    /// </summary>
    private int m_vs = 0;

    /// <summary>
    /// Card objects currently shown for the two players; a newly loaded card destroys and replaces
    /// the previous one.
    /// </summary>
    private static GameObject m_cardfast;
    private static GameObject m_cardlast;

    /// <summary>
    /// Set by Open before the screen exists, because Init and PlayBall read them; cleared in
    /// OnDestroy.
    /// </summary>
    private static RocPennantGameDigest m_digest;
    private static DigestScene[] m_scene;

    /// <summary>
    /// Called once by GameSet; a later Open overwrites it.
    /// </summary>
    private static Action m_didEnd;

    public static Screen_Digest SharedInstance
    {
        get;
        private set;
    }

    /// <summary>
    /// With null data the callback runs at once and no screen is created. If the atlas fails to
    /// load, didEnd is also called without a screen. Otherwise the screen is created only after the
    /// atlas loads, and its Init reads the statics set just before.
    /// </summary>
    public static void Open(GameObject parentObject, RocPennantGameDigest data, Action didEnd)
    {
		if (data == null)
		{
			didEnd();
			return;
		}
		
		m_didEnd = didEnd;
		m_digest = data;
		m_scene = m_digest.SceneData;
		
		YTSApp.SharedInstance.PartsAssets.LoadAtlas(PartsAssetBundleType.Digest,(bool bError)=>
		{
			if(bError == false)
			{
				GameObject obj = MCUIManager.CreateChild(
				null,
				Resources.Load("_Digest/Screen_Digest") as GameObject
				);

				Screen_Digest screen = obj.GetComponent<Screen_Digest>();
				screen.Init();
			}
			else
			{
				didEnd.Invoke();
			}

		});
    }

    /// <summary>
    /// Builds a digest from the first tutorial template and plays it through Open, which sets the
    /// same statics again.
    /// </summary>
    public static void Open_Tutorial4(GameObject parentObject, Action didEnd)
    {
        m_didEnd = didEnd;
        m_digest = new RocPennantGameDigest();
        m_digest.UpdateFromTutorialTemplate_1();
        m_scene = m_digest.SceneData;

        Open(parentObject, m_digest, didEnd);
    }

    /// <summary>
    /// Same as Open_Tutorial4 but with the second tutorial template.
    /// </summary>
    public static void Open_Tutorial6(GameObject parentObject, Action didEnd)
    {
        m_didEnd = didEnd;
        m_digest = new RocPennantGameDigest();
        m_digest.UpdateFromTutorialTemplate_2();
        m_scene = m_digest.SceneData;

        Open(parentObject, m_digest, didEnd);
    }

    /// <summary>
    /// Runs however the screen ends, so the spawned animation and card objects and the static
    /// digest state do not outlive it.
    /// </summary>
    protected override void OnDestroy()
    {
        Screen_Digest.SharedInstance = null;

        MCUIManager.SafeDestroy(ref animeObject);
        MCUIManager.SafeDestroy(ref m_cardfast);
        MCUIManager.SafeDestroy(ref m_cardlast);

        m_digest = null;
        m_scene = null;
        m_didEnd = null;

        base.OnDestroy();
    }

    void Awake()
    {
        Screen_Digest.SharedInstance = this;
    }

    /// <summary>
    /// Both team headers read m_digest, so this must run after Open has stored it.
    /// </summary>
    private void Init()
    {
        InitInternalLabel();
        InitInternalSFLabel();
        InitInternalSprite();
        InitInternalButton();

        SetFastTeamInfo(m_digest.FastFunTeamId, m_digest.FastTeamName, m_digest.FastTeamColor);
        SetLastTeamInfo(m_digest.LastFunTeamId, m_digest.LastTeamName, m_digest.LastTeamColor);
        YTSSoundControl.SharedInstance.BGMVolumeFade(0.5f, 1.0f);

        Buttons["SkipButton"].target = this.gameObject;
        Buttons["SkipButton"].functionName = "DidTapSkip";

        StartCoroutine(PlayBall());
    }

    /// <summary>
    /// Common end path for natural completion and Skip. The callback runs before the destroy.
    /// Coroutines started on this object stop when it is destroyed, so a skip does not also let
    /// PlayBall reach this method.
    /// </summary>
    void GameSet()
    {
        YTSSoundControl.SharedInstance.BGMVolumeFade(1.0f, 1.0f);
        if (m_didEnd != null)
        {
            m_didEnd();
        }
        Screen_Digest.SharedInstance = null;
        Destroy(this.gameObject);
    }

    void DidTapSkip()
    {
        GameSet();
    }

    IEnumerator PlayBall()
    {
        foreach (var scene in m_scene)
        {
            var fastPlayer = new PlayerCard(scene.FastCardId);
            var lastPlayer = new PlayerCard(scene.LastCardId);
            // Inning values count halves from 0. Even values mean the first (visiting) team
            // attacks, and odd values mean the last team does.
            bool fastAtk = ((scene.Inning % 2) == 0) ? true : false;
            // Each of a team's three color labels tweens only when IsTeamColor allows it for the
            // current attack state; otherwise the tween is stopped and the label is reset to
            // white.
            TeamColorAnime(Labels["PGM_TeamColor1_v"].gameObject, IsTeamColor(m_digest.FastTeamColor[0], fastAtk));
            TeamColorAnime(Labels["PGM_TeamColor2_v"].gameObject, IsTeamColor(m_digest.FastTeamColor[1], fastAtk));
            TeamColorAnime(Labels["PGM_TeamColor3_v"].gameObject, IsTeamColor(m_digest.FastTeamColor[2], fastAtk));
            bool lastAtk = ((scene.Inning % 2) != 0) ? true : false;
            TeamColorAnime(Labels["PGM_TeamColor1_h"].gameObject, IsTeamColor(m_digest.LastTeamColor[0], lastAtk));
            TeamColorAnime(Labels["PGM_TeamColor2_h"].gameObject, IsTeamColor(m_digest.LastTeamColor[1], lastAtk));
            TeamColorAnime(Labels["PGM_TeamColor3_h"].gameObject, IsTeamColor(m_digest.LastTeamColor[2], lastAtk));

            // GetVsPattern takes the pitcher first: when the last team bats, the first team's
            // player is pitching, and the reverse.
            if (lastAtk)
            {
                m_vs = GetVsPattern(fastPlayer, lastPlayer);
            }
            else
            {
                m_vs = GetVsPattern(lastPlayer, fastPlayer);
            }

            SetScore(scene.Score[0], scene.Score[1]);
            SetInning(scene.Inning);
            SetRunner(scene.Runner);
            // Bso packs the count in nibbles: bits 8–11 hold balls, 4–7 strikes and 0–3 outs. For
            // example, 0x312 gives 3 balls, 1 strike and 2 outs.
            SetCountB((scene.Bso >> 8) & 0xF);
            SetCountS((scene.Bso >> 4) & 0xF);
            SetCountO((scene.Bso >> 0) & 0xF);

            Labels["PGM_Player_v"].text = fastPlayer.FullName;
            Labels["PGM_Player_h"].text = lastPlayer.FullName;
            Labels["PGM_Skill1_v"].text = GetSkillName(scene.FastSkill[0]);
            Labels["PGM_Skill2_v"].text = GetSkillName(scene.FastSkill[1]);
            Labels["PGM_Skill3_v"].text = GetSkillName(scene.FastSkill[2]);
            Labels["PGM_Skill1_h"].text = GetSkillName(scene.LastSkill[0]);
            Labels["PGM_Skill2_h"].text = GetSkillName(scene.LastSkill[1]);
            Labels["PGM_Skill3_h"].text = GetSkillName(scene.LastSkill[2]);

            // A special-effect scene shows condition 6 in place of the player's own condition and
            // turns on the tokkou icon.
            int fastCondition = scene.IsSpecialEffectConditionFast ? 6 : scene.FastCondition;
            Sprites["Condition_v"].spriteName = OwnPlayerCard.GetConditionSpriteName(fastCondition);
            Sprites["TokkouIcon_v"].enabled = scene.IsSpecialEffectConditionFast;
            int lastCondition = scene.IsSpecialEffectConditionLast ? 6 : scene.LastCondition;
            Sprites["Condition_h"].spriteName = OwnPlayerCard.GetConditionSpriteName(lastCondition);
            Sprites["TokkouIcon_h"].enabled = scene.IsSpecialEffectConditionLast;

            // Card art arrives through a callback that can fire after this screen is destroyed. In
            // that case the new card is thrown away; otherwise it replaces and destroys the
            // previous card.
            CardSmall.CreateForSprite(fastPlayer, (obj) =>
            {
                // checking the self destroyed
                if (!this)
                {
                    Destroy(obj.gameObject);
                    return;
                }

                if (m_cardfast != null)
                {
                    Destroy(m_cardfast);
                }
                m_cardfast = obj.gameObject;
                MCUIManager.AddChild(VisitorCardAnchor, obj.gameObject);               
            });
            CardSmall.CreateForSprite(lastPlayer, (obj) =>
            {
                // checking the self destroyed
                if (!this)
                {
                    Destroy(obj.gameObject);
                    return;
                }

                if (m_cardlast != null)
                {
                    Destroy(m_cardlast);
                }
                m_cardlast = obj.gameObject;
                MCUIManager.AddChild(HomeCardAnchor, obj.gameObject);
            });

            //回想小イベント演出同時再生
            StartCoroutine(InningPlay(scene.Inning));

            // The start prefab id is m_vs shifted left by one nibble, in four hex digits: m_vs
            // 0x11 gives Scene/S0110.
            yield return StartCoroutine(AnimePlay("Scene/S" + GetSceneIDStart().ToString("X4")));

            // Only the first Pbp entry chooses the sequence. Up to five non-zero action ids play
            // in order, then the result effect, whose name uses four decimal digits. When info is
            // null, no actions or result play.
            var info = YTSParams.GetDigestInfo(scene.Pbp[0]);
            if (info != null)
            {
                if (info.action_id_0 != 0)
                {
                    yield return StartCoroutine(AnimePlay("Scene/A" + GetSceneIDAction(info.action_id_0).ToString("X4")));
                }
                if (info.action_id_1 != 0)
                {
                    yield return StartCoroutine(AnimePlay("Scene/A" + GetSceneIDAction(info.action_id_1).ToString("X4")));
                }
                if (info.action_id_2 != 0)
                {
                    yield return StartCoroutine(AnimePlay("Scene/A" + GetSceneIDAction(info.action_id_2).ToString("X4")));
                }
                if (info.action_id_3 != 0)
                {
                    yield return StartCoroutine(AnimePlay("Scene/A" + GetSceneIDAction(info.action_id_3).ToString("X4")));
                }
                if (info.action_id_4 != 0)
                {
                    yield return StartCoroutine(AnimePlay("Scene/A" + GetSceneIDAction(info.action_id_4).ToString("X4")));
                }
                yield return StartCoroutine(EffectPlay("Scene/R" + info.result_id.ToString("D4")));
            }
            // Score holds the before totals at indexes 0 and 1 and the after totals at 2 and 3;
            // the popup plays only when either changed.
            if (isScorePlay(scene.Score) == true)
            {
                yield return StartCoroutine(ScorePlay(scene.Score[0], scene.Score[1], scene.Score[2], scene.Score[3]));
            }


        }
        GameSet();
    }

    /// <summary>
    /// A right pitcher against a right batter gives 0x00, and a non-right pitcher against a
    /// non-right batter gives 0x11. A Both batter is given the same side as the pitcher's hand.
    /// </summary>
    int GetVsPattern(PlayerCard pInfo, PlayerCard bInfo)
    {
        if (bInfo.BattingSide == BattingSide.Both)
        {
            return (pInfo.ThrowHand == ThrowHand.Right) ? 0x00 : 0x11;
        }
        if (pInfo.ThrowHand == ThrowHand.Right)
        {
            return (bInfo.BattingSide == BattingSide.Right) ? 0x00 : 0x01;
        }
        return (bInfo.BattingSide == BattingSide.Right) ? 0x10 : 0x11;
    }

    int GetSceneIDStart()
    {
        return m_vs << 4;
    }

    /// <summary>
    /// Only the three side-dependent action ids get the matchup ORed in: 0x100 with m_vs 0x01
    /// becomes 0x101, shown as A0101. Any other id is used unchanged.
    /// </summary>
    int GetSceneIDAction(int id)
    {
        if (id == 0x100) //打席:左右 
        {
            return id | m_vs;
        }
        if (id == 0x200)//捕球:左右
        {
            return id | m_vs;
        }
        if (id == 0xF000)//試合終了:左右
        {
            return id | m_vs;
        }

        return id;
    }

    void TeamColorAnime(GameObject obj, bool flag)
    {
        if (flag)
        {
            obj.GetComponent<TweenColor>().enabled = true;
        }
        else
        {
            obj.GetComponent<TweenColor>().enabled = false;
            obj.GetComponent<UILabel>().color = Color.white;
        }
    }

    /// <summary>
    /// Category 0 colors always tween, category 1 only while the team attacks and category 2 only
    /// while it defends. Id 0, missing data or any other category gives false.
    /// </summary>
    bool IsTeamColor(int teamcolorID, bool atk)
    {
        if (teamcolorID == 0)
            return false;

        var teamcolor = YTSParams.GetTeamColorData(teamcolorID);
        if (teamcolor == null)
            return false;

        if (teamcolor.category == 0)
        {
            return true;
        }
        if (atk)
        {
            if (teamcolor.category == 1)
            {
                return true;
            }
        }
        else
        {
            if (teamcolor.category == 2)
            {
                return true;
            }
        }
        return false;
    }

    string GetSkillName(int id)
    {
        // Id 0 means an empty skill slot and gives an empty label.
        return id != 0 ? YTSParams.GetSkillName(id).skill_name : string.Empty;
    }
    
    /// <summary>
    /// Waits each frame while the legacy Animation plays. The object stays until the next AnimePlay
    /// or OnDestroy removes it.
    /// </summary>
    public IEnumerator AnimePlay(string path)
    {
        MCUIManager.SafeDestroy(ref animeObject);

        animeObject = MCUIManager.CreateChild(
               gameObject,
               Resources.Load("_Digest/" + path) as GameObject
               );

        while (animeObject.animation.isPlaying)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Unlike AnimePlay, each effect is its own object and is destroyed once its animation stops.
    /// </summary>
    public IEnumerator EffectPlay(string path)
    {
        var obj = MCUIManager.CreateChild(
               gameObject,
               Resources.Load("_Digest/" + path) as GameObject
               );

        while (obj.animation.isPlaying)
        {
            yield return null;
        }
        Destroy(obj);
    }

    /// <summary>
    /// For example, {2,1,3,1} changes the first team's total, so it returns true.
    /// </summary>
    bool isScorePlay(int[] score)
    {
        if (score[0] != score[2])
            return true;
        if (score[1] != score[3])
            return true;

        return false;
    }

    /// <summary>
    /// Counts each side up one point at a time. From 2-1 to 4-1, the first team's label shows 3 and
    /// then 4, each with a bounce and a 0.6 s pause. The final score is then held for a second
    /// before the popup is destroyed. An after total at or below its before total adds no steps.
    /// </summary>
    public IEnumerator ScorePlay(int scoreA0, int scoreB0, int scoreA1, int scoreB1)
    {
        var obj = MCUIManager.CreateChild(
               gameObject,
               Resources.Load("_Digest/View_DigestScore") as GameObject
               );

        var script_obj = obj.AddComponent<View_DigestScore>();

        script_obj.Init();
        if (m_digest != null)
        {
            script_obj.SetTeamIcon(m_digest.FastFunTeamId, m_digest.LastFunTeamId);
        }

        script_obj.SetScore(scoreA0, scoreB0);
        yield return new WaitForSeconds(1.0f);

        for (int i = scoreA0 + 1; i <= scoreA1; i++)
        {
            script_obj.SetScore(i, scoreB0);
            yield return StartCoroutine(PlayScore(script_obj.Labels["PGM_Score_v"].gameObject));
            yield return new WaitForSeconds(0.6f);
        }
        for (int i = scoreB0 + 1; i <= scoreB1; i++)
        {
            script_obj.SetScore(scoreA1, i);
            yield return StartCoroutine(PlayScore(script_obj.Labels["PGM_Score_h"].gameObject));
            yield return new WaitForSeconds(0.6f);
        }

        script_obj.SetScore(scoreA1, scoreB1);
        yield return new WaitForSeconds(1.0f);

        Destroy(obj);
    }

    public IEnumerator InningPlay(int inning)
    {
        var obj = MCUIManager.CreateChild(
              gameObject,
              Resources.Load("_Digest/View_DigestInning") as GameObject
              );

        // The component is added at runtime, so the prefab needs only the widgets and the
        // Animation.
        var script_obj = obj.AddComponent<View_DigestInning>();

        script_obj.Init();

        script_obj.SetInning(inning);

        while (obj.animation.isPlaying)
        {
            yield return null;
        }

        Destroy(obj);
    }

    void SetScore(int scoreA, int scoreB)
    {
        Labels["PGM_Score_v"].text = scoreA.ToString("D1");
        Labels["PGM_Score_h"].text = scoreB.ToString("D1");
    }

    /// <summary>
    /// Squash-and-stretch on a label whose rest scale is 120 x 120. It starts flat at 120 x 0, then
    /// goes to 96 x 144, then 132 x 108, then back to 120 x 120, at 0.2 s per step, 0.6 s in total.
    /// </summary>
    public IEnumerator PlayScore(GameObject obj)
    {
        float baseX = 120;
        float baseY = 120;

        float timer = 0.2f;
        obj.transform.localScale = new Vector3(baseX * 1.0f, baseY * 0.0f, 1);
        TweenScale.Begin(obj, timer, new Vector3(baseX * 0.8f, baseY * 1.2f, 1));
        yield return new WaitForSeconds(timer);

        TweenScale.Begin(obj, timer, new Vector3(baseX * 1.1f, baseY * 0.9f, 1));
        yield return new WaitForSeconds(timer);

        TweenScale.Begin(obj, timer, new Vector3(baseX * 1.0f, baseY * 1.0f, 1));
        yield return new WaitForSeconds(timer);
    }

    /// <summary>
    /// Uses the same half-inning mapping as View_DigestInning. For example, 2 picks the key ending
    /// in 0 with number 2.
    /// </summary>
    void SetInning(int inning)
    {
        int a = inning / 2;
        int b = inning % 2;

        Labels["PGM_Inning"].text = string.Format(Localization.instance["COMMON_INNING_NUMBER" + b], a + 1);
    }

    /// <summary>
    /// Lamps numbered at or below the count are lit and the rest are dark grey; count 2 lights
    /// Count_b1 and Count_b2 only. Balls have three lamps, while strikes and outs have two.
    /// </summary>
    void SetCountB(int count)
    {
        for (int i = 1; i < 4; i++)
        {
            Sprites["Count_b" + i].color = (count >= i) ? new Color(0, 1, 0, 1) : new Color(0.2f, 0.2f, 0.2f, 1);
        }
    }
    void SetCountS(int count)
    {
        for (int i = 1; i < 3; i++)
        {
            Sprites["Count_s" + i].color = (count >= i) ? new Color(1, 0.6f, 0, 1) : new Color(0.2f, 0.2f, 0.2f, 1);
        }
    }
    void SetCountO(int count)
    {
        for (int i = 1; i < 3; i++)
        {
            Sprites["Count_o" + i].color = (count >= i) ? new Color(1, 0, 0, 1) : new Color(0.2f, 0.2f, 0.2f, 1);
        }
    }
    /// <summary>
    /// Bits 0, 1 and 2 map to first, second and third base, so 0b101 turns on Runner1 and Runner3.
    /// </summary>
    void SetRunner(int bFlag)
    {
        Sprites["Runner1"].spriteName = ((bFlag & (1 << 0)) != 0) ? "DigestHud02On" : "DigestHud02Off";
        Sprites["Runner2"].spriteName = ((bFlag & (1 << 1)) != 0) ? "DigestHud02On" : "DigestHud02Off";
        Sprites["Runner3"].spriteName = ((bFlag & (1 << 2)) != 0) ? "DigestHud02On" : "DigestHud02Off";
    }

    /// <summary>
    /// teamColor needs at least three entries; an id of 0 leaves its label empty.
    /// </summary>
    public void SetFastTeamInfo(int teamID, string teamName, int[] teamColor)
    {
        SFLabels["PGM_Team_v"].Text = teamName;
        Sprites["Logo_v"].spriteName = "Logo_" + teamID;
        Labels["PGM_TeamColor1_v"].text = GetTeamColorName(teamColor[0]);
        Labels["PGM_TeamColor2_v"].text = GetTeamColorName(teamColor[1]);
        Labels["PGM_TeamColor3_v"].text = GetTeamColorName(teamColor[2]);
    }
    public void SetLastTeamInfo(int teamID, string teamName, int[] teamColor)
    {
        SFLabels["PGM_Team_h"].Text = teamName;
        Sprites["Logo_h"].spriteName = "Logo_" + teamID;
        Labels["PGM_TeamColor1_h"].text = GetTeamColorName(teamColor[0]);
        Labels["PGM_TeamColor2_h"].text = GetTeamColorName(teamColor[1]);
        Labels["PGM_TeamColor3_h"].text = GetTeamColorName(teamColor[2]);
    }

    /// <summary>
    /// Splits on spaces and commas and drops empty pieces, so "3, 7,12" gives {3,7,12}. int.Parse
    /// throws on any piece that is not a number.
    /// </summary>
    public int[] TeamColorParse(string color)
    {
        int[] data;
        char[] delimiter = { ' ', ',' };
        string[] spl = color.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
        data = new int[spl.Length];

        for (int i = 0; i < spl.Length; i++)
        {
            data[i] = int.Parse(spl[i]);
        }
        return data;
    }

    string GetTeamColorName(int id)
    {
        if (id == 0)
            return string.Empty;
        var item = YTSParams.GetTeamColorText(id);

        return (item != null) ? item.team_color_name : string.Empty;
    }

    /// <summary>
    /// Fills only as many labels as there are parsed ids and clears the rest.
    /// </summary>
    void SetFaseTeamColor(string color)
    {
        var spl = TeamColorParse(color);
        Labels["PGM_TeamColor1_v"].text = (spl.Length > 0) ? GetTeamColorName(spl[0]) : string.Empty;
        Labels["PGM_TeamColor2_v"].text = (spl.Length > 1) ? GetTeamColorName(spl[1]) : string.Empty;
        Labels["PGM_TeamColor3_v"].text = (spl.Length > 2) ? GetTeamColorName(spl[2]) : string.Empty;
    }
    void SetLastTeamColor(string color)
    {
        var spl = TeamColorParse(color);
        Labels["PGM_TeamColor1_h"].text = (spl.Length > 0) ? GetTeamColorName(spl[0]) : string.Empty;
        Labels["PGM_TeamColor2_h"].text = (spl.Length > 1) ? GetTeamColorName(spl[1]) : string.Empty;
        Labels["PGM_TeamColor3_h"].text = (spl.Length > 2) ? GetTeamColorName(spl[2]) : string.Empty;
    }

    /// <summary>
    /// Does nothing outside the tutorial.
    /// </summary>
    public void DisabledSkipButton_Tutorial()
    {
        if (!YTSApp.SharedInstance.IsTutorial)
        {
            return;
        }

        Buttons["SkipButton"].SetEnable(false);
    }
}
