/*
 * Icon that plays a prize animation, created under a given parent by Create. Play runs the default
 * clip and PlayScalingOnly runs a named scaling clip. Both set IsPlaying and start
 * WaitEndAnimation, which clears it when the animation stops, so callers can poll IsPlaying. With
 * no Animation set, both do nothing and IsPlaying stays false.
 */
using System.Collections;
using UnityEngine;

//クラスの使用方法：リストでは使われない、使えない（最初から配属されているから）
//コードから座標位置を画面一番前にして呼ぶ


public class View_PrizeGetIcon : MCView {
	public Animation Animation;

	public bool IsPlaying { get; private set; }

	public static View_PrizeGetIcon Create(GameObject parent){
		GameObject go = (MCUIManager.CreateChild(parent, Resources.Load("_Pennant/View_PrizeGetIcon") as GameObject));
		return go.GetComponent<View_PrizeGetIcon>();
	}

	void Awake () {
		IsPlaying = false;
	}

	protected override void OnDestroy(){
		base.OnDestroy();
	}

	public void Play() {
		if (Animation == null) {
			return;
		}

		IsPlaying = true;
		Animation.Play();
		StartCoroutine( WaitEndAnimation() );
	}

	public void PlayScalingOnly()
	{
		if (Animation == null) {
			return;
		}

		IsPlaying = true;
		Animation.Play("View_PrizeGetIcon_Mini");	//スケールのみアニメーション
		StartCoroutine( WaitEndAnimation() );
	}

	private IEnumerator WaitEndAnimation() {
		// The animation is checked once per frame until it stops.
		while (Animation.isPlaying)
		{
			yield return null;
		}

		IsPlaying = false;
	}
}
