/*
 * Shows one player's entry in a raid result list, with a card and a thanks button. InitDisp stores
 * the player id, sets the button from the thanks flag and asks CardSmall to build the card, which
 * is attached when its callback arrives. The row hides the dock on Start and shows it again on
 * destroy. Tapping thanks only sets the flag, so the button hides only when UpdateDisp is called
 * again.
 */
using PELDETRO;
using UnityEngine;

/**
 * @file View_ListItem_RaidResultFriend.cs
 * @brief レイドリザルト画面のリザルト一覧項目のスクリーンクラス
 */
public class View_ListItem_RaidResultFriend : MCView
{
	#region 変数
	/// <summary>
	/// カードプレハブの基準位置リファレンス
	/// </summary>
	public GameObject CardAnchor;
	
	/// <summary>
	/// 表示するプレイヤーID
	/// </summary>
	private ulong id;

	/// <summary>
	/// 感謝済みかどうか
	/// </summary>
	private bool isAlreadyThunks;
	#endregion
	#region プロパティ
	#endregion
	#region Unity
	/// <summary>
	/// デストラクタ
	/// </summary>
	/// <returns>無し</returns>
	protected override void OnDestroy()
	{
		Dock.SharedInstance.IsVisible = true;
		base.OnDestroy();
	}

	/// <summary>
	/// 開始時に呼び出される
	/// </summary>
	/// <returns>無し</returns>
	void Start() 
	{
		Dock.SharedInstance.IsVisible = false;
	}
	#endregion
	#region public
	/// <summary>
	/// 自身を初期化する
	/// </summary>
	/// <returns>無し</returns>
	public void InitDisp(ulong id)
	{
		InitInternalLabel();
		InitInternalButton();

		this.id = id;
		
		UpdateDisp();
		CreateCaptainCard();
	}
	
	public void UpdateDisp()
	{
		// The thanks button is shown only while no thanks has been recorded for this row.
		Buttons["ThanksButton"].gameObject.SetActive(!this.isAlreadyThunks);
	}
	
	private void CreateCaptainCard()
	{
		CardSmall.CreateForSprite (new PlayerCard (this.id), 
			(CardSmall card) => {
				// The card callback can arrive after this row is destroyed; in that case the card
				// is destroyed instead of attached.
				if (this.IsDestroyed) {
					// 自身が破棄済みの場合はカードも破棄
					Destroy (card.gameObject);
					return;
				}

				MCUIManager.AddChild (this.CardAnchor, card.gameObject);
			});
	}
	#endregion
	#region コールバック
	private void DidTapThunks()
	{
		this.isAlreadyThunks = true;
	}
	#endregion
}
