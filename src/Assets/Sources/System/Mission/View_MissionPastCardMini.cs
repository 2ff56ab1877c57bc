using UnityEngine;

public class View_MissionPastCardMini : MCView
{
	public GameObject CardAnchor;

	// Use this for initialization
	void Start ()
	{

	}
	
	// OnDestroy
	protected override void OnDestroy()
	{
		base.OnDestroy();

	}

	/**
	 * 外部から呼び出されるメソッド.
	 */

	// 初期化.
	public void Init(PELDETRO.OwnPlayerCard player)
	{
		// Resourcesから、強さ詳細を開くボタンを持ったカードをロード
		CardSmall.CreateForDetailButton(player, (CardSmall card) => 
		{
			// 廃棄 or 親の設定
			if (IsDestroyed)
			{
				// The card arrives through a callback. If this view was destroyed meanwhile, the
				// card is removed instead of being attached to a dead anchor.
				Destroy(card.gameObject);
				return;
			}
			MCUIManager.AddChild(CardAnchor, card.gameObject);
		});
	}
}
