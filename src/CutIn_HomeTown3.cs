/*
 * Shows an item-reward cut-in: it builds the item from ID and count, shows its info and name,
 * types the message, and closes on a tap once the message has finished.
 */
using UnityEngine;

public class CutIn_HomeTown3 : MCView {

	UILabelChangeSpeedExtension m_label=null;

	/// <summary>
	/// 終了処理
	/// </summary>
	protected override void OnDestroy() {
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(int itemID, int itemCount, string message)
	{
		// Atlas,Labels,UISprite,アニメーションのコンポーネントを取得
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();
		
		// アイテム
		PELDETRO.Item m_item = new PELDETRO.Item(itemID, itemCount);
		// Item display is handed to a component added at runtime and fed with the item built
		// above.
		View_ListItem_ItemInfo _info = gameObject.AddComponent<View_ListItem_ItemInfo>();
		_info.Init(m_item);

		Buttons["TapButton"].target = gameObject;
		Buttons["TapButton"].functionName = "DidTapBack";	
		Labels["PGM_GetItem"].text = m_item.Name;

		// メッセージ
		m_label = Labels["PGM_Message"].GetComponent<UILabelChangeSpeedExtension>();
		m_label.Play( message );

	}

	void DidTapBack()
	{
		if( m_label == null ) return;

		if( m_label.IsDispLastPageLastChar == false ) return; // 途中は見えない

		Destroy(gameObject);
		return;
	}	
}
