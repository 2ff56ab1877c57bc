/*
 * A list entry that trades EP for the box gacha exchange item in a quantity the player picks. Init
 * reads the price and the item from the shared Screen_BoxGacha management record and wires two
 * buttons. DidTapSelect builds quantity choices from the player's EP and stores the pick in
 * m_value. DidTapChange confirms through a dialog and then sends the exchange request. IsChange
 * compares EP with price times quantity, and UpdateButton re-runs it after each change so the
 * exchange button matches what the player can afford.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class ListItem_BoxGachaCoach : MCView
{
	/// <summary>
	/// 価格
	/// </summary>
	public int m_price;
	
	/// <summary>
	/// 値
	/// </summary>
	public int m_value;
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init ()
	{
		//価格を取得
		m_price = Screen_BoxGacha.SharedInstance.TmBoxGachaManagement ().exchange_use_value;
		//カード枚数初期化
		m_value = 1;
		// These run before any Labels, Sprites or Buttons lookup below.
		InitInternalLabel ();
		InitInternalSprite ();
		InitInternalButton ();
		
		//価格設定
		Labels["PGM_EPCost"].text = m_price.ToString () + "EP";
		//説明文
		PELDETRO.Item item = new PELDETRO.Item (Screen_BoxGacha.SharedInstance.TmBoxGachaManagement ().item_template_id, Screen_BoxGacha.SharedInstance.TmBoxGachaManagement ().exchange_get_card_count);
		Labels["PGM_Title"].text = string.Format (Localization.instance["BOX_GACHA_COACH_TITLE"], item.Name);
		Labels["PGM_Info"].text = string.Format (Localization.instance["BOX_GACHA_COACH_INFO"], item.Name);
		//アイテム画像
		Screen_HomeTown.SetItemSprite (Sprites["Coach"], Screen_BoxGacha.SharedInstance.TmBoxGachaManagement().item_template_id);
		
		//交換ボタン
		Buttons["ChangeButton"].target = gameObject;
		// The button calls the method named here on the target object, so renaming DidTapChange or
		// DidTapSelect breaks the link.
		Buttons["ChangeButton"].functionName = "DidTapChange";
		//数量ボタン
		Buttons["SelectButton"].target = gameObject;
		Buttons["SelectButton"].functionName = "DidTapSelect";

		UpdateButton ();
	}
	
	/////////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// 交換ボタン処理
	/// </summary>
	private void DidTapChange ()
	{
		// The tap is ignored when EP cannot cover price times quantity, even if the button was
		// left enabled.
		if (!IsChange ()){
			return;
		}
		
		//確認ダイアログ
		GameObject dialog = MCUIManager.CreateChild (null, Resources.Load ("_BoxGacha/Dialog_BoxGachaCoach") as GameObject);
		dialog.AddComponent<Dialog_BoxGachaCoach>().Init( 
		    m_price
		,   m_value
		,   () => {
				//交換ボタンの効果は一度しか使えない
				IsEnableButton = false;

				//交換リクエスト
				var req = NetCommand.REQ_API_BOX_GACHA_EXCHANGE.ToRequest () as ReqApiBoxGachaExchange;
				// The request sends the management version and the chosen quantity, not the price.
				req.version = Screen_BoxGacha.SharedInstance.TmBoxGachaManagement ().version;
				req.exchange_count = m_value;
				req.ConnectToServer ((res) => {
					//一度使用したあとはタップ可能にする
					IsEnableButton = true;

		            // The button is already re-enabled above, so on error it stays usable and no
		            // success dialog appears.
		            if (res.IsError) {
		                return;
		            }
					//成功
					var dia = CommonDialogFactory.CreateSystemWithClose ();
					dia.Init (Localization.instance["BOX_GACHA_CHANGE_SUCCESS"], () => { 
						UpdateButton ();
					});
		        });
			}
		,   () => {
			}
		);

	}
	
	/// <summary>
	/// 交換できるか？
	/// </summary>
	/// <returns></returns>
	private bool IsChange ()
	{
		PlayerInfoData myUser = YTSApp.SharedInstance.MyUser.Info;
		// Example: price 100 and quantity 5 need at least 500 EP.
		return myUser.Static.Ep >= m_price * m_value;
	}
	
	/// <summary>
	/// ボタンの更新
	/// </summary>
	private void UpdateButton ()
	{
		if (IsChange ()){
			Sprites["ChangeImage"].spriteName = "cmn_Btn_2_normal";
			//切り替え可
			Buttons["ChangeButton"].SetEnable (true);		
		}
		else{
			Sprites["ChangeImage"].spriteName = "cmn_Btn_2_normal";
			//切り替え不可
			Buttons["ChangeButton"].SetEnable (false);					
		}
		
	}
	
	/////////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// 数量ボタン処理
	/// </summary>
	private void DidTapSelect ()
	{
		PlayerInfoData myUser = YTSApp.SharedInstance.MyUser.Info;
		// Below the price of one unit there is nothing to offer, and this also keeps maxValue
		// above zero.
		if (myUser.Static.Ep < m_price) {
			return;
		}

		//選択肢の数量
		var buttonTable = new[]{1, 5, 10, 50, 100};
		var itemTable = new int[16];

		var maxValue = myUser.Static.Ep / m_price;

		//EPで買えない場合は、買えないもののところで切っておく
		int i;
		for (i = 0; i < buttonTable.Length; i++) {
			// Presets are kept while they are below the affordable maximum, and maxValue itself is
			// then added as the last choice. Example: maxValue 7 gives 1, 5, 7; maxValue 5 gives
			// 1, 5; maxValue 200 gives all five presets plus 200.
			if (buttonTable[i] >= maxValue) {
				break;
			}
			itemTable[i] = buttonTable[i];
		}
		itemTable[i] = maxValue;

		//正しいリストの作成
		int listCount = i + 1;
		var itemList = new string[listCount];

		for (i = 0; i < listCount; i++) {
			itemList[i] = string.Format (Localization.instance["BOX_GACHA_CHANGE_COUNT"], itemTable[i]);
		}

		View_DialogStringSelector.Open(itemList, Localization.instance["BOX_GACHA_CHANGE_SELECT"], index => {
			// A negative index leaves the quantity and its label unchanged.
			if (index < 0) {
				return;
			}
			m_value = itemTable[index];
			Labels["PGM_Count"].text = itemList[index];
			UpdateButton ();
		}, 0);
	}

}
