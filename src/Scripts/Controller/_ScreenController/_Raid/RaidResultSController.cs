/*
 * Screen controller for a raid result. OnInit loads the raid detail and then the game result from
 * the server while the loading indicator is locked. OnDispStart then attaches the result screen
 * prefab under the screen anchor and hands it the shared raid data. Build it through Create so
 * that data is set before OnInit uses it.
 */
using System;
using UnityEngine;
using PELDETRO.Net;
using PELDETRO.Raid;
using PELDETRO;

public class RaidResultSController : MCScreenController, IViewReloadable
{
	private GameObject m_screen;
	
	PELDETRO.Raid.RaidScreen m_commonData;
	
	public static RaidResultSController Create(PELDETRO.Raid.RaidScreen data)
	{
		GameObject obj = new GameObject("RaidResult");
		RaidResultSController target = obj.AddComponent<RaidResultSController>();
		target.m_commonData = data;
		
		return target;
	}	

	/// <summary>
	/// 廃棄処理
	/// </summary>
	public override void Dispose()
	{
		base.Dispose();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void OnInit(Action<bool> didEnd)
	{
		// The lock is released in every branch below, including when the controller is destroyed
		// during a request.
		View_NowLoading.SharedInstance.IsVisibleLock = true;

		RaidHelper.RequestDetailToServer(m_commonData.DetailRaidID, m_commonData.DetailRaidTemplateID, bDetailRequestSuccess =>
		{
			if (IsDestroyed)
			{
				View_NowLoading.SharedInstance.IsVisibleLock = false;
				return;
			}

			if (bDetailRequestSuccess)
			{
				RaidHelper.RequestGameResultToServer(m_commonData.DetailRaidID, m_commonData.DetailRaidTemplateID, res =>
				{
					View_NowLoading.SharedInstance.IsVisibleLock = false;

					if (IsDestroyed)
					{
						return;
					}

					// An expired raid switches the shared screen to the result list. didEnd still
					// reports failure if the response is an error.
					if (res.ResultCode == ServerResultCode.ERR_RAID_TIME_OVER)
					{
						// 期限切れの場合はリストに切り替え
						m_commonData.ChangeMode(RaidScreen.Mode.ResultList, bSuccessList =>
						{
						});
					}
					didEnd(!res.IsError);
				});
				return;
			}
			else
			{
				View_NowLoading.SharedInstance.IsVisibleLock = false;
			}
			// Reached only when the detail request failed, so didEnd gets false here.
			didEnd(bDetailRequestSuccess);
		});
	}

	/// <summary>
	/// 生成
	/// </summary>
	public override void OnDispStart()
	{
		// スクリーンアンカーを設定
		MCUIManager.AddChild(GameObject.FindWithTag("ScreenAnchor"), gameObject);

		// プレファブインスタンス生成
		m_screen = MCUIManager.CreateChild(gameObject, Resources.Load("_Raid/_Result/Screen_RaidResult") as GameObject);

		m_screen.GetComponent<Screen_RaidResult>().Init(m_commonData);
	}

	public void Reload()
	{
		if (m_screen != null)
		{
			(m_screen.GetComponent<MCView>() as IViewReloadable).Reload();
		}
	}
}
