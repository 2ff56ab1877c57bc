/*
 * Shows which league the player enters next. InitDisp reads the next class from the event's
 * GeneralParam, spawns one of two prefabs under AnchorNextLeague and picks the secretary comment.
 * PlayAnimation, called afterwards, plays the spawned prefab's animation and keeps input locked
 * until it ends.
 */
using System;
using System.Collections;
using UnityEngine;
using PELDETRO;

public class View_PennantLeagueNext : MCView
{
    [SerializeField]
    public View_PennantEventSecretary Secretary;

    [SerializeField]
    public GameObject AnchorNextLeague;

    [SerializeField]
    public GameObject GoNormalLeague;

    [SerializeField]
    public GameObject GoPremiereLeague;

    public Boolean IsPlayProduction { get; private set; }
    public YTSSoundClip SE { get; private set; }

    protected override void OnDestroy() {
        base.OnDestroy();
    }

    public void InitDisp( MatchListEventResultWork dispSrc )
    {
        // Reset here because InitSecretary may raise IsPlayProduction to true.
        IsPlayProduction = false;
        SE = YTSSoundClip.None;

        int nextPennantClass = dispSrc.ResultInfo.EventInfo.GeneralParam;
        // Only the value 3 selects GoPremiereLeague. Every other value uses GoNormalLeague.
        GameObject nextLeagueView = (nextPennantClass == 3) ? GoPremiereLeague : GoNormalLeague;
        MCUIManager.CreateChild( AnchorNextLeague, nextLeagueView );
        
        InitSecretary( dispSrc.ResultInfo.PennantID, nextPennantClass );
    }

    private void InitSecretary( int pennantID, int nextPennantClass )
    {
        PennantEventCommentType commentType;
        
        // The NextEntryPremier and NextEntryRookie comments turn on the production.
        // NextEntryNormal leaves it false.
        if ( nextPennantClass == 3 ) {
            commentType = PennantEventCommentType.NextEntryPremier;
            IsPlayProduction = true;
        }
        else if ( PennantHelper.IsMyPennantClassRookieFromID( pennantID ) ) {
            commentType = PennantEventCommentType.NextEntryRookie;
            IsPlayProduction = true;
        }
        else {
            commentType = PennantEventCommentType.NextEntryNormal;
        }
        
        var comment = Localization.instance[ commentType.ToLocalizeKey() ];
        var lookType = commentType.ToSecretaryLookType();
        Secretary.InitDisp( comment, lookType );
    }
    
    public void PlayAnimation()
    {
        Animation anim = AnchorNextLeague.GetComponentInChildren<Animation>();
        // If the spawned prefab has no Animation, nothing plays and input stays unlocked.
        if ( anim == null ) {
            return;
        }

        anim.Play();
        StartCoroutine( WaitEndAnimation( anim ) );
    }

    private IEnumerator WaitEndAnimation( Animation anim )
    {
        MCUIManager.SharedInstance.LockInput = true;

        while ( anim.isPlaying )
        {
            yield return null;
        }

        MCUIManager.SharedInstance.LockInput = false;
    }
}
