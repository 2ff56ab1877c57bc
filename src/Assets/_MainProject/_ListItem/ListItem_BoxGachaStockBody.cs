/*
 * A stock panel entry with per-rarity stock bars, a button that opens the leader list and a button
 * that replenishes stock. SetStockValue fills bar and label number index+1 for one rarity from
 * Screen_BoxGacha totals. DidTapSupply checks in order that IsResetOne and IsResetCount hold, then
 * opens either the limitless or the counted reset dialog. Both dialogs route Yes to
 * DidTapReplenish, which additionally requires IsResetAll when reset_type is 1 before it sends the
 * replenish request.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class ListItem_BoxGachaStockBody : MCView
{

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		name = "ListItem_BoxGachaStockBody";
		
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();

		Buttons["LeaderButton"].target = gameObject;
		Buttons["LeaderButton"].functionName = "DidTapLeader";
		Buttons["SupplyButton"].target = gameObject;
		Buttons["SupplyButton"].functionName = "DidTapSupply";
	}
	
	/// <summary>
	/// ストック値設定
	/// </summary>
	public void SetStockValue (int index, int rarity)
	{
		//全体数
		var maxAll = Screen_BoxGacha.SharedInstance.GetCardStockMAX (rarity);
		// A zero maximum leaves the bar and label untouched and avoids dividing by zero.
		if (maxAll == 0) {
			return;
		}
		//表示用
		var stock = Screen_BoxGacha.SharedInstance.GetRarityFromStock (rarity);

		//現在値 / 最大数値 => スライダーバー
		var path = "StockBar" + (index + 1).ToString ();
		// Index 0 drives StockBar1 and PGM_Stock1; for example, 30 of 120 gives 0.25.
		SetSliderValue (path, (float)stock / maxAll);

		//テキスト
		var pgm = "PGM_Stock" + (index + 1).ToString ();
		Labels [pgm].text = stock + "/" + maxAll;
	}
	
	/// <summary>
	/// ストックバーを設定
	/// </summary>
	/// <param name="path">Path.</param>
	/// <param name="val">Next.</param>
	private void SetSliderValue (string path, float val)
	{
		var slider = transform.Find ("Front/" + path).GetComponent<UISlider> ();
		if (slider == null) {
			return;
		}
		slider.sliderValue = val;
	}

/////////////////////////////////////////////////////////////////////////////////////////
/// ボタン処理

	/// <summary>
	/// リーダー一覧
	/// </summary>
    private void DidTapLeader()
	{
		Screen_BoxGacha.SharedInstance.OpenLeader ();
	}
	
	/// <summary>
	/// 補充ボタン
	/// </summary>
	private void DidTapSupply ()
	{
		//ストックが全回復している時は補充はできない
		if (!Screen_BoxGacha.SharedInstance.IsResetOne ()) {
			// Each failed check shows its own message and stops, so this order decides which
			// message appears when both checks fail.
			var dia = CommonDialogFactory.CreateSystemWithClose ();
			dia.Init (Localization.instance["BOX_GACHA_ERROR2"], () => {});
			return;
		}

		//回復チャンスがない場合
		if (!Screen_BoxGacha.SharedInstance.IsResetCount ()) {
			var dia = CommonDialogFactory.CreateSystemWithClose ();
			dia.Init (Localization.instance["BOX_GACHA_ERROR0"], () => {});
			return;
		}
			
		//補充の確認ダイアログを表示
		if (Screen_BoxGacha.SharedInstance.IsResetCountLimitless) {
			// The two dialogs differ in type but get the same yes and no handlers.
			var dialog = Dialog_BoxGachaResetLimitless.Open ();
			dialog.DidTapYesDelegate = DidTapReplenish;
			dialog.DidTapNoDelegate = DidTapCancel;
		}
		else {
			GameObject dialog = MCUIManager.CreateChild (null, Resources.Load ("_BoxGacha/Dialog_BoxGachaReset") as GameObject);
			dialog.AddComponent<Dialog_BoxGachaReset>().Init( 
				DidTapReplenish
				, DidTapCancel
			);
		}
	}
	
	/// <summary>
	/// 補充
	/// </summary>
	private void DidTapReplenish()
	{
		//制約が全回復のみの場合
		if (Screen_BoxGacha.SharedInstance.TmBoxGachaManagement ().reset_type == 1) {
			//全てが回復していない
			if (!Screen_BoxGacha.SharedInstance.IsResetAll ()) {
				var dia = CommonDialogFactory.CreateSystemWithClose ();
				dia.Init (Localization.instance["BOX_GACHA_ERROR1"], () => {});
				return;
			}
		}

    	//ストック補充リクエスト
		var req = NetCommand.REQ_API_BOX_GACHA_REPLENISH.ToRequest () as ReqApiBoxGachaReplenish;
		req.version = Screen_BoxGacha.SharedInstance.TmBoxGachaManagement ().version;
		// On error nothing more happens here. On success a message is shown, and closing it
		// navigates to the box gacha scene again.
		req.ConnectToServer ((res) => {
            if (res.IsError) {
                return;
            }
			//成功
			var dia = CommonDialogFactory.CreateSystemWithClose ();
			dia.Init (Localization.instance["BOX_GACHA_RESTOCK_SUCCESS"], () => { 
				YTSScreenNavigator.SharedInstance.GoToSceneBoxGacha(bSuccess => {
		            // The scene callback only checks that this view still exists.
		            if (IsDestroyed){
		                return;
		            }
				});
			});
        });
	}
	
	/// <summary>
	/// キャンセル
	/// </summary>
	private void DidTapCancel()
	{
	}
}
