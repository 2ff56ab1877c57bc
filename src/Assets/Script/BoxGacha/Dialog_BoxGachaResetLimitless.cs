/*
 * Reset confirmation dialog built from its prefab by Open. Callers set the public delegates after
 * Open returns, and each button runs its delegate only if it is set, then destroys the dialog.
 */
using System;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

[AddComponentMenu("YTS/BoxGacha/Dialog_BoxGachaResetLimitless")]
public class Dialog_BoxGachaResetLimitless : MCView
{
	public Action DidTapYesDelegate;
	public Action DidTapNoDelegate;

	// プレハブを読み込む
	public static Dialog_BoxGachaResetLimitless Open()
	{
		// The loaded prefab must carry this component, or Open returns null.
		var prefab = Instantiate(Resources.Load("_BoxGacha/Dialog_BoxGachaResetLimitless") as GameObject) as GameObject;

		return prefab.GetComponent<Dialog_BoxGachaResetLimitless>();
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	void DidTapYes()
	{
		// 実行
		if(this.DidTapYesDelegate != null) {
			this.DidTapYesDelegate();
		}

		Destroy(gameObject);
	}
	
	void DidTapNo()
	{
		if(this.DidTapNoDelegate != null) {
			this.DidTapNoDelegate();
		}

		Destroy(gameObject);
	}
}
