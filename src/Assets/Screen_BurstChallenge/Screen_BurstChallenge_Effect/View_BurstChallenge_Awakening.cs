using System;
using PELDETRO;
using UnityEngine;

/// <summary>
/// 催脑演出 獲得アビリティREC表示
/// </summary>
public class View_BurstChallenge_Awakening : MCView
{
	/// <summary>
	/// カードのアンカー.
	/// </summary>
	public GameObject CardAnchor;

	/// <summary>
	/// ボタンを押した時のイベントデリゲート
	/// </summary>
	private Action didTapNextDelegate;

	/// <summary>
	/// 対象の選手情報
	/// </summary>
	private OwnPlayerCard targetPlayer;

	/// <summary>
	/// 破棄
	/// </summary>
	protected override void OnDestroy()
	{
		// Dropping the delegate releases the caller's callback once this view is gone.
		didTapNextDelegate = null;
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(OwnPlayerCard targetPlayer, Action didTapNext)
	{
		didTapNextDelegate = didTapNext;
		this.targetPlayer = targetPlayer;
		InitDisp();
	}

	/// <summary>
	/// 表示初期化
	/// </summary>
	private void InitDisp()
	{
		CardLarge.Create(targetPlayer, card =>
			{
				// The card arrives in a callback; if this view was destroyed meanwhile, the card
				// is destroyed instead of being left without a parent.
				if (IsDestroyed)
				{
					Destroy(card.gameObject);
					return;
				}
				MCUIManager.AddChild(CardAnchor, card.gameObject);
			});
	}

	/// <summary>
	/// ボタンを押したイベント
	/// </summary>
	private void DidTapNext()
	{
		didTapNextDelegate();
	}
}
