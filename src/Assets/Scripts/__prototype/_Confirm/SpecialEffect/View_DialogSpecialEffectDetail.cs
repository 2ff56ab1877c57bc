/*
 * Shows a dialog that describes one special effect. Create instantiates the dialog prefab and
 * calls Init, which stores the effect data and the close callback. The Start coroutine then fills
 * in the start and end times, adds one list row per boosted effect type and stretches the window
 * to fit the rows. The static OpenWebView overloads do not build the dialog; they open the
 * effect's URL in a web view. Destruct removes the dialog and then runs the close callback.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;

public class View_DialogSpecialEffectDetail : YTSView
{
	/// <summary>
	/// 大元
	/// </summary>
	public GameObject Root;

	/// <summary>
	/// ブーストの種類数に応じたウィンドウサイズが適用されているパネル
	/// </summary>
	public GameObject WindowPanel;

	/// <summary>
	/// ブーストの基礎見出しリスト
	/// </summary>
	public UIList List;

	private SpecialEffect m_data;
	private System.Action m_didClose;

	/// <summary>
	/// 解説ページを開く
	/// </summary>
	public static void OpenWebView(int specialEffectId, System.Action didClose = null)
	{
		var data = new SpecialEffect(specialEffectId);
		OpenWebView(data, didClose);
	}

	/// <summary>
	/// 解説ページを開く
	/// </summary>
	public static void OpenWebView(SpecialEffect data, System.Action didClose = null)
	{
		Screen_WebView.Open(data.URL, "SpecialEffectWeb", didClose);
	}

	/// <summary>
	/// スペシャル効果情報ダイアログを生成
	/// </summary>
	public static View_DialogSpecialEffectDetail Create(int specialEffectId, System.Action didClose = null)
	{
		var data = new SpecialEffect(specialEffectId);
		return Create(data, didClose);
	}

	/// <summary>
	/// スペシャル効果情報ダイアログを生成
	/// </summary>
	public static View_DialogSpecialEffectDetail Create(SpecialEffect data, System.Action didClose = null)
	{
		// Init runs right after instantiation and before Unity calls Start, so m_data is normally
		// already set when Start first checks it.
		View_DialogSpecialEffectDetail dlgObj = ((GameObject)Instantiate((GameObject)Resources.Load("_Common/Dialog_SpecialEffectDetail"))).GetComponent<View_DialogSpecialEffectDetail>();
		dlgObj.Init(data, didClose);
		return dlgObj;
	}

	private IEnumerator Start()
	{
		//画面オフスクリーン化
		Vector3 trans = new Vector3(640, 0, 0);
		// The root is moved 640 units to the right while the dialog is built and moved back by the
		// same offset at the end, so the layout is done out of view.
		Root.transform.localPosition += trans;

		//データ待ち
		while (m_data == null)
		{
			// Start waits here each frame until Init has supplied the data.
			yield return null;
		}

		//開始/終了日時の表示
		SFLabels["PGM_StartTime"].Text = UnixTimeHelper.UnixTimeToDateTimeString(m_data.StartDay);
		SFLabels["PGM_EndTime"].Text = UnixTimeHelper.UnixTimeToDateTimeString(m_data.EndDay);

		// This starts at -1 so the window grows by one row height for each boost after the first.
		// With three boosted types it grows by two rows. With none, listItemHeight stays 0 and the
		// scale does not change.
		int boostCnt = -1;
		float listItemHeight = 0f;

		//リスト項目の作成
		List.Items.Clear();
		var prefab = View_ListItemSpecialEffectDetail.Prefab;
		foreach (SpecialEffect.EffectType type in System.Enum.GetValues(typeof(SpecialEffect.EffectType)))
		{
			if (m_data.IsBoost(type))
			{
				var item = List.CreateItem(prefab);
				item.GetComponent<View_ListItemSpecialEffectDetail>().Init(type);
				listItemHeight = item.LocalCellHeight;
				boostCnt++;
			}
		}

		List.Reposition(true);

		var scale = WindowPanel.transform.localScale;
		scale.y += boostCnt * listItemHeight;
		WindowPanel.transform.localScale = scale;

		// The root moves back on-screen one frame after the list and the window have been resized.
		yield return null;
		//表示位置復帰
		Root.transform.localPosition -= trans;
	}

	private void Init(SpecialEffect data, System.Action didClose)
	{
		// The labels must be set up here, before Start reads SFLabels.
		InitInternalSFLabel();
		m_data = data;
		m_didClose = didClose;
	}

	private void Destruct()
	{
		// Destroy takes effect at the end of the frame, so the callback below still runs.
		UnityEngine.Object.Destroy(this.gameObject);
		if (m_didClose != null)
		{
			m_didClose();
		}
	}

	private void DidTapClose()
	{
		Destruct();
	}
}
