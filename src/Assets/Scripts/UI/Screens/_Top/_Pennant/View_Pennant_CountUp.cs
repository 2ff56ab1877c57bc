/*
 * Animates a UILabel counting from the number it shows now up to a target. Play stores the target
 * and starts PlayCountUp. PlayCountUp reads the label text as its start and picks a step size so
 * the count ends within about MaxFrame frames. It always ends by writing the exact target. IsPlay
 * is true while the coroutine is running.
 */
using UnityEngine;
using System.Collections;

public class View_Pennant_CountUp : MonoBehaviour {
	public int MaxFrame = 20;
	public int Span = 1;

	public bool IsPlay { get; private set; }

	private int toVal;

	private UILabel label;

	void Awake () {
		IsPlay = false;
		toVal = 0;
		label = gameObject.GetComponent<UILabel>();
	}

	public void Play(int to) {
		if( label == null ) {
			return;
		}

		this.toVal = to;
		StartCoroutine("PlayCountUp");
	}

	private IEnumerator PlayCountUp() {
		IsPlay = true;

		int curFrame = 0;
		float curVal = 0;
		if( !float.TryParse(label.text, out curVal) ){
			curVal = 0;
		}

		//60fpsの話をしているので、たまに足並みが一致しない
		//残りの表示数に応じた秒数が経過したら問答無用で表示する
		float cntupVal = 1f;
		// Example: MaxFrame 20 and Span 1 give 10 updates; counting from 0 to 500 (a difference of
		// 500, more than 10) uses steps of 50, while a difference of 10 or less uses steps of 1.
		int cntupFrameNum = Mathf.FloorToInt((float)MaxFrame / (float)(Span + 1));
		float diffVal = toVal - curVal;
		if( diffVal > cntupFrameNum ) {
			cntupVal = diffVal / cntupFrameNum;
		}

		if( Span < 0 ) {
			Span = 0;
		}

		label.enabled = true;

		while (curFrame < MaxFrame)
		{
			//文字速度調整＝スキップ
			for (int i = 0 ; i < Span ; i++) {
				curFrame ++;
				yield return null;
			}
			curVal = curVal + cntupVal;
			// The loop stops when the next value reaches the target or MaxFrame frames have
			// passed; either way the exact target is written after it.
			if( curVal >= toVal ) {
				break;
			} else {
				label.text = ((int)curVal).ToString();

				curFrame++;
				yield return null;
			}
		}

		//指定の値で終了
		label.text = toVal.ToString();
		IsPlay = false;
	}

	public void Stop() {
		StopCoroutine("PlayCountUp");
	}
}
