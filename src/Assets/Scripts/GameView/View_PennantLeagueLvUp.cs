/*
 * Shows how the player's league level changed after a pennant event. InitDisp reads the change
 * from the event's GeneralParam and the current level from the cached team info, then fills the
 * before and after labels and sets up the secretary's comment. DidScreenIn must be called after
 * InitDisp. It spawns the up, unchanged or down prefab under Anchor and keeps input locked while
 * that prefab's animation plays. After a delay set for each direction, it reveals the "after"
 * label. The sign of the change picks the prefab, colour, delay and comment through parallel
 * helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class View_PennantLeagueLvUp : MCView
{
    [SerializeField]
    public View_PennantEventSecretary Secretary;

    [SerializeField]
    public GameObject Anchor;

    [SerializeField]
    public GameObject GoLevelUp;

    [SerializeField]
    public Color ColorLevelUp;

    [SerializeField]
    public float WaitTimeLevelUp;

    [SerializeField]
    public GameObject GoLevelUnchange;

    [SerializeField]
    public Color ColorLevelUnchange;

    [SerializeField]
    public float WaitTimeLevelUnchange;
    
    [SerializeField]
    public GameObject GoLevelDown;

    [SerializeField]
    public Color ColorLevelDown;

    [SerializeField]
    public float WaitTimeLevelDown;

    /// <summary>
    /// Set by InitDisp and read again by DidScreenIn. Positive means up, negative means down, and
    /// zero means unchanged.
    /// </summary>
    private int fluctuationVal;

    public Boolean IsPlayProduction { get; private set; }
    public YTSSoundClip SE { get; private set; }
    
    protected override void OnDestroy() {
        base.OnDestroy();
    }

    public void InitDisp( MatchListEventResultWork dispSrc )
    {
        // Fills the Labels lookup, which InitView and PlayLabelAnimation index by name.
        InitInternalLabel();
        InitInternalSprite();

        fluctuationVal = dispSrc.ResultInfo.EventInfo.GeneralParam;

        RocPlayerSync myInfo = YTSApp.SharedInstance.MyUser.Info.Static;
        int pennantID = dispSrc.ResultInfo.PennantID;
        // Without cached team info the current level shows as 0, so the "after" label shows only
        // the change amount.
        int curLv = 0;
        RocPennantTeamInfo teamInfo = PennantHelper.GetTeamInfoFromCache( pennantID, myInfo.PlayerId, 0 );
        if ( teamInfo != null )
        {
            curLv = teamInfo.LeagueLevel;
        }

        // Only a level rise asks for the production. A drop or no change leaves it false.
        IsPlayProduction = (fluctuationVal > 0);
        SE = YTSSoundClip.None;

        InitView( curLv, fluctuationVal );
        InitSecretary( pennantID, fluctuationVal );
    }

    public void DidScreenIn()
    {
        float waitTime = GetWaitTime( fluctuationVal );
        // Invoke finds the method by its name as a string, so renaming PlayLabelAnimation stops
        // the label from appearing.
        Invoke( "PlayLabelAnimation", waitTime );
        
        GameObject goLevelView = GetLeagueLevelView( fluctuationVal );
        var anim = MCUIManager.CreateChild( Anchor, goLevelView ).GetComponent<Animation>();
        // If the spawned prefab has no Animation, input is never locked.
        if ( anim != null )
        {
            StartCoroutine( WaitEndAnimation( anim ) );
        }
    }

    private void PlayLabelAnimation()
    {
        UILabel pennantLeagueLevelLbl = Labels["PGM_LvAfter"];
        Vector3 defaultScale = pennantLeagueLevelLbl.gameObject.transform.localScale;
        // InitView left the label hidden. Here it appears at twice its scale and shrinks back over
        // 0.5 s, for example from 2 to 1.
        pennantLeagueLevelLbl.gameObject.transform.localScale = defaultScale * 2;
        pennantLeagueLevelLbl.enabled = true;
        TweenScale.Begin( pennantLeagueLevelLbl.gameObject, 0.5f, defaultScale );
    }

    private IEnumerator WaitEndAnimation( Animation anim )
    {
        MCUIManager.SharedInstance.LockInput = true;

        // Checks once per frame and releases the input lock only after the animation stops.
        while ( anim.isPlaying )
        {
            yield return null;
        }
        
        MCUIManager.SharedInstance.LockInput = false;
    }

    private void InitView( int curLv, int fluctuationVal )
    {
        Labels["PGM_LvBefore"].text = curLv.ToString();
        
        UILabel pennantLeagueLevelLbl = Labels["PGM_LvAfter"];
        // For example, level 5 with a change of -2 shows "3" in ColorLevelDown.
        pennantLeagueLevelLbl.text = (curLv + fluctuationVal).ToString();
        pennantLeagueLevelLbl.color = GetLeagueLevelColor( fluctuationVal );
        pennantLeagueLevelLbl.enabled = false;
    }

    /// <summary>
    /// Zero keeps the unchanged prefab. The same three-way split by sign is repeated for the colour
    /// and the delay below.
    /// </summary>
    private GameObject GetLeagueLevelView( int fluctuationVal )
    {
        GameObject goLevelView = GoLevelUnchange;
        if ( fluctuationVal > 0 ){
            goLevelView = GoLevelUp;
        }
        else if ( fluctuationVal < 0 ) {
            goLevelView = GoLevelDown;
        }
        
        return goLevelView;
    }

    private Color GetLeagueLevelColor( int fluctuationVal )
    {
        Color color = ColorLevelUnchange;
        if ( fluctuationVal > 0 ) {
            color = ColorLevelUp;
        }
        else if ( fluctuationVal < 0 ) {
            color = ColorLevelDown;
        }
        
        return color;
    }

    private float GetWaitTime( int fluctuationVal )
    {
        float waitTime = WaitTimeLevelUnchange;
        if ( fluctuationVal > 0 ) {
            waitTime = WaitTimeLevelUp;
        }
        else if ( fluctuationVal < 0 ) {
            waitTime = WaitTimeLevelDown;
        }
        
        return waitTime;
    }

    private void InitSecretary( int pennantID, int fluctuationVal )
    {
        PennantEventCommentType secretaryComment = GetSecretaryCommentType( pennantID, fluctuationVal );

        string comment = Localization.instance[ secretaryComment.ToLocalizeKey() ];
        SecretaryLookType lookType = secretaryComment.ToSecretaryLookType();
        Secretary.InitDisp( comment, lookType );
    }
    
    private PennantEventCommentType GetSecretaryCommentType( int pennantID, int fluctuationVal )
    {
        PennantEventCommentType comment = PennantEventCommentType.LeagueLevelUp;

        // A rise gives LeagueLevelUpNewbie (Choice look) for a rookie class and LeagueLevelUp
        // (Pleasure look) otherwise. A drop gives LeagueLevelDown (Disapponted look), and zero
        // gives LeagueLevelUnchanged (Normal look).
        if ( fluctuationVal > 0 )
        {
            bool isRookie = PennantHelper.IsMyPennantClassRookieFromID( pennantID );
            if ( isRookie ) {
                comment = PennantEventCommentType.LeagueLevelUpNewbie;
            }
            else {
                comment = PennantEventCommentType.LeagueLevelUp;
            }
        }
        else if ( fluctuationVal < 0 ) {
            comment = PennantEventCommentType.LeagueLevelDown;
        }
        else {
            comment = PennantEventCommentType.LeagueLevelUnchanged;
        }

        return comment;
    }
}
