/*
 * Dialog that asks whether to open the scoreboard or the digest. Create loads the prefab and Init
 * stores one action for each choice. Each choice runs its action, if set, and then destroys the
 * dialog; Close destroys it without running either. OnDestroy clears both actions so the dialog
 * keeps no reference to them.
 */
using UnityEngine;
using System;

//機能：詳細画面をみせる前に、速報orスコアボードを確認する
public class View_Dialog_MatchDetailTransition : MCView {
	private Action didTapScoreBoardDelegate = null;
	private Action didTapDigestDelegate = null;

	public static View_Dialog_MatchDetailTransition Create(Action didTapScoreBoard, Action didTapDigest) {
		View_Dialog_MatchDetailTransition mdt = (Instantiate(Resources.Load("_Pennant/Dialog_MatchDetailTransition") as GameObject) as GameObject).GetComponent<View_Dialog_MatchDetailTransition>();
		mdt.Init(didTapScoreBoard,didTapDigest);
		return mdt;
	}

	private void Awake() {
	}

	private void Start () {}

	protected override void OnDestroy() {
		this.didTapScoreBoardDelegate = null;
		this.didTapDigestDelegate = null;
		base.OnDestroy();
	}

	public void Init(Action didTapScoreBoard, Action didTapDigest) {
		this.didTapScoreBoardDelegate = didTapScoreBoard;
		this.didTapDigestDelegate = didTapDigest; 
	}

	//閉じる
	private void DidTapClose() {
		DestroySelf();
	}

	//スコアボードを見る
	private void DidTapScoreBoard() {
		if( this.didTapScoreBoardDelegate != null ) {
			// The action runs while the dialog still exists; it is destroyed only afterwards.
			this.didTapScoreBoardDelegate();
		}
		DestroySelf();
	}

	//速報を見る
	private void DidTapDigest() {
		if( this.didTapDigestDelegate != null ) {
			this.didTapDigestDelegate();
		}
		DestroySelf();
	}

	private void DestroySelf() {
		Destroy(this.gameObject);
	}
}
