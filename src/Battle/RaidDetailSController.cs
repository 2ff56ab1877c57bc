using UnityEngine;
using PELDETRO.Raid;
using PELDETRO.Net;

/// <summary>
/// 討伐ボス戦闘ScreenController
/// </summary>
public class RaidDetailSController : MCScreenController, PELDETRO.IViewReloadable
{
	//
	// Private variables.
	//

	/// <summary>
	/// バトルシーンscreen
	/// </summary>
	GameObject m_screen = null;

	/// <summary>
	/// 保持するデータ
	/// </summary>
	PELDETRO.Raid.RaidScreen m_commonData;


	//
	// Public methods.
	//

	/// <summary>
	/// Constructor.
	/// </summary>
	public RaidDetailSController()
	{
		// DO NOTHING.
	}

	/// <summary>
	/// クラスのインスタンスを作成する.
	/// </summary>
	/// <returns>The create.</returns>
	/// <remarks>クラスの実装が変わっても、呼出し側に影響が出ないようにするため</remarks>
	public static RaidDetailSController Create(PELDETRO.Raid.RaidScreen data)
	{
		GameObject _instance = new GameObject("RaidDetail");

		RaidDetailSController _controller = _instance.AddComponent<RaidDetailSController>();
		// This must be set before OnInit, which reads its raid IDs.
		_controller.m_commonData = data;

		return _controller;

	}

	/// <summary>
	/// 自分で使用した参照のみ破棄する
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
	}

	/// <summary>
	/// Initializeによって初期化
	/// </summary>
	/// <param name="didEnd"></param>
	public override void OnInit(System.Action<bool> didEnd)
	{
		// 詳細取得
		PELDETRO.Raid.RaidHelper.RequestDetailToServer(m_commonData.DetailRaidID, m_commonData.DetailRaidTemplateID, (bool bSuccess) =>
		{
			// The reply can arrive after this controller is destroyed; didEnd is then never
			// called.
			if (IsDestroyed)
			{
				return;
			}

			didEnd(bSuccess);
		});
	}

	/// <summary>
	/// すべての初期化が終わり、画面に表示されたタイミングで呼ばれる
	/// </summary>
	public override void OnDispStart()
	{
		// 背景
		MCUIManager.AddChild(GameObject.FindWithTag("ScreenAnchor"), gameObject);

		// screen分岐
		m_screen = MCUIManager.CreateChild(gameObject, Resources.Load("_Raid/_Battle/Screen_RaidBattle") as GameObject);
		// Screen_RaidBattle.Start waits until this Init supplies its data.
		m_screen.GetComponent<Screen_RaidBattle>().Init(m_commonData);
	}


	public void Reload()
	{
		// Before OnDispStart there is no screen, so Reload does nothing. The screen's MCView must
		// implement IViewReloadable.
		if (m_screen != null)
		{
			((m_screen.GetComponent<MCView>() as PELDETRO.IViewReloadable)).Reload();
		}

	}
}
