/*
 * Result dialog shown after a recovery item is used. It displays the current and maximum value of
 * the recovered point type and the player's cheer points. Retry is enabled only when another
 * recovery through cheer points is possible. Retry or Cancel destroys the dialog and reports true
 * or false.
 */
using System;
using UnityEngine;
using PELDETRO;

/// <summary>
/// アイテム使用の際の結果を促すメッセージ.
/// </summary>
public class Dialog_FriendList_UsePointResult:MCView
{
	/// <summary>終了通知.</summary>
	private Action<bool> m_didEnd;

	/// <summary>OnDestroy.</summary>
	protected override void OnDestroy()
	{
		m_didEnd=null;
		base.OnDestroy();
	}

	/// <summary>開く.</summary>
	/// <param name="item">使用したアイテム.</param>
	/// <param name="didEnd">このフレームでdelete破壊は不正.</param>
	public static Dialog_FriendList_UsePointResult Open(Item item,Action<bool> didEnd)
	{
		GameObject go=Resources.Load("_FriendList/Dialog_FriendList_UsePointResult",typeof(GameObject)) as GameObject;
		Dialog_FriendList_UsePointResult ret=(UnityEngine.Object.Instantiate(go) as GameObject).GetComponent<Dialog_FriendList_UsePointResult>();
		ret.Init(item,didEnd);
		return ret;
	}

	/// <summary>初期化.</summary>
	/// <param name="item">使用したアイテム.</param>
	/// <param name="didEnd">このフレームでdelete破壊は不正.</param>
	private void Init(Item item,Action<bool> didEnd)
	{
		m_didEnd=didEnd;

		this.InitInternalLabel();
		this.InitInternalButton();

		// Use types outside the three handled cases leave an empty name and a 0/0 display.
		string pointName=string.Empty;
		int nowPoint=0;
		int maxPoint=0;

		PELDETRO.Net.RocPlayerSync info=YTSApp.SharedInstance.MyUser.Info.Static;
		switch(item.UseType)
		{
			case ItemUseType.RecoveryActionPt:
			{
				pointName=Localization.instance["COMMON_ACTIONPOINT"];
				maxPoint=info.MaxActionPoint;
				nowPoint=info.ActionPointWithRecovery;
				break;
			}
			case ItemUseType.RecoveryGamePt:
			{
				pointName=Localization.instance["COMMON_GAMEPOINT"];
				maxPoint=info.MaxGamePointForDisplay;
				nowPoint=info.GamePointForDisplay;
				break;
			}
			case ItemUseType.RecoveryOwnerVSPt:
			{
				pointName=Localization.instance["COMMON_OWNERVSPOINT"];
				maxPoint=info.MaxOwnerVsPointForDisplay;
				nowPoint=info.OwnerVsPointForDisplay;
				break;
			}
			default:
			{
				break;
			}
		}

		// The localized title is formatted with the point name.
		Labels["PGM_WindowTitle"].text=string.Format(Localization.instance["COMMON_RECOVERY2"],pointName);
		Labels["PGM_AidPointLabel"].text=pointName;
		Labels["PGM_AidPoint"].text=nowPoint.ToString() + "/" + maxPoint.ToString();

		Labels["PGM_CheerPoint"].text=info.CheerPoint.ToString() + "/" + info.CheerPointMax.ToString();

		PELDETRO.Net.Tm_cheer_point_use_item_list_list[] list = YTSApp.SharedInstance.ParamManager.GetParam<PELDETRO.Net.Tm_cheer_point_use_item_list>().items;
		// The cheer-point entry is matched by item template ID and gives the cheer cost of this
		// item.
		PELDETRO.Net.Tm_cheer_point_use_item_list_list targetCheerPointData = Array.Find(list, (i) => 
		{
			return i.item_template_id == item.ID;
		});

		// Retry needs three things: the point is below its maximum, cheer point use is not
		// limited, and the cheer points cover the cost. For example, a cost of 5 with 3 cheer
		// points disables Retry. When the point is already full, the cost check is never
		// evaluated.
		bool enableRetry = nowPoint < maxPoint && !info.IsLimitUseCheerPoint &&
							!(info.CheerPoint < targetCheerPointData.use_cheer_point);

		Buttons["RetryButton"].SetEnable(enableRetry);
	}

	/// <summary>リトライタップ時.</summary>
	private void DidTapRetry()
	{
		Destroy(gameObject);

		if(m_didEnd != null)
		{
			m_didEnd(true);
		}
	}

	/// <summary>キャンセルタップ時.</summary>
	private void DidTapCancel()
	{
		Destroy(gameObject);

		if(m_didEnd != null)
		{
			m_didEnd(false);
		}
	}
}
