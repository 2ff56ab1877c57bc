/*
 * Slides a window horizontally and reports the end of the slide and a tap through one-shot
 * callbacks. Move locks global UI input and tweens TweenTarget by MoveDistanceX over Duration. The
 * tween's finish handler unlocks input and runs DidMoveAction.
 */
using System;
using UnityEngine;

public class PennantEventWindow : MonoBehaviour {
    
    public GameObject TweenTarget;
    public float MoveDistanceX;
    public float Duration;
    
    public Action DidTapAction;
    
    public Action DidMoveAction;
    
    private void OnDestroy()
    {
        DidTapAction = null;
        DidMoveAction = null;
    }

    public void Move()
	{
        // Input stays locked until DidMoveFinished runs at the end of the tween.
        MCUIManager.SharedInstance.LockInput = true;

        var movePos = TweenTarget.transform.localPosition;
	    movePos.x += MoveDistanceX;

        TweenPosition tween = TweenPosition.Begin( TweenTarget, Duration, movePos );
	    tween.eventReceiver = this.gameObject;
	    // The callback is looked up by this name, so it must match the method below.
	    tween.callWhenFinished = "DidMoveFinished";
	}

    public void Close()
	{
	    Destroy( this.gameObject );
	}

	void DidMoveFinished( UITweener tween )
	{
        MCUIManager.SharedInstance.LockInput = false;

        if ( DidMoveAction != null )
        {
            DidMoveAction();
        }
	    // Cleared after the call so each assigned action runs at most once; the same applies to
	    // DidTapAction.
	    DidMoveAction = null;
	}

    void DidTap()
    {
        if ( DidTapAction != null )
        {
            DidTapAction();
        }
        DidTapAction = null;
    }
}
