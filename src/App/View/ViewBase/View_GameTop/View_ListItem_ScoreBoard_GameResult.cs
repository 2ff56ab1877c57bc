using UnityEngine;
using PELDETRO.Raid;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// スコアボード「試合結果」のリストアイテム用スクリプト。
/// </summary>
public class View_ListItem_ScoreBoard_GameResult : MCView
{
	/// <summary>
	/// 項目名。
	/// </summary>
	public UILabel itemName = null;

	/// <summary>
	/// 試合結果。
	/// </summary>
	public UILabel result = null;

	/// <summary>
	/// 背景画像。
	/// </summary>
	public UISprite bg = null;


	/// <summary>
	/// 試合結果がスクロールする速度。（必要なければ0に設定）
	/// </summary>
	public float textScrollSpeed = 0;


	/// <summary>
	/// テキストスクロールを行っているか
	/// </summary>
	private bool isStartTextScroll = false;

	/// <summary>
	/// 試合結果テキストの幅。
	/// </summary>
	private int detailWidth = 0;

	/// <summary>
	/// 試合結果テキストの初期位置。
	/// </summary>
	private Vector3 originPos = Vector3.zero;


	#region MonoBehaviour
	/// <summary>
	/// 解放時処理
	/// </summary>
	protected override void OnDestroy()
	{
		// Base cleanup still has to run, so this override must keep calling it.
		base.OnDestroy();
	}


	/// <summary>
	/// フレーム処理
	/// </summary>
	void Update()
	{
		// The flag is set only in Init, when the text did not fit. A speed of 0 leaves the text in
		// place even then.
		if (!isStartTextScroll) {
			return;
		}
		Vector3 pos = result.gameObject.transform.localPosition;

		//x軸のスクロール
		pos.x += textScrollSpeed;
		result.gameObject.transform.localPosition = pos;

		//スクロールする幅が超えたら戻す。
		if (Mathf.CeilToInt(Mathf.Abs(result.gameObject.transform.localPosition.x - originPos.x)) > detailWidth)
		{
			// Abs makes the reset work for either scroll direction. The jump looks seamless
			// because the appended copy now sits where the start was.
			result.gameObject.transform.localPosition = originPos;
		}
	}
	#endregion


	#region Custom Method
	/// <summary>
	/// 初期表示。
	/// </summary>
	/// <param name="_itemName">項目名。</param>
	/// <param name="_result">試合結果。</param>
	/// <param name="bMyTeam">自分の球団か</param>
	public void Init(string _itemName, string _result, bool bMyTeam)
	{
		//テキスト表示
		itemName.text = _itemName;
		result.text = _result;

		//項目名からスクロール横幅を取得
		int scrollNameWidth = Mathf.CeilToInt(640f - (320f + result.gameObject.transform.localPosition.x));

		// The rendered width is the label size times its scale. With the label at x = 100, the
		// visible width is 640 - (320 + 100) = 220, so text of width 220 or more scrolls.
		detailWidth = Mathf.CeilToInt(result.relativeSize.x * result.gameObject.transform.localScale.x);
		//スクロールの表示が必要な場合
		if (detailWidth >= scrollNameWidth)
		{
			//空白を入れる
			result.text += "　　　　";
			// The width is measured again after the spacer is added, so that the wrap point
			// includes the gap before the repeated copy.
			detailWidth = Mathf.CeilToInt(result.relativeSize.x * result.gameObject.transform.localScale.x);
			//初期位置を保存
			originPos = result.gameObject.transform.localPosition;
			//本文を続けて表示する
			result.text += _result;
			isStartTextScroll = true;
		}


		bg.spriteName = bMyTeam == true ? "Pennant_ScoreBoardCellBg_3" : "Pennant_ScoreBoardCellBg_1";
	}
	#endregion
}
